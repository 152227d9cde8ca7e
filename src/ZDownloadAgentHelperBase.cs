/*
 * Abstract MonoBehaviour base for download agent helpers implementing IDownloadAgentHelper.
 * Subclasses must supply the update, complete and error events and Reset. The four Download
 * overloads (whole URI, from a start position, a position range, or a Hash128 with a bundle name)
 * are empty here and do nothing unless overridden.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public abstract class ZDownloadAgentHelperBase : MonoBehaviour, IDownloadAgentHelper
{
	public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate;
	public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete;
	public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError;

	public abstract void Reset();

	public virtual void Download(string downloadUri, object userData)
	{
	}

	public virtual void Download(string downloadUri, int fromPosition, object userData)
	{
	}

	public virtual void Download(string downloadUri, int fromPosition, int toPosition, object userData)
	{
	}

    public virtual void Download(string downloadUri, Hash128 hash, string bundleName)
    {
    }
}
