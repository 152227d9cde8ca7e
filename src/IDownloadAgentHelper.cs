using System;
using UnityEngine;

/// <summary>
/// Fetches one download at a time for a ZAssetBundleAgent and reports its progress, its
/// completion or its error through the three events.
/// </summary>
public interface IDownloadAgentHelper
{
    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate;

    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete;

    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError;

    void Download(string downloadUri, Hash128 hash, string bundleName);

    /// <summary>Drops the current download so the helper can take the next one.</summary>
    void Reset();
}
