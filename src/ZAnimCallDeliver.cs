/*
 * Invokes the UnityEvent at a given index and ignores indices at or beyond the array length.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animation))]
public class ZAnimCallDeliver : MonoBehaviour {

	public UnityEvent[] _events;

    public void CallByIndex(int index)
	{
	    if (index >= _events.Length)
	    {
	        return;
	    }

	    _events[index].Invoke();
	}

}
