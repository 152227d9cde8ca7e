using System;
using UnityEngine.Networking;

/// <summary>
/// What a download helper reports: the progress (0 to 1) and the request for an update or a
/// completion, or the error message for an error.
/// </summary>
public sealed class ZDownloadAgentHelperEventArgs : EventArgs
{
    public ZDownloadAgentHelperEventArgs(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }

    public ZDownloadAgentHelperEventArgs(float downloadProgress, UnityWebRequest downloadRequest)
    {
        DownloadProgress = downloadProgress;
        DownloadRequest = downloadRequest;
    }

    public float DownloadProgress { get; private set; }

    public UnityWebRequest DownloadRequest { get; private set; }

    public string ErrorMessage { get; private set; }
}
