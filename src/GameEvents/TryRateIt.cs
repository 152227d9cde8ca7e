/*
 * Event carrying separate success and failure callbacks for a rate-it attempt, both set together
 * by Create.
 */
using System;
using UnityEngine;

namespace GameEvents
{
	public class TryRateIt : ZGameEventBase<TryRateIt>
	{
		public Action onSuccess;
		public Action onFail;
		public static TryRateIt Create(Action onSuccess, Action onFail)
		{
			var evt = TryRateIt.Create();
			evt.onSuccess = onSuccess;
			evt.onFail = onFail;
			return evt;
		}
	}
}
