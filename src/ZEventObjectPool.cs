/*
 * Lazily created singleton that keeps at most one spare event instance per concrete type for
 * reuse.
 */
using System;
using System.Collections.Generic;

public class ZEventObjectPool
{
    private static ZEventObjectPool _instance;
    public static ZEventObjectPool Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ZEventObjectPool();
            return _instance;
        }
    }
	
	Dictionary<Type, ZGameEvent> _dict = new Dictionary<Type, ZGameEvent>();
	
	public T GetNew<T>() where T : ZGameEvent, new()
	{
		Type type = typeof(T);
		ZGameEvent evt;
		if(_dict.TryGetValue(type, out evt) && evt != null)
		{
			// The slot is emptied so the same instance is not handed out twice.
			_dict[type] = null;
			return evt as T;
		}
		return new T();
	}
	
	public void Free(ZGameEvent evt)
	{
		Type type = evt.GetType();
		ZGameEvent recycled;
		// If the slot already holds a spare, the freed event is simply dropped.
		if(!_dict.TryGetValue(type, out recycled) || recycled == null)
		{
			_dict[type] = evt;
		}
	}
	
	public void Clear()
	{
		_dict.Clear();
	}
}
