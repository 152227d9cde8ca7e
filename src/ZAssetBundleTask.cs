using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A queued download of one remote asset bundle. The agent running it sets Status, Process and,
/// once fetched, AssetBundle; Done is set when it has ended either way. A finished task is also the
/// loader the bundle manager keeps for that bundle.
/// </summary>
public class ZAssetBundleTask : ZTaskBase, IAssetLoader
{
    /// <summary>The task statuses under this task's own name: the same values as ZTaskStatus.</summary>
    public static class EStatus
    {
        public const ZTaskStatus Todo = ZTaskStatus.Todo;
        public const ZTaskStatus Start = ZTaskStatus.Start;
        public const ZTaskStatus Doing = ZTaskStatus.Doing;
        public const ZTaskStatus Done = ZTaskStatus.Done;
        public const ZTaskStatus Error = ZTaskStatus.Error;
    }

    public ZAssetBundleTask(string name, string downloadUri, int priority, Hash128 hash, object userData)
        : base(priority, userData)
    {
        Name = name;
        DownloadUri = downloadUri;
        Hash = hash;
        Process = 0f;
    }

    public string Name { get; private set; }

    public string DownloadUri { get; private set; }

    public Hash128 Hash { get; private set; }

    /// <summary>Download progress, 0 to 1.</summary>
    public float Process { get; set; }

    public AssetBundle AssetBundle { get; set; }

    /// <summary>Told of each change while an agent runs the task; the agent drops it when it is reset.</summary>
    public Action<ZAssetBundleTask, string> onTaskChange;

    /// <summary>Waits until the task has ended.</summary>
    public IEnumerator Load()
    {
        while (!Done)
        {
            yield return null;
        }
    }

    public bool IsReady()
    {
        return Status == ZTaskStatus.Done && AssetBundle != null;
    }

    public bool IsLoading()
    {
        return !Done && (Status == ZTaskStatus.Start || Status == ZTaskStatus.Doing);
    }

    public void Unload(bool unloadAllLoadedObjects = false)
    {
        if (AssetBundle != null)
        {
            AssetBundle.Unload(unloadAllLoadedObjects);
        }
        AssetBundle = null;
    }

    public override string ToString()
    {
        return string.Format("ZAssetBundleTask[{0}] {1} {2} {3:0.##}", SerialId, Name, Status, Process);
    }
}
