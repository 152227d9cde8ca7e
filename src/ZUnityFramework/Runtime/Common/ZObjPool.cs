/*
 * Generic object pool. New pops a stored object and runs the optional reset callback on it, or
 * builds a fresh object with the optional init callback when the stack is empty. Store calls the
 * object's own Reset and pushes it back, and Init fills the pool ahead of use through that same
 * create-then-store path.
 */
using System;
using System.Collections.Generic;

namespace ZUnityFramework.Runtime.Common
{
    /// <summary>
    /// 对象池
    /// </summary>
    public sealed class ZObjPool<T> where T : class, IResetable, new()
    {
        private Stack<T> objects;
        private Action<T> resetAction;
        private Action<T> initAction;

        public ZObjPool(int initSize, Action<T> resetAction = null, Action<T> initAction = null)
        {
            // initSize only presizes the stack; no objects exist until Init or Store adds them.
            objects = new Stack<T>(initSize);
            this.resetAction = resetAction;
            this.initAction = initAction;
        }

        /// <summary>
        /// 预留某个开销
        /// </summary>
        /// <param name="preCreateCount">预生产数</param>
        public void Init(int preCreateCount)
        {
            for (int i = 0; i < preCreateCount; i++)
            {
                // Pre-created objects also pass through Reset before they are stored.
                Store(Create());
            }
        }

        public T New()
        {
            if (objects.Count > 0)
            {
                T obj = objects.Pop();
                if (resetAction != null)
                {
                    resetAction(obj);
                }
                return obj;
            }
            return Create();
        }

        private T Create()
        {
            T obj = new T();
            if (initAction != null)
            {
                initAction(obj);
            }
            return obj;
        }

        public void Store(T obj)
        {
            obj.Reset();
            objects.Push(obj);
        }

        public void Clear()
        {
            // Drops stored objects without calling anything on them, and the pool stays usable
            // afterwards.
            objects.Clear();
        }
    }
}
