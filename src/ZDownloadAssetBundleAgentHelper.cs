using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fetches an asset bundle for a download agent. There is no server: the download uri, made from
/// ZOTAConfig.OTAServer and the bundle name, names a folder in the local bundle folder
/// (ZStreamAsset.BundleFolder), which is fetched through UnityWebRequestAssetBundle (so a valid
/// hash puts it in the bundle cache). Each frame it reports progress; once the request is done it
/// reports completion or the error, once.
/// </summary>
public class ZDownloadAssetBundleAgentHelper : ZDownloadAgentHelperBase
{
    private UnityWebRequest m_Request;
    private float m_ReportedProgress = -1f;
    private bool m_Finished;

    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate;
    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete;
    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError;

    /// <summary>
    /// Where a download uri is read from: a file:// uri as it is; otherwise its part after
    /// ZOTAConfig.OTAServer (or after the host, for another address) taken inside the local bundle
    /// folder. So "/room2" is &lt;bundle folder&gt;/room2.
    /// </summary>
    public static string ToLocalUri(string downloadUri)
    {
        if (downloadUri.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
        {
            return downloadUri;
        }
        string relative = downloadUri;
        string server = ZOTAConfig.OTAServer;
        if (!string.IsNullOrEmpty(server) && relative.StartsWith(server, StringComparison.Ordinal))
        {
            relative = relative.Substring(server.Length);
        }
        else if (relative.Contains("://"))
        {
            relative = Uri.UnescapeDataString(new Uri(relative).AbsolutePath);
        }
        relative = relative.TrimStart('/', '\\');
        return Path.Combine(ZStreamAsset.BundleFolder, relative);
    }

    public override void Download(string downloadUri, Hash128 hash, string bundleName)
    {
        if (m_Request != null)
        {
            throw new Exception("Download agent helper is busy.");
        }
        if (string.IsNullOrEmpty(downloadUri))
        {
            throw new Exception("Download uri is invalid.");
        }
        string uri = ToLocalUri(downloadUri);
        Debug.LogFormat("OTA >> download bundle {0} from {1}, hash: {2}", bundleName, uri, hash);
        m_ReportedProgress = -1f;
        m_Finished = false;
        m_Request = hash.isValid
            ? UnityWebRequestAssetBundle.GetAssetBundle(uri, hash, 0)
            : UnityWebRequestAssetBundle.GetAssetBundle(uri);
        m_Request.SendWebRequest();
    }

    private void Update()
    {
        if (m_Request == null || m_Finished)
        {
            return;
        }

        float progress = m_Request.downloadProgress;
        if (progress >= 0f && progress != m_ReportedProgress)
        {
            m_ReportedProgress = progress;
            if (DownloadAgentHelperUpdate != null)
            {
                DownloadAgentHelperUpdate(this, new ZDownloadAgentHelperEventArgs(progress, m_Request));
            }
        }

        if (!m_Request.isDone)
        {
            return;
        }

        m_Finished = true;
        if (m_Request.result == UnityWebRequest.Result.Success)
        {
            if (DownloadAgentHelperComplete != null)
            {
                DownloadAgentHelperComplete(this, new ZDownloadAgentHelperEventArgs(1f, m_Request));
            }
        }
        else
        {
            if (DownloadAgentHelperError != null)
            {
                DownloadAgentHelperError(this, new ZDownloadAgentHelperEventArgs(m_Request.error));
            }
        }
    }

    public override void Reset()
    {
        if (m_Request != null)
        {
            m_Request.Dispose();
            m_Request = null;
        }
        m_ReportedProgress = -1f;
        m_Finished = false;
    }

    private void OnDestroy()
    {
        Reset();
    }
}
