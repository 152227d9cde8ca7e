/*
 * Tracks asset bundles for the game: a list of bundle descriptors maps path prefixes and bundle
 * names to bundles, and a dictionary holds one loader per bundle name once it has been created,
 * loaded or downloaded. Initialize registers the descriptors and, when OTA is on, a coroutine
 * loads each non-remote bundle from local streams and then the manifest bundle. After that it
 * queues download tasks for remote bundles whose version is already cached, and calls back when
 * they finish. Chapter bundles are requested through a LoadBundle game event, whose coroutine
 * reuses or creates a loader and reports it, or null. Downloads run through a task pool fed by
 * helper agents made in Awake and advanced in Update; finished tasks are stored as loaded bundles,
 * and some failed ones are queued again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using DG.Tweening;


public class ZAssetBundleManager : Singleton<ZAssetBundleManager>
{
    /// <summary>
    /// Guards LoadBaseAssets against a second run while LOADING or after DONE, and IsReady checks
    /// it for DONE; after ERROR a new run is allowed.
    /// </summary>
    private ZAssetLoader.DownloadState state;

    private ZTaskPool<ZAssetBundleTask> m_TaskPool;

    AssetBundleManifest _mainManifest;

    /// <summary>
    /// Order matters: GetBundleAndAssetNameByPath takes the first descriptor whose path is a
    /// prefix.
    /// </summary>
    List<ZAssetBundleDesc> _bundleDescs = new List<ZAssetBundleDesc>();

    /// <summary>
    /// Filled by AddDescs; a later descriptor with the same path replaces the earlier entry.
    /// </summary>
    private Dictionary<string, ZAssetBundleDesc> _pathToDescMap = new Dictionary<string, ZAssetBundleDesc>();

    /// <summary>
    /// Consulted by GetOrCreateChapterAsset to choose a remote or a stream loader.
    /// </summary>
    private Dictionary<string, ZAssetBundleDesc> _bundleToDescMap = new Dictionary<string, ZAssetBundleDesc>();

    /// <summary>
    /// One loader per bundle name: base bundles, chapter loaders (registered before they finish
    /// loading) and finished download tasks.
    /// </summary>
    private Dictionary<string, IAssetLoader> _loadedAssets = new Dictionary<string, IAssetLoader>();

    /// <summary>
    /// Number of helper objects and download agents that Awake creates.
    /// </summary>
    int m_AssetBundleAgentCount = 3;

	/// <summary>
	/// 通过bundle名称获取资源
	/// </summary>
    public IAssetLoader GetBaseBundleByName(string bundleName)
    {
        // Null or empty names return null instead of reaching the dictionary lookup, which throws
        // on a null key.
        if (string.IsNullOrEmpty(bundleName))
        {
            return null;
        }
        IAssetLoader bundle = null;
        // The loader is returned whatever its state, so it may still be loading or may have
        // failed.
        if (_loadedAssets.TryGetValue(bundleName, out bundle))
        {
            return bundle;
        }
        return null;
    }

    //释放不使用的bundle（不加载object）
    public void UnloadBundleByName(string bundleName, bool unloadAllLoadedObjects = false)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            return;
        }

        IAssetLoader bundle = null;
        if (_loadedAssets.TryGetValue(bundleName, out bundle))
        {
            // The loader is unloaded and then dropped from the map, so a later request creates a
            // fresh one; unknown names are ignored.
            bundle.Unload(unloadAllLoadedObjects);
            _loadedAssets.Remove(bundleName);
        }
    }

    /// <summary>
    /// 添加bundle
    /// </summary>
    public void AddBundleByName(string bundleName, IAssetLoader loader)
    {
        if (string.IsNullOrEmpty(bundleName) || loader == null)
        {
            return;
        }
        // An existing entry is kept and the new loader is ignored, so repeated calls never hit a
        // duplicate key.
        if (GetBaseBundleByName(bundleName) == null)
        {
            _loadedAssets.Add(bundleName, loader);
        }
    }

    /// <summary>
    /// 从路径获取资源所在的Bundle，以及Bundle内的资源名称
    /// </summary>
    public ZAssetBundleDesc GetBundleAndAssetNameByPath(string path, out string assetName)
    {
        assetName = string.Empty;

        ZAssetBundleDesc desc = null;
        // The first prefix match wins: with descriptors "Art/Room" then "Art/Room2", the path
        // "Art/Room2/x" resolves to "Art/Room".
        for (int i = 0; i < _bundleDescs.Count; i++)
        {
            ZAssetBundleDesc desc1 = _bundleDescs[i];
            if (path.StartsWith(desc1.path))
            {
                desc = desc1;
                break;
            }
        }
        if (desc == null)
        {
            return null;
        }
        // The asset name is the text after the last slash, e.g. "Rooms/Beach/RoomDialog" gives
        // "RoomDialog"; a path with no slash is used whole.
        int index = path.LastIndexOf('/');
        if (index < 0)
        {
            assetName = path;
        }
        else
        {
            assetName = path.Substring(index + 1);
        }
        return desc;
    }

    void Awake()
    {
        m_TaskPool = new ZTaskPool<ZAssetBundleTask>();

        // Each helper lives on its own child object and is wrapped in an agent that the pool uses
        // to run download tasks.
        for(int i = 0; i < m_AssetBundleAgentCount; i++)
        {
            GameObject go = new GameObject();
            ZDownloadAssetBundleAgentHelper helper = go.AddComponent<ZDownloadAssetBundleAgentHelper>();
            helper.name = string.Format("AssetBundle Agent Helper - {0}", i);
            Transform trans = helper.transform;
            trans.SetParent(this.transform);
            trans.localScale = Vector3.one;
            AddAssetBundleAgentHelper(helper);
        }
        RegisterEvents();
    }

    private void RegisterEvents()
    {
        var gameEvt = GetEventComp();
        // Each LoadBundle event starts its own coroutine on this component.
        gameEvt.Listen<GameEvents.LoadBundle>((evt) =>
        {
            StartCoroutine(LoadChapterAsset(evt.bundleName, evt.callback));
        });
    }

    /// <summary>
    /// 初始化配置，需要在ZLevelManager之前执行
    /// </summary>
    public void Initialize(Action callback, Action<float> callbackProgress)
    {
        // Only the list is cleared; both maps keep entries from earlier calls until the same keys
        // are overwritten.
        _bundleDescs.Clear();

        AddDescs(ZAssetBundleDesc.descs);

        // With OTA off the callback runs at once and nothing is loaded, so state stays unready and
        // chapter requests report null.
        if (ZOTAConfig.useOTA)
        {
            StartCoroutine(LoadBaseAssets(() => 
            {
                // Runs only if base loading reaches DONE, because LoadBaseAssets invokes its
                // callback only then.
                LoadCachedAssetBundle(callback);
            }, callbackProgress));
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// 新增加额外的描述
    /// </summary>
    public void AddDescs(List<ZAssetBundleDesc> descs)
    {
        // Descriptors are appended, so ones added later rank below earlier ones in prefix lookup.
        foreach (var desc in descs)
        {
            _bundleDescs.Add(desc);
            _pathToDescMap[desc.path] = desc;
            _bundleToDescMap[desc.bundle] = desc;
        }
    }

    /// <summary>
    /// The hash is taken from the main manifest, so remote bundles load under the same cache key
    /// that the cache checks use.
    /// </summary>
    static Hash128 CalcBundleHash(string bundleName)
    {
        var manifest = Instance.MainManifest;
        // Before the manifest is loaded this returns a default Hash128 instead of throwing.
        return manifest != null ? manifest.GetAssetBundleHash(bundleName) : new Hash128();
    }

    public bool IsReady()
    {
        return this.state == ZAssetLoader.DownloadState.DONE;
    }

    //加载基础资源
    private IEnumerator LoadBaseAssets(Action callback, Action<float> callbackProgress)
    {
        if (state == ZAssetLoader.DownloadState.LOADING || state == ZAssetLoader.DownloadState.DONE)
        {
            // A repeated call yields one frame and exits without invoking the callback.
            yield return null;
            yield break;
        }

        state = ZAssetLoader.DownloadState.LOADING;

        int doneCount = 0;
        if (callbackProgress != null)
        {
            callbackProgress(0F);
        }

        List<ZAssetBundleDesc> localDescs = _bundleDescs.FindAll((desc) =>
        {
            return !desc.isRemote;
        });

        // One extra step for the manifest bundle: with 4 local bundles the total is 5, progress
        // goes 1/5 to 4/5 during the loop, then 1 on success.
        int totalBundleCount = localDescs.Count + 1;
        for (int i = 0; i < localDescs.Count; i++)
        {
            var desc = localDescs[i];
            var assetName = desc.bundle;
            ZStreamAsset streamAsset = new ZStreamAsset(assetName);
            Debug.LogFormat("OTA >> begin load local asset[{0}], name: {1}", i, assetName);

            yield return streamAsset.Load();
            if (streamAsset.IsReady() && streamAsset.AssetBundle != null)
            {
                        _loadedAssets.Add(assetName, streamAsset);
                ++doneCount;
                Debug.LogFormat("OTA >> end load local asset[{0}], name: {1}, doneCount: {2}", i, assetName, doneCount);
            }
            else
            {
                // A failure does not stop the loop, but doneCount then falls short, so the final
                // check fails and the callback never runs.
                state = ZAssetLoader.DownloadState.ERROR;
                Debug.LogErrorFormat("OTA >> error load local asset[{0}], name: {1}, doneCount: {2}", i, assetName, doneCount);
            }

            if (callbackProgress != null)
            {
                callbackProgress((float)(i + 1) / (float)(totalBundleCount));
            }
        }

        // The manifest bundle is loaded last and is not added to _loadedAssets.
        var manifestAsset = new ZStreamAsset("android");
        yield return manifestAsset.Load();
        if (manifestAsset.IsReady() && manifestAsset.AssetBundle != null)
        {
            // CalcBundleHash, IsVersionCached and AddDownLoadBundle all need this manifest;
            // without it no download task can be created.
            _mainManifest = manifestAsset.AssetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            ++doneCount;
        }

        // Only when every local bundle and the manifest succeed does state become DONE; if only
        // the manifest fails, state stays LOADING and later calls exit early.
        if (doneCount == totalBundleCount)
        {
            state = ZAssetLoader.DownloadState.DONE;
            if (callbackProgress != null)
            {
                callbackProgress(1F);
            }
            Debug.LogFormat("OTA >> local all {0} assets", doneCount);
            callback();
        }
    }

	/// <summary>
	/// 获取ZRemoteAsset，如果没有则创建
	/// </summary>
    public IAssetLoader GetOrCreateChapterAsset(string bundleName)
    {
        IAssetLoader asset;
        // An existing loader is returned as it is, even if it failed before.
        if (!_loadedAssets.TryGetValue(bundleName, out asset))
        {
            ZAssetBundleDesc desc;
            if (_bundleToDescMap.TryGetValue(bundleName, out desc))
            {
                if (desc.isRemote)
                {
                    asset = new ZRemoteAsset(bundleName, CalcBundleHash(bundleName));
                }
                else
                {
                    asset = new ZStreamAsset(bundleName);
                }
            }
            else
            {
                // Names with no descriptor are treated as remote bundles.
                asset = new ZRemoteAsset(bundleName, CalcBundleHash(bundleName));
            }
            // Registered before loading, so concurrent requests for the same name share one
            // loader.
            _loadedAssets.Add(bundleName, asset);
        }
        return asset;
    }

    /// <summary>
    /// 异步加载bundle
    /// </summary>
    public void LoadChapterAssetAsync(string bundleName, Action<string, IAssetLoader> callback)
    {
        
    }

    private IEnumerator LoadChapterAsset(string bundleName, Action<string, IAssetLoader> callback)
    {
        // Before base loading is DONE the callback gets null at once.
        if (!IsReady())
        {
            callback(bundleName, null);
            yield break;
        }

        IAssetLoader asset = GetOrCreateChapterAsset(bundleName);
        // A loader already loading is not started again; this coroutine then waits for that load
        // to finish before reporting.
        if (!asset.IsLoading())
        {
            yield return asset.Load();//将远程的加载到内存或者打开本地文件流
        }
        else
        {
            while (asset.IsLoading())
            {
                yield return null;
            }
        }

        // A failed loader stays in _loadedAssets; the next request gets it again and, since it is
        // not loading, calls Load on it again.
        if (asset.IsReady())
        {
            callback(bundleName, asset);
        }
        else
        {
            callback(bundleName, null);
        }
    }

	//解析版本文本
	bool ParseOtaVersion(string otaText, out int versionNow, out int versionMin)
    {
        int doneItem = 0;
        // Expects "Key=Value" lines; lines that do not split into exactly two parts are skipped,
        // and Trim removes spaces and a trailing carriage return.
        string[] lines = otaText.Split('\n');
        versionNow = -1;
        versionMin = -1;
        for (int i = 0; i < lines.Length; ++i)
        {
            string[] line = lines[i].Split('=');
            if (line.Length == 2)
            {
                string key = line[0].Trim();
                string val = line[1].Trim();
                switch (key)
                {
                    case "VersionNow":
                        if (string.IsNullOrEmpty(val))
                        {
                            // An empty value gives 31, matching the VersionMin branch; "VersionNow
                            // = 35" gives 35, and a non-numeric value makes int.Parse throw.
                            versionNow = 31;
                        }
                        else
                        {
                            versionNow = int.Parse(val);
                        }
                        ++doneItem;
                        break;
                    case "VersionMin":
                    //旧版本的ota会下载无版本ota.txt文件，为了向后兼容需要同样处理为版本为31
                        if (string.IsNullOrEmpty(val))
                        {
                            versionMin = 31;
                        }
                        else
                        {
                            versionMin = int.Parse(val);
                        }
                        ++doneItem;
                        break;
                }
            }
        }
        // doneItem counts occurrences, not distinct keys, so two VersionNow lines also return
        // true.
        return doneItem == 2;
    }

    public AssetBundleManifest MainManifest
    {
        get
        {
            return _mainManifest;
        }
    }

    //远程服务器下载uri
    public string GetBundleDownloadUri(string bundleName)
    {
        // The cache check and download tasks build the URI the same way, so the cache lookup and
        // the download use the same key.
        return ZOTAConfig.OTAServer + "/" + bundleName;
    }

	#region Download Task

    private void AddAssetBundleAgentHelper(IDownloadAgentHelper downloadAgentHelper)
    {
        ZAssetBundleAgent agent = new ZAssetBundleAgent(downloadAgentHelper);
        // Every agent reports task changes to onAssetBundleDownloadChange.
        agent.DownloadAgentChange += onAssetBundleDownloadChange;
        m_TaskPool.AddAgent(agent);
    }

    private void Update()
    {
        if (m_TaskPool != null)
        {
            // Advances queued and running download tasks each frame with both scaled and unscaled
            // delta time.
            m_TaskPool.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public bool IsVersionCached(ZAssetBundleDesc desc)
    {
        if (!ZOTAConfig.useOTA)
        {
            // With OTA off every bundle counts as cached.
            return true;
        }
        // A null descriptor, a local bundle or a missing manifest also count as cached; only
        // remote bundles are checked against the Unity cache by URI and manifest hash.
        if (MainManifest != null && desc!=null && desc.isRemote)
        {
            string downloadUri = this.GetBundleDownloadUri(desc.bundle);
            Hash128 hash = MainManifest.GetAssetBundleHash(desc.bundle);
            return Caching.IsVersionCached(downloadUri, hash);
        }
        return true;
    }

    public ZAssetBundleDesc GetBundleDescForName(string bundleName)
    {
        // Searches only the static default list, not descriptors added later through AddDescs.
        var descs = ZAssetBundleDesc.descs;
        for(int i = 0; i < descs.Count; i++)
        {
            var desc = descs[i];
            if (desc.bundle == bundleName)
            {
                return desc;
            }
        }
        return null;
    }

    public void LoadCachedAssetBundle(Action callback)
    {
        List<ZAssetBundleDesc> descs = new List<ZAssetBundleDesc>();

        if (_bundleDescs != null)
        {
            for (int i = 0; i < _bundleDescs.Count; i++)
            {
                ZAssetBundleDesc desc = _bundleDescs[i];
                // Picks remote bundles already in the Unity cache that are not yet loaded; their
                // download tasks then load them from the cache.
                if (desc.isRemote && IsVersionCached(desc) && GetBaseBundleByName(desc.bundle) == null)
                {
                    descs.Add(desc);
                }
            }
        }

        // Shared by all the task callbacks; an errored task does not count, so the callback waits
        // until onAssetBundleDownloadChange re-queues it with the same handler and it succeeds.
        int doneCount = 0;

        if (descs.Count > 0)
        {
            for (int i = 0; i < descs.Count; i++)
            {
                ZAssetBundleDesc desc = descs[i];
                this.AddDownLoadBundle(desc.bundle, null, (task, errMsg) =>
                {
                    //从下载状态变为已下载
                    if(task.Status == ZTaskStatus.Done)
                    {
                        doneCount++;
                        if (doneCount == descs.Count)
                        {
                            callback();
                        }
                    }
                });
            }
        }
        else
        {
            // Nothing to load, so the callback runs at once.
            callback();
        }
    }

    /// <summary>
    /// 添加下载bundle任务
    /// </summary>
    public int AddDownLoadBundle(string bundleName, object userData = null, Action<ZAssetBundleTask, string> onTaskChange = null)
    {
        if (string.IsNullOrEmpty(bundleName))
            throw new Exception("Download uri is invalid.");

        // Without a manifest no task is made, -1 is returned and onTaskChange is never called.
        if (MainManifest != null)
        {
            string downloadUri = GetBundleDownloadUri(bundleName);
            Hash128 hash = MainManifest.GetAssetBundleHash(bundleName);

            var currentTask = new ZAssetBundleTask(bundleName, downloadUri, 0, hash, userData);
            currentTask.onTaskChange = onTaskChange;

            m_TaskPool.AddTask(currentTask);
            // The serial id identifies this task in the pool.
            return (currentTask).SerialId;
        }
        return -1;
    }

    public ZTaskPool<ZAssetBundleTask> AssetBundleTaskPool
    {
        get
        {
            return m_TaskPool;
        }
    }

    public ZAssetBundleDesc GetBundleDescForRoomEntrty(int roomId)
    {
        var desc = ZTableManager.Instance.GetRoomByID(roomId);
        if (desc != null)
        {
            // The room's background resource path plus "/RoomDialog" is resolved by prefix to a
            // descriptor; the asset name is discarded.
            var roomBundlePath = desc.BgRes + "/RoomDialog";
            string assetName = null;
            return ZAssetBundleManager.Instance.GetBundleAndAssetNameByPath(roomBundlePath, out assetName);
        }
        return null;
    }

    public void onAssetBundleDownloadChange(ZAssetBundleTask task, string errorMsg)
    {
        if (task.Status == ZTaskStatus.Done)
        {
            //下载完成后保存下来，防止重复下载
            AddBundleByName(task.Name, task);
        }
        else if (task.Status == ZTaskStatus.Error)
        {
            // Only tasks without user data are retried.
            if (task.UserData == null)
            {
                var desc = GetBundleDescForName(task.Name);
                var bundle = GetBaseBundleByName(task.Name);
                // Retried when the version is cached (or no default descriptor matches) and no
                // loader exists yet; the new task reuses the same onTaskChange, so
                // LoadCachedAssetBundle keeps counting.
                if (IsVersionCached(desc) && bundle == null )
                {
                    Debug.LogWarningFormat("ZAssetBundleManager onAssetBundleDownloadChange Load error bundleName:{0}", task.Name);
                    AddDownLoadBundle(task.Name, null, task.onTaskChange);
                }
            }
        }
        // Sent for every status change, after the bookkeeping above.
        GetEventComp().Send(GameEvents.AssetBundleDownloadChange.Create(task, errorMsg));
    }
	#endregion
}
