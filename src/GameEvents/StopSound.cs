/*
 * Event naming the sound to stop by its audioName string, set through Create.
 */
using UnityEngine;

namespace GameEvents
{
	/// <summary>
	/// Stop sound.
	/// </summary>
	public class StopSound : ZGameEventBase<StopSound>
	{
		public string   audioName;

		public static StopSound Create(string audioName) {
			var evt = StopSound.Create();
			evt.audioName = audioName;
            return evt;
		}
	}

}
