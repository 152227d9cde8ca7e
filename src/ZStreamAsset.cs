using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// An asset bundle shipped with the game: the folder of that name in the local bundle folder
/// (BundleFolder). Load opens it as a coroutine.
/// </summary>
public class ZStreamAsset : IAssetLoader
{
    private static string s_BundleFolder;

    /// <summary>
    /// The local bundle folder: set here, else the GAME_BUNDLES environment variable, else the
    /// folder Bundles beside the program. Each bundle is a folder in it, named as the bundle.
    /// </summary>
    public static string BundleFolder
    {
        get
        {
            if (!string.IsNullOrEmpty(s_BundleFolder))
            {
                return s_BundleFolder;
            }
            string setting = Environment.GetEnvironmentVariable("GAME_BUNDLES");
            return string.IsNullOrEmpty(setting) ? Path.Combine(AppContext.BaseDirectory, "Bundles") : setting;
        }
        set
        {
            s_BundleFolder = value;
        }
    }

    private ZAssetLoader.DownloadState state = ZAssetLoader.DownloadState.INIT;
    private readonly string name;
    private AssetBundle assetBundle;

    public ZStreamAsset(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }

    /// <summary>Where the bundle's folder is.</summary>
    public string LocalPath
    {
        get { return Path.Combine(BundleFolder, name); }
    }

    public IEnumerator Load()
    {
        if (state == ZAssetLoader.DownloadState.LOADING)
        {
            // Another caller is loading it: wait for that load to end.
            while (state == ZAssetLoader.DownloadState.LOADING)
            {
                yield return null;
            }
            yield break;
        }
        if (state == ZAssetLoader.DownloadState.DONE)
        {
            yield break;
        }

        state = ZAssetLoader.DownloadState.LOADING;
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(LocalPath);
        yield return request;
        assetBundle = request.assetBundle;
        state = assetBundle != null ? ZAssetLoader.DownloadState.DONE : ZAssetLoader.DownloadState.ERROR;
    }

    public bool IsReady()
    {
        return state == ZAssetLoader.DownloadState.DONE;
    }

    public bool IsLoading()
    {
        return state == ZAssetLoader.DownloadState.LOADING;
    }

    public AssetBundle AssetBundle
    {
        get { return assetBundle; }
    }

    public void Unload(bool unloadAllLoadedObjects = false)
    {
        if (assetBundle != null)
        {
            assetBundle.Unload(unloadAllLoadedObjects);
        }
        assetBundle = null;
        state = ZAssetLoader.DownloadState.INIT;
    }
}
