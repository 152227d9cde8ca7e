/*
 * Erase animation with a delay time, an animation time, a Play call and an end hook.
 */
using UnityEngine;

namespace TaldaVel
{
	public interface IEraseAnim
	{
		float delayTime { get; }
		float animTime { get; }

		void Play();
		void OnEnd();
	}
}
