/*
 * Plays named particle effects by reusing pooled instances or loading new ones asynchronously from
 * Resources, keyed by effect name. PlayAsync starts the PlayFxASync coroutine. That coroutine
 * takes a pooled object or waits for the load, registers the effect as live, parents it and starts
 * it. Each frame Update moves live effects that report themselves dead back into the pool and
 * drops destroyed ones. ZFxObject calls DestroyFX when it is destroyed, which removes it from both
 * tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZFXManager : Singleton<ZFXManager> {

    /// <summary>
    /// Effects currently playing, per effect name; Update scans these to find finished ones.
    /// </summary>
    private Dictionary<string, List<ZFxObject>> fxLive = new Dictionary<string, List<ZFxObject>>();
    /// <summary>
    /// Inactive effects ready for reuse, per name. A key can map to an empty list once all its
    /// effects have been taken.
    /// </summary>
    private Dictionary<string, List<ZFxObject>> fxDie = new Dictionary<string, List<ZFxObject>>();

    /// <summary>
    /// The callback runs before Play, so a caller can adjust the object before it starts. Pooled
    /// objects keep the name and root given by their first Init.
    /// </summary>
    public IEnumerator PlayFxASync(string fxName, bool loop = false, Transform parent = null, Action<ZFxObject> callback = null)
    {
        ZFxObject fx = null;
        ResourceRequest request = null;

        List<ZFxObject> fxList;
        if (fxDie.TryGetValue(fxName, out fxList)) 
        {
            if (fxList.Count > 0)
            {
                // Reuse takes the oldest pooled entry, from the front of the list.
                fx = fxList[0];
                fxList.RemoveAt(0);
            }
            else 
            {
                request = LoadFx(fxName);
            }
        }
        else 
        {
            // Registers an empty pool list now, so later calls for this name take the TryGetValue
            // branch.
            fxList = new List<ZFxObject>();
            fxDie.Add(fxName, fxList);
            request = LoadFx(fxName);
        }

        if (request != null || fx != null)
        {
            // With a pooled object the first pass breaks without yielding, so it plays in the same
            // frame. With a load, the loop polls once per frame until the request finishes.
            while (true)
            {
                if (request != null && request.isDone)
                {
                    GameObject go = (GameObject)Instantiate(request.asset);
                    fx = GameUtils.GetOrAddComponent<ZFxObject>(go);
                    // The manager's transform becomes the root that the effect returns to when it
                    // ends.
                    fx.Init(fxName, transform);
                }

                if (fx != null) { break; }

                yield return null;
            }

            if (fxLive.ContainsKey(fxName))
            {
                fxLive[fxName].Add(fx);
            }
            else 
            {
                fxList = new List<ZFxObject>();
                fxList.Add(fx);
                fxLive.Add(fxName, fxList);
            }

            if (parent != null)
            {
                // World position is kept on reparent, but the next two lines still place the
                // effect at the parent's origin with unit local scale.
                fx.transform.SetParent(parent, true);
                fx.transform.localPosition = Vector3.zero;
                fx.transform.localScale = Vector3.one;
            }

            if (callback != null) { callback(fx); }

            fx.Play(loop);
        }

		yield break;
    }

    public void PlayAsync(string fxName, bool loop = false, Transform parent = null,Action<ZFxObject> callback = null)
    {
        StartCoroutine(PlayFxASync(fxName, loop, parent, callback));
    }

    public void Play(string fxName, bool loop = false, Transform parent = null, Action<ZFxObject> callback = null)
    {
    }

    private ResourceRequest LoadFx(string name)
    {
		ResourceRequest request = Resources.LoadAsync(name);
        if (request != null) { return request; }

        Debug.LogError("can't load fx named " + name);
        return null;
    }

    private void RecycleFx(ZFxObject fx)
    {
        string fxName = fx.Name();
        if (fxDie.ContainsKey(fxName))
        {
            fxDie[fxName].Add(fx);
        }
        else 
        {
            List<ZFxObject> fxList = new List<ZFxObject>();
            fxList.Add(fx);
            fxDie.Add(fxName, fxList);
        }
    }

    public void DestroyFX(ZFxObject fx)
    {
        if (fxLive.ContainsKey(fx.Name()))
        {
            List<ZFxObject> fxList = fxLive[fx.Name()];
            // Walking backwards lets RemoveAt drop every matching entry without skipping the entry
            // after it.
            for (int i = fxList.Count - 1; i >= 0; i--) 
            {
                if (fxList[i] == fx)
                {
                    fxList.RemoveAt(i);
                }
            }
        }

        if (fxDie.ContainsKey(fx.Name()))
        {
            List<ZFxObject> fxList = fxDie[fx.Name()];
            for (int i = fxList.Count - 1; i >= 0; i--)
            {
                if (fxList[i] == fx)
                {
                    fxList.RemoveAt(i);
                }
            }
        }
    }

    void Update()
    {
        if (fxLive == null) { return; }
        if (fxLive.Count <= 0) { return; }

        foreach (KeyValuePair<string, List<ZFxObject>> kv in fxLive) 
        {
            List<ZFxObject> fxList = kv.Value;
            if (fxList.Count > 0)
            {
                for (int i = fxList.Count - 1; i >= 0; i--) 
                {
                    ZFxObject fx = fxList[i];

                    // Destroyed Unity objects compare equal to null; they are dropped here instead
                    // of pooled.
                    if (fx == null)
                    {
                        fxList.RemoveAt(i);
                        continue;
                    }

                    // Finished effects leave the live list and return to the pool for the next
                    // PlayFxASync call with that name.
                    if (fx.IsDie())
                    {
                        fxList.RemoveAt(i);
                        RecycleFx(fx);
                    }
                }
            }
        }
    }
}
