/*
 * Event recording a monthly sign-in: a DateTime, an item-and-count string and the month's sign-in
 * count; DateTime is a value type, so Create stores a copy of it.
 */
using System;
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendMonthlyBi : ZGameEventBase<ZGB_SendMonthlyBi>
	{
		public DateTime date;
		public string   itemAndCount;
		public int      monthSignInCount;

		/**
         * Factory method.
         */
		public static ZGB_SendMonthlyBi Create (DateTime date, string   itemAndCount, int monthSignInCount) {
			var evt              = ZGB_SendMonthlyBi.Create();
			evt.date             = date;
			evt.itemAndCount     = itemAndCount;
			evt.monthSignInCount = monthSignInCount;
			return evt;
		}
	}
}
