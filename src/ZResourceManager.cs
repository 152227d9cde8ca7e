/*
 * Loads Unity assets by path from Resources or, when ZOTAConfig.useOTA is set, from asset bundles
 * in ZAssetBundleManager, falling back to Resources when the bundle route yields nothing.
 * CreateSync and CreateCoroutine follow the same lookup order and optionally instantiate the
 * result. The Create method keeps a two-level cache in _bundles, keyed by bundle name or path and
 * then by asset name. Progress callbacks that LoadAB registers in _asyncRequests are polled in
 * Update and removed by LoadAB when its request completes. LoadOrClearRoomBundle unloads a room's
 * remote bundle and queues it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;
using Object = UnityEngine.Object;

public class ZResourceManager : Singleton<ZResourceManager>
{
    private const string kLocalRoot = "Assets/";
    private const string kLocalPath = "Assets/Resource/";

    public Material outlineMaterial;

    /// <summary>
    /// Outer key is the bundle name or path and inner key is the asset name; the stored value is
    /// the loaded asset, never an instance of it.
    /// </summary>
    private Dictionary<string, Dictionary<string, Object>> _bundles = new Dictionary<string, Dictionary<string, Object>>();

    /// <summary>
    /// Requests that are still running, mapped to their progress callbacks; Update reads this map
    /// every frame.
    /// </summary>
    private Dictionary<AssetBundleRequest, Action<float>> _asyncRequests = new Dictionary<AssetBundleRequest, Action<float>>();

    public Dictionary<string, Dictionary<string, Object>> Bundles
    {
        get
        {
            return _bundles;
        }
    }
    /// <summary>
    /// A GameObject is instantiated, since its callers place it in the scene; other assets are not.
    /// </summary>
    public T CreateSync<T>(string pathName) where T : Object
    {
        return CreateSync<T>(pathName, typeof(T) == typeof(GameObject));
    }

    /// <summary>
    /// An empty path returns null. In OTA mode the path is mapped to a bundle and asset name, and
    /// if the bundle is not ready or lacks the asset, Resources.Load with the same path is tried.
    /// Nothing is cached here, so each call loads again.
    /// </summary>
    public T CreateSync<T>(string pathName, bool needInstantiate) where T : Object
    {
        if (string.IsNullOrEmpty(pathName))
        {
            return null;
        }

        T obj = null;
        if (!ZOTAConfig.useOTA)
        {
            obj = CreateResourcesAssetSync<T>(pathName);
        }
        else
        {
            string assetName;
            var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleAndAssetNameByPath(pathName, out assetName);
            if (desc != null)
            {
                obj = CreateStreamABAssetSync<T>(desc.bundle, assetName);
            }
            if (obj == null)
            {
                obj = CreateResourcesAssetSync<T>(pathName);
            }
        }

        if (obj != null)
        {
            if (needInstantiate)
            {
                // With needInstantiate the caller gets a clone and the loaded asset itself is not
                // returned.
                obj = GameObject.Instantiate(obj);
            }
        }

        return obj;
    }

    /// <summary>
    /// An empty path invokes the callback at once with null; otherwise the callback runs from the
    /// coroutine on a later frame.
    /// </summary>
    public void CreateAsync<T>(string pathName, bool needInstantiate, Action<T> callback) where T : Object
    {
        if (string.IsNullOrEmpty(pathName))
        {
            callback(null);
            return;
        }

        Debug.LogFormat("Create resource async: {0}", pathName);

        StartCoroutine(CreateCoroutine<T>(pathName, needInstantiate, callback));
    }

    public IEnumerator CreateCoroutine<T>(string pathName, bool needInstantiate, Action<T> callback) where T : Object
    {
        // Iterator methods cannot take out or ref parameters, so a one-element array carries the
        // result out of the nested coroutines.
        var boxedObj = new T[] { null };

        if (!ZOTAConfig.useOTA)
        {
            yield return CreateResourcesAssetAsync(pathName, boxedObj);
        }
        else
        {
            string assetName;
            var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleAndAssetNameByPath(pathName, out assetName);
            if (desc != null)
            {
                yield return CreateStreamABAssetAsync(desc.bundle, assetName, boxedObj);
            }
            // Reached when the path has no bundle mapping, the bundle is not ready, or the asset
            // is missing from it.
            if (boxedObj[0] == null)
            {
                yield return CreateResourcesAssetAsync(pathName, boxedObj);
            }
        }

        if (boxedObj[0] != null)
        {
            if (needInstantiate)
            {
                boxedObj[0] = GameObject.Instantiate(boxedObj[0]);
            }
        }

        // The callback is always invoked, with null when every route failed.
        callback(boxedObj[0]);
    }

    /// <summary>
    /// Returns null when either key is missing or when the cached object is not of type T.
    /// </summary>
    T GetAssetInCache<T>(string path, string resName) where T : Object
    {
        Dictionary<string, Object> assetObjects;
        Object asset;
        if (_bundles.TryGetValue(path, out assetObjects) &&
           assetObjects.TryGetValue(resName, out asset))
        {
            return asset as T;
        }

        return null;
    }

    void PutAssetInCache<T>(string path, string resName, T obj) where T : Object
    {
        Dictionary<string, Object> assetObjects;
        if (!_bundles.TryGetValue(path, out assetObjects))
        {
            assetObjects = new Dictionary<string, Object>();
            _bundles.Add(path, assetObjects);
        }

        Object asset;
        // The first asset stored under a name is kept, and later puts with the same name are
        // ignored.
        if (!assetObjects.TryGetValue(resName, out asset))
        {
            assetObjects.Add(resName, obj);
        }
    }

    T CreateResourcesAssetSync<T>(string pathName) where T : Object
    {
        return Resources.Load<T>(pathName);
    }

    T CreateStreamABAssetSync<T>(string bundleName, string resName) where T : Object
    {
        var bundle = Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(bundleName);
        // A bundle that is not yet downloaded or ready yields null without loading, which sends
        // the caller to Resources.
        if (bundle == null || !bundle.IsReady() || bundle.AssetBundle == null)
        {
            Debug.LogFormat("CreateStreamABAssetSync is null. bundleName:{0} resName:{1}", bundleName, resName);
            return null;
        }

        return bundle.AssetBundle.LoadAsset<T>(resName);
    }

    T CreateRemoteABSync<T>(string path, string resName) where T : Object
    {
        return null;
    }

    IEnumerator CreateResourcesAssetAsync<T>(string pathName, T[] boxedObj) where T : Object
    {
        var request = Resources.LoadAsync<T>(pathName);
        // Polled once per frame until the load completes.
        while (!request.isDone)
            yield return null;
        boxedObj[0] = request.asset as T;
    }

    IEnumerator CreateStreamABAssetAsync<T>(string bundleName, string resName, T[] boxedObj) where T : Object
    {
        var abLoader = Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(bundleName);
        if (abLoader == null || !abLoader.IsReady() || abLoader.AssetBundle == null)
        {
            // Leaves boxedObj[0] null, which lets CreateCoroutine fall back to Resources.
            yield break;
        }

        var request = abLoader.AssetBundle.LoadAssetAsync<T>(resName);
        while (!request.isDone)
            yield return null;
        boxedObj[0] = request.asset as T;
    }

    /// <summary>
    /// On a cache hit, progress is reported as 1.0 and the cached asset or a clone of it is
    /// returned in the same call. On a miss, an empty inner dictionary is created first, so
    /// LoadByEditor has a place to store the asset.
    /// </summary>
    public void Create<T>(string bundleNameOrPath, string resName, bool needInstantiate, Action<T> callback,
        Action<float> callbackProgress = null) where T : UnityEngine.Object
    {
        Dictionary<string, UnityEngine.Object> assetObjects;
        if (_bundles.TryGetValue(bundleNameOrPath, out assetObjects))
        {
            UnityEngine.Object asset;
            if (assetObjects.TryGetValue(resName, out asset))
            {
                if (callbackProgress != null) callbackProgress(1.0f);

                if (needInstantiate)
                {
                    var inst = UnityEngine.Object.Instantiate(asset as T) as T;
                    // If the cached object is not a T, nothing is cloned and the callback is not
                    // invoked.
                    if (inst != null)
                    {
                        callback(inst);
                    }
                }
                else
                {
                    callback(asset as T);
                }

                return;
            }
        }
        else
        {
            assetObjects = new Dictionary<string, UnityEngine.Object>();
            _bundles.Add(bundleNameOrPath, assetObjects);
        }

        if (!ZOTAConfig.useOTA)
        {
            LoadByEditor(bundleNameOrPath, resName, assetObjects, needInstantiate, callback, callbackProgress);
        }
    }
    /// <summary>
    /// Registers the progress callback against its request so Update can report progress each
    /// frame. After completion it reports 1.0, unregisters, and passes the asset untyped to
    /// callback; a null request sends null instead.
    /// </summary>
    private IEnumerator LoadAB<T>(AssetBundle ab, string resName, Action<UnityEngine.Object> callback, Action<float> callbackProgress) where T : UnityEngine.Object
    {
        var request = ab.LoadAssetAsync<T>(resName);
        if (request == null)
        {
            callback(null);
            yield break;
        }

        if (callbackProgress != null)
        {
            Debug.LogFormat("LoadAB >> name: {0}, progress: {1}, add to queue: {2}", resName, request.progress, _asyncRequests.Count);

            Action<float> val;
            if (!_asyncRequests.TryGetValue(request, out val))
            {
                _asyncRequests.Add(request, callbackProgress);
            }
        }

        yield return request;

        if (request.isDone)
        {
            Debug.LogFormat("LoadAB >> name: {0}, progress: {1}, done", resName, request.progress);

            if (callbackProgress != null)
            {
                callbackProgress(1.0f);

                Debug.LogFormat("LoadAB >> name: {0}, progress: {1}, remove from queue: {2}", resName, request.progress, _asyncRequests.Count);

                _asyncRequests.Remove(request);
            }

            callback(request.asset);
        }
    }

    /// <summary>
    /// Loads from Resources using path alone; resName serves only as the cache key. Only the
    /// instantiate branch caches, and it stores the original asset, so later Create hits clone the
    /// original rather than the first instance.
    /// </summary>
    static void LoadByEditor<T>(string path, string resName, Dictionary<string, UnityEngine.Object> assetObjects, bool needInstantiate, Action<T> callback,
        Action<float> callbackProgress = null) where T : UnityEngine.Object
    {
        var asset = Resources.Load<T>(path);
        if (needInstantiate)
        {
            var inst = UnityEngine.Object.Instantiate(asset as T) as T;
            if (inst != null)
            {
                callback(inst);
                if (assetObjects != null)
                {
                    // Create calls this only after a cache miss for resName, so Add does not meet
                    // an existing key.
                    assetObjects.Add(resName, asset);
                }
            }
        }
        else
        {
            callback(asset);
        }
    }

    /// <summary>
    /// Builds a search filter of the form "name t:Type" for the handled types; any other type gets
    /// the bare name.
    /// </summary>
    private static string GetTypeFilter<T>(string name)
    {
        if (typeof(T) == typeof(Texture2D))
        { return name + " t:texture2D"; }

        if (typeof(T) == typeof(Sprite))
        { return name + " t:Sprite"; }

        if (typeof(T) == typeof(Material))
        { return name + " t:texture2D"; }

        if (typeof(T) == typeof(VideoClip))
        { return name + " t:VideoClip"; }

        if (typeof(T) == typeof(GameObject))
        { return name + " t:prefab"; }

        return name;
    }

    private string GetTypeSuffix<T>(string name)
    {
        if (typeof(T) == typeof(Material))
        { return name + ".mat"; }

        if (typeof(T) == typeof(GameObject))
        { return name + ".prefab"; }

        return name;
    }

    /// <summary>
    /// Removes the whole cache entry and then asks Unity to unload assets that are no longer
    /// referenced.
    /// </summary>
    void Clear(string bundleNameOrPath)
    {
        _bundles.Remove(bundleNameOrPath);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only drops the cache reference; the asset is freed only once a later unload finds it
    /// unreferenced.
    /// </summary>
    public void Clear(string bundleNameOrPath, string resName)
    {
        Dictionary<string, UnityEngine.Object> assetObjects;
        UnityEngine.Object asset;
        if (_bundles.TryGetValue(bundleNameOrPath, out assetObjects) &&
           assetObjects.TryGetValue(resName, out asset))
        {
            assetObjects.Remove(resName);
        }
    }

    void Update()
    {
        if (_asyncRequests.Count == 0)
        { return; }

        foreach (var pair in _asyncRequests)
        {
            var request = pair.Key;
            var callback = pair.Value;

            Debug.LogFormat("LoadAB >> progress: {0}, count: {1}", request.progress, _asyncRequests.Count);

            if (callback != null)
            { callback(Mathf.Min(request.progress, 0.99f)); }
        }
    }

    /// <summary>
    /// Acts only in OTA mode, and only for a room whose bundle is remote and currently loaded. The
    /// bundle is unloaded with its loaded objects, then queued for download again if its version is
    /// already cached.
    /// </summary>
    public void LoadOrClearRoomBundle(int roomId)
    {
        if (!ZOTAConfig.useOTA)
        {
            return;
        }

        var assetbundleDesc = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(roomId);
        if (assetbundleDesc != null)
        {
            if (Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(assetbundleDesc.bundle) != null &&
                assetbundleDesc.isRemote)
            {
                Debug.LogFormat("Asset ClearRoom Bundle roomId:{0}", roomId);

                var bundlename = assetbundleDesc.bundle;
                Singleton<ZAssetBundleManager>.Instance.UnloadBundleByName(bundlename, true);

                if (Singleton<ZAssetBundleManager>.Instance.IsVersionCached(assetbundleDesc))
                {
                    Singleton<ZAssetBundleManager>.Instance.AddDownLoadBundle(bundlename, null, null);
                }
            }
        }
    }

    /// <summary>
    /// Passing true also forces a managed garbage collection after the unload is started.
    /// </summary>
    public void UnloadUnusedAssets(bool isGc = false)
    {
        Resources.UnloadUnusedAssets();
        if (isGc)
        {
            System.GC.Collect();
        }
    }
}
