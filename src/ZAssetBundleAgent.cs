/*
 * Drives one ZAssetBundleTask at a time through a download helper. It turns the helper's update,
 * complete and error events into task status, progress and DownloadAgentChange notifications.
 * Initialize subscribes to the helper before any Start, and Start binds a task and begins the
 * download. Reset detaches the task and its callback before the next Start, and Shutdown
 * unsubscribes.
 */
using System;
using CoreModule.Frame;
using UnityEngine;
using UnityEngine.Networking;

public class ZAssetBundleAgent : ITaskAgent<ZAssetBundleTask>, IDisposable
{
    private readonly IDownloadAgentHelper m_Helper;
    private ZAssetBundleTask m_Task;
    private bool m_Disposed;

    /// <summary>
    /// Receives the task and an error message, which is null unless the download failed.
    /// </summary>
    public Action<ZAssetBundleTask, string> DownloadAgentChange;

    public ZAssetBundleAgent(
        IDownloadAgentHelper downloadAgentHelper)
    {
        if (downloadAgentHelper == null)
        {
            throw new Exception("Download agent helper is invalid.");
        }

        m_Helper = downloadAgentHelper;
        m_Task = null;
        m_Disposed = false;
        DownloadAgentChange = null;
    }

    public ZAssetBundleTask Task
    {
        get
        {
            return m_Task;
        }
    }

    public void Initialize()
    {
        m_Helper.DownloadAgentHelperUpdate += OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete += OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError += OnAssetBundleAgentHelperError;
    }


    public void Update(float elapseSeconds, float realElapseSeconds)
    {
    }

    /// <summary>
    /// Unsubscribes from the helper so it no longer calls into this agent.
    /// </summary>
    public void Shutdown()
    {
        Dispose();
        m_Helper.DownloadAgentHelperUpdate -= OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete -= OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError -= OnAssetBundleAgentHelperError;
    }

    public void Start(ZAssetBundleTask task)
    {
        if (task == null)
        {
            throw new Exception("Task is invalid.");
        }

        m_Task = task;
        m_Task.Status = ZTaskStatus.Start;
        m_Task.Process = 0f;

        // The task's own callback is added here and removed in Reset, so it hears only this task.
        if (Task.onTaskChange != null)
        {
            DownloadAgentChange += Task.onTaskChange;
        }

        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(Task, null);
        }
        try
        {
            // A throw from the helper goes to the error handler, so the task still ends as Error
            // and Done.
            m_Helper.Download(task.DownloadUri, task.Hash, task.Name);
        }
        catch(Exception e)
        {
            OnAssetBundleAgentHelperError(this, new ZDownloadAgentHelperEventArgs(e.Message));
        }
    }

    public void Reset()
    {
        m_Helper.Reset();
        if (Task.onTaskChange != null)
        {
            DownloadAgentChange -= Task.onTaskChange;
            Task.onTaskChange = null;
        }
        m_Task = null;
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only marks the agent disposed, and a second call returns early.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        m_Disposed = true;
    }


    private void OnAssetBundleAgentHelperUpdate(object sender, ZDownloadAgentHelperEventArgs e)
    {
        // Status and progress change only when a listener exists.
        if (DownloadAgentChange != null)
        {
            m_Task.Status = ZTaskStatus.Doing;
            m_Task.Process = e.DownloadProgress;
            DownloadAgentChange(m_Task, null);
        }
    }

    private void OnAssetBundleAgentHelperComplete(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Task.Status = ZTaskStatus.Done;
        // Progress and the bundle are set only when a listener exists. The bundle is read from the
        // request only if the manager has no base bundle of that name.
        if (DownloadAgentChange != null)
        {
            m_Task.Process = e.DownloadProgress;
            // cache base bundle
            if(Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(m_Task.Name) == null && e.DownloadRequest != null)
            {
                AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(e.DownloadRequest);
                m_Task.AssetBundle = bundle;
            }
            DownloadAgentChange(m_Task, null);
        }

        // Set after listeners have seen the final status.
        m_Task.Done = true;
    }

    private void OnAssetBundleAgentHelperError(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Task.Status = ZTaskStatus.Error;
        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(m_Task, e.ErrorMessage);
        }
        m_Task.Done = true;
    }
}
