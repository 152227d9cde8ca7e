/*
 * Adjust SDK environments: Sandbox is explicitly 0 and Production follows as 1.
 */
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox = 0,
		Production
	}
}
