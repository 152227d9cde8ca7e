/*
 * Holds callbacks in the order AddEvent appends them and runs one by index.
 */
using System;
using System.Collections.Generic;
using CoreModule.Frame;
using UnityEngine;

public class ZAnimationEvent : ZComponentBase
{
	public List<Action> callbackList = new List<Action>();
	
	public void LinkEvent(int index)
	{
		// With two callbacks, index 2 fails Count >= 3 and is skipped, and null entries are
		// skipped too.
		if (callbackList.Count >= index + 1 && callbackList[index] != null)
		{
			callbackList[index]();
		}
	}

	public void ClearEvent()
	{
		callbackList.Clear();
	}

	public void AddEvent(Action callback)
	{
		callbackList.Add(callback);
	}
}
