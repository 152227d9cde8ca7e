/*
 * Recycles element views and effect objects by name so they are reused instead of reloaded. Get
 * and GetFx take an inactive object from the matching queue when one is there, and otherwise load
 * a new one through ZResourceManager. Put and PutFx deactivate an object, move it under the pool's
 * own transform, and queue it under its name. Ground layers are not pooled and are loaded new on
 * every call. Clear destroys only the objects sitting in the queues, not those handed out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseElementPool : Singleton<ZEraseElementPool>
    {
        private readonly string FX_PATH = "Match3/Effects/FX/";

        public ZEraseElementPool()
        {
            _elementCache = new Dictionary<string, Queue<ZEraseElementView>>();
            _fxCache = new Dictionary<string, Queue<GameObject>>();
        }
        #region element降序中间层
        /// <summary>
        /// Loads a new layer instance on each call from the layer prefab folder and resets it to
        /// unit scale at the parent's origin.
        /// </summary>
        public ZEraseSpliceElementLayer GetElementGroundLayer(string prefabName, Transform parent)
        {
            var obj = ZResourceManager.Instance.CreateSync<GameObject>("Match3/Prefabs/Layer/" + prefabName, true);
            var view = obj.GetComponent<ZEraseSpliceElementLayer>();
            obj.transform.parent = parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            return view;
        }
        #endregion
        #region Element相关pool
        /// <summary>
        /// A view taken from the queue keeps its last local position; only its parent, active state
        /// and scale are reset here.
        /// </summary>
        public ZEraseElementView Get(string prefabName, Transform parent)
        {
            ZEraseElementView view = null;
            Queue<ZEraseElementView> q;
            if (_elementCache.TryGetValue(prefabName, out q))
            {
                if (q.Count > 0)
                {
                    view = q.Dequeue();
                    view.transform.parent = parent;
                }
            }
            if (view == null)
            {
                GameObject go1 = ZResourceManager.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + prefabName, true);
                view = go1.GetComponent<ZEraseElementView>();
                view.transform.parent = parent;
            }
            view.gameObject.SetActive(true);
            view.gameObject.transform.localScale = Vector3.one;
            return view;
        }

        /// <summary>
        /// The prefab name is the queue key, so a view must be put back under the same name it was
        /// fetched with to be reused for that prefab. The first Put for a name creates its queue.
        /// </summary>
        public void Put(ZEraseElementView view, string prefabName)
        {
            view.transform.SetParent(transform);
            view.gameObject.SetActive(false);
            Queue<ZEraseElementView> q;
            if (_elementCache.TryGetValue(prefabName, out q))
            {
                q.Enqueue(view);
            }
            else
            {
                q = new Queue<ZEraseElementView>();
                q.Enqueue(view);
                _elementCache.Add(prefabName, q);
            }
        }
        #endregion
        #region 特效pool
        /// <summary>
        /// Unlike Get, a reused effect is activated before it is reparented, and a freshly loaded
        /// one is not activated here.
        /// </summary>
        public GameObject GetFx(string fxName, Transform parent)
        {
            Queue<GameObject> q;
            GameObject fx;
            if (_fxCache.TryGetValue(fxName, out q))
            {
                if (q.Count > 0)
                {
                    fx = q.Dequeue();
                    fx.SetActive(true);
                }
                else
                {
                    fx = ZResourceManager.Instance.CreateSync<GameObject>(FX_PATH + fxName, true);
                }
            }
            else
            {
                fx = ZResourceManager.Instance.CreateSync<GameObject>(FX_PATH + fxName, true);
            }
            fx.transform.parent = parent;
            fx.transform.localScale = Vector3.one;
            return fx;
        }

        public void PutFx(string fxName, GameObject fxObj)
        {
            if (fxObj == null)
                return;

            // Stop(true) also stops particle systems on child objects.
            var ps = fxObj.GetComponent<ParticleSystem>();
            if(ps != null)
            {
                ps.Stop(true);
            }
            Queue<GameObject> q;
            if (_fxCache.TryGetValue(fxName, out q))
            {
                q.Enqueue(fxObj);
            }
            else
            {
                q = new Queue<GameObject>();
                q.Enqueue(fxObj);
                _fxCache.Add(fxName, q);
            }
            fxObj.transform.parent = transform;
            fxObj.SetActive(false);
        }
        #endregion
        // 清除所有视图obj
        public void Clear()
        {
            // Element queues are removed together with their keys, while effect queues are emptied
            // but stay in the dictionary.
            foreach (var p in _elementCache)
            {
                foreach(var view in p.Value)
                {
                    GameObject.Destroy(view.gameObject);
                }
            }
            _elementCache.Clear();

            foreach(var p in _fxCache)
            {
                foreach(var obj in p.Value)
                {
                    GameObject.Destroy(obj);
                }
                p.Value.Clear();
            }
        }
        private Dictionary<string, Queue<ZEraseElementView>> _elementCache;
        private Dictionary<string, Queue<GameObject>> _fxCache;
    }
}
