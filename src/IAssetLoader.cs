using System.Collections;
using UnityEngine;

/// <summary>
/// One asset bundle the game can load (local, remote, or fetched by a download task): Load is
/// run as a coroutine, after which IsReady tells whether AssetBundle can be used.
/// </summary>
public interface IAssetLoader
{
    IEnumerator Load();

    bool IsReady();

    bool IsLoading();

    AssetBundle AssetBundle { get; }

    void Unload(bool unloadAllLoadedObjects = false);
}
