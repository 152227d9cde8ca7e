/*
 * A process-wide pool of reusable items keyed by their runtime type. Get pops a cached item of
 * type T and calls Reuse on it, or constructs a new one when none is cached. Put returns an item
 * to the pool for later reuse.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZErasePool
    {
        private static ZErasePool _instance;
        public static ZErasePool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ZErasePool();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Cap per type: once a type's stack holds 200 items, further Put calls drop the item.
        /// </summary>
        private static int MAX_CATCH = 200;
        private Dictionary<System.Type, Stack<IEraseReusableItem>> _dict = new Dictionary<System.Type, Stack<IEraseReusableItem>>();

        public T Get<T>() where T : IEraseReusableItem, new()
        {
            var type = typeof(T);
            Stack<IEraseReusableItem> objs = null;
            // Lookup uses typeof(T), while Put keys by item.GetType(). An item is therefore handed
            // back only by a Get of its exact runtime type.
            if (_dict.TryGetValue(type, out objs) && objs.Count > 0)
            {
                var t = objs.Pop();
                t.Reuse();
                return (T)t;
            }
            else
            {
                // A newly built item is not passed to Reuse; its constructor supplies the starting
                // state.
                return new T();
            }
        }

        public void Put(IEraseReusableItem item)
        {
            var type = item.GetType();
            Stack<IEraseReusableItem> objs = null;
            if (!_dict.TryGetValue(type, out objs))
            {
                objs = new Stack<IEraseReusableItem>();
                _dict[type] = objs;
            }
            if (objs.Count < MAX_CATCH)
            {
                objs.Push(item);
            }
        }

        public void Clear()
        {
            // Replaces the whole map, discarding every cached item of every type.
            _dict = new Dictionary<System.Type, Stack<IEraseReusableItem>>();
        }
    }
}
