/*
 * Downloads one asset bundle with Unity's WWW and tracks it through the DownloadState values INIT,
 * LOADING, DONE and ERROR. The URL is built from the OTA server, the OTA version, the "android"
 * segment and the asset name. When a valid hash is given, the Load coroutine goes through Unity's
 * versioned cache. Callers run Load, check IsReady or IsError, read AssetBundle, and call Unload
 * to dispose the request and return to INIT.
 */
using System.Collections;
using UnityEngine;

public class ZRemoteAsset : IAssetLoader
{
    private ZAssetLoader.DownloadState state = ZAssetLoader.DownloadState.INIT;
    private WWW www;
    private string name;
    private string url;
    private Hash128 hash;

    public ZRemoteAsset(string name)
    {
        Init(name);
    }
        
    public ZRemoteAsset(string name,Hash128 hash)
    {
        Init(name);
        this.hash = hash;
    }

    /// <summary>
    /// Init builds a URL from the name first; the explicit url passed here then replaces it.
    /// </summary>
    public ZRemoteAsset(string name, string url, Hash128 hash)
    {
        Init(name);
        this.url = url;
        this.hash = hash;
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    private void Init(string name)
    {
        this.name = name;
        // Only the constructors that take a hash set it; without one, Load uses an uncached WWW
        // request.
        this.hash = default(Hash128);
        InitUrl(name);
        state = ZAssetLoader.DownloadState.INIT;
    }

    public bool LoadSync()
    {
        return false;
    }

    public IEnumerator Load()
    {
        // A new request starts only from INIT or ERROR, so a failed load can be retried by calling
        // Load again.
        if (state == ZAssetLoader.DownloadState.INIT || state == ZAssetLoader.DownloadState.ERROR)
        {
            if (hash.isValid == true)
            {
                Debug.LogFormat("OTA >> WWW.LoadFromCacheOrDownload: {0}, hash: {1}", url, hash);

                www = WWW.LoadFromCacheOrDownload(url, hash);
            }
            else
            {
                Debug.LogFormat("OTA >> WWW: {0}, hash: {1}", url, hash);

                www = new WWW(url);
            }
            
            state = ZAssetLoader.DownloadState.LOADING;
            yield return www;
        }

        // A request that has finished with a non-empty error, or has not finished, leaves the
        // state at ERROR.
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                state = ZAssetLoader.DownloadState.DONE;
            }
            else
            {
                state = ZAssetLoader.DownloadState.ERROR;
            }
        }
        else
        {
            state = ZAssetLoader.DownloadState.ERROR;
        }
    }

    void InitUrl(string name)
    {
        url = string.Format("{0}/{1}/{2}/{3}", ZOTAConfig.OTAServer, ZOTAConfig.otaVersion, "android", name);
    }

    public bool IsReady()
    {
        return state == ZAssetLoader.DownloadState.DONE;
    }

    public bool IsError()
    {
        return state == ZAssetLoader.DownloadState.ERROR;
    }

    public bool IsLoading()
    {
        return state == ZAssetLoader.DownloadState.LOADING;
    }

    public AssetBundle AssetBundle
    {
        // Dereferences www, so it is only usable after Load has created the request and before
        // Unload.
        get
        {
            return www.assetBundle;
        }
    }

    public float Process
    {
        get { return www != null ? www.progress : 0; }
    }

    /// <summary>
    /// A cache check needs a valid hash, so assets created without one always report no local
    /// cache.
    /// </summary>
    public bool HasLocalCache()
    {
        return hash.isValid && Caching.IsVersionCached(url, hash);
    }

    public void Unload(bool unloadAllLoadedObjects = false)
    {
        // The bundle is unloaded only after a successful download; the request is disposed in
        // every case.
        if (www != null)
        {
            if(www.isDone && string.IsNullOrEmpty(www.error) && www.assetBundle != null)
                www.assetBundle.Unload(unloadAllLoadedObjects);
            www.Dispose();
            www = null;
        }
        state = ZAssetLoader.DownloadState.INIT;
    }

    public bool NeedDownload()
    {
        return state != ZAssetLoader.DownloadState.DONE && !HasLocalCache();
    }
}
