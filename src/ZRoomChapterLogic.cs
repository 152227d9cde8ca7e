/*
 * Decides when room asset bundles are downloaded, and reports or clears them, by reacting to game
 * events. Requests from the UI go through a network check and then OnDownloadRoom. Server-sync
 * events start a background download of every room that still needs one. The download checks all
 * go through IsDownload, which compares the bundle description with the version cache and the
 * bundles already loaded. The working and waiting task lists of the task pool are searched by room
 * id, so a room is never queued twice.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ZRoomChapterLogic : ZLogicBase
{
    /// <summary>
    /// Room filter id from the previous ClearRoomCache event; -1 means none has been recorded yet.
    /// </summary>
    int lastFilterId = -1;
    /// <summary>
    /// Registers every handler on this logic's event component, so rooms are handled only through
    /// these events.
    /// </summary>
    protected override void registerEvents()
    {
        ZGameEventComponent ec = GetEventComp();

        ec.Listen<GameEvents.DownloadRoom>((GameEvents.DownloadRoom e) =>
        {
            int taskId = e.taskId;
            ZTableRoom.Entry entry = e.entry;
            // Only a taskId of -1 starts a download. Any other value shows the download-limited
            // tip.
            if (taskId == -1)
            {
                // Offline shows a tip. Local-area networks download at once. Carrier data first
                // asks the player to confirm. Other reachability values do nothing.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_OFFLINE_WARNING_TEXT")));
                    return;
                }
                else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    OnDownloadRoom(e);

                }
                else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                {
                    // The download starts only when the dialog reports 1. Any other result drops
                    // the request silently.
                    var messageDialog = ZCommonMessageDialog.Show(true, (obj) =>
                    {
                        if (obj == 1)
                        {
                            OnDownloadRoom(e);
                        }
                    });

                    messageDialog.titleBar.SetActive(false);
                    ZLocalizeLabel.SetText(messageDialog.messageLabel, "TID_CODE_DOWNLOAD_ROOM_CONFIRM");
                    ZLocalizeLabel.SetText(messageDialog.buttonLeftLabel, "TID_UI_NO");
                    ZLocalizeLabel.SetText(messageDialog.buttonRightLabel, "TID_UI_YES");
                }
            }
            else
            {
                GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_DOWNLOAD_ROOM_LIMITED")));
                return;
            }
        });

        // Finds the running or queued task for a room so the UI can show its progress, if the room
        // still needs downloading.
        ec.Listen<GameEvents.InitRoomDownloadState>((GameEvents.InitRoomDownloadState e) =>
        {
            ZTableRoom.Entry entry = e.entry;
            Action<ZAssetBundleTask, bool> callBack = e.callBack;

            var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(entry.Id);
            ZAssetBundleTask task = null;

            // The working list is searched before the waiting list, and the first task whose
            // UserData is this room's entry wins.
            if (IsDownload(desc))
            {
                var taskList = Singleton<ZAssetBundleManager>.Instance.AssetBundleTaskPool.GetWorkIngTaskList();
                for (int i = 0; i < taskList.Count; ++i)
                {
                    var taskT = taskList[i];
                    if (taskT.UserData != null && taskT.UserData is ZTableRoom.Entry)
                    {
                        var userData = taskT.UserData as ZTableRoom.Entry;
                        if (userData.Id == entry.Id)
                        {
                            task = taskT;
                            break;
                        }
                    }
                }

                if (task == null)
                {
                    var taskListWaitting = Singleton<ZAssetBundleManager>.Instance.AssetBundleTaskPool.GetWaitTaskList();
                    foreach (var taskT in taskListWaitting)
                    {
                        if (taskT.UserData != null && taskT.UserData is ZTableRoom.Entry)
                        {
                            var userData = taskT.UserData as ZTableRoom.Entry;
                            if (userData.Id == entry.Id)
                            {
                                task = taskT;
                                break;
                            }
                        }
                    }
                }
                // The callback gets true with a null task when the room still needs a download but
                // nothing is queued for it yet.
                callBack(task, true);
            }
            else
            {
                // An available or unknown room reports false with a null task.
                callBack?.Invoke(task, false);
            }
        });

        // After user data settles from the server, asks for the owned houses and queues downloads
        // starting from the current room.
        ec.Listen<GameEvents.UserDataStableFromServer>(e =>
        {
            ec.Send(GameEvents.IsInMySweetHome.Create((isMy, ownedhouses) =>
            {
                BackGroundDownLoadRoomBundle(ownedhouses.currentHouse.currentRoom.id);
            }));
        });

        // Answers whether a room's bundle is usable now.
        ec.Listen<GameEvents.CheckRoomIsLoad>((e) =>
        {
            // With OTA off, every room counts as loaded.
            if (!ZOTAConfig.useOTA)
            {
                e.callBack?.Invoke(true);
                return;
            }
            var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(e.roomId);
            bool assetBundle = IsAssetBundle(desc);

            e.callBack?.Invoke(assetBundle);
        });

        // When the filter id changes, releases the previous room's bundle and unloads unused
        // assets. For example, ids 3 then 5 clear room 3, and a second 5 changes nothing. The
        // first event only records its id.
        ec.Listen<GameEvents.ClearRoomCache>(e =>
        {
            int filterId = e.filterId;
            if (lastFilterId != -1)
            {
                if (lastFilterId != filterId)
                {
                    Singleton<ZResourceManager>.Instance.LoadOrClearRoomBundle(lastFilterId);
                    Singleton<ZResourceManager>.Instance.UnloadUnusedAssets(true);
                    lastFilterId = filterId;
                }
            }
            else
            {
                lastFilterId = filterId;
            }
        });
    }

    /// <summary>
    /// Queues background downloads only on a local-area network, so carrier data is never used
    /// here.
    /// </summary>
    public void BackGroundDownLoadRoomBundle(int roomId)
    {
        //后台下载
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // Both task lists are merged so IsExistTask can skip any room that is already running
            // or waiting.
            var taskList = Singleton<ZAssetBundleManager>.Instance.AssetBundleTaskPool.GetWorkIngTaskList();
            var taskListWaitting = Singleton<ZAssetBundleManager>.Instance.AssetBundleTaskPool.GetWaitTaskList();
            List<ZAssetBundleTask> taskListALL = new List<ZAssetBundleTask>();
            for (int i = 0; i < taskList.Count; ++i)
            {
                taskListALL.Add(taskList[i]);
            }
            foreach (var taskT in taskListWaitting)
            {
                taskListALL.Add(taskT);
            }
            Dictionary<ZTableRoom.Entry, ZAssetBundleDesc> dict = new Dictionary<ZTableRoom.Entry, ZAssetBundleDesc>();
            var list = ZTableManager.Instance.GetRoom().entries;

            var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(roomId);
            // The current room is checked first, then room id + 1. The table loop below skips
            // both, so no room is added to the dictionary twice.
            if (IsDownload(desc) && !IsExistTask(taskListALL,roomId))
            {
                dict.Add(ZTableManager.Instance.GetRoomByID(roomId), desc);
            }
            int roomIdn = roomId + 1;
            var descn = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(roomIdn);
            if (IsDownload(descn) && !IsExistTask(taskListALL,roomIdn))
            {
                dict.Add(ZTableManager.Instance.GetRoomByID(roomIdn), descn);
            }
            // Every other room in the table that still needs downloading and has no task is queued
            // too.
            for (int i = 0; i < list.Count; ++i)
            {
                var entry = list[i];
                if (entry.Id == roomId || entry.Id == roomIdn)
                {
                    continue;
                }
                var descL = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(entry.Id);
                if (IsDownload(descL) && !IsExistTask(taskListALL,entry.Id))
                {
                    dict.Add(ZTableManager.Instance.GetRoomByID(entry.Id), descL);
                }
            }
            foreach (var pair in dict)
            {
                var entry = pair.Key;
                var desc1 = pair.Value;
                // Background downloads pass a null completion callback, so nothing is notified
                // when they finish.
                Singleton<ZAssetBundleManager>.Instance.AddDownLoadBundle(desc1.bundle, entry, null);
            }
        }
    }
    /// <summary>
    /// True only when a description exists, is remote, its version is not cached, and no base
    /// bundle of that name is loaded. A null description gives false.
    /// </summary>
    bool IsDownload(ZAssetBundleDesc desc)
    {
        if (desc != null)
        {
            var loadBundle = Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(desc.bundle);
            var isRemote = desc.isRemote;
            var isCached = Singleton<ZAssetBundleManager>.Instance.IsVersionCached(desc);
            if (isRemote && !isCached && loadBundle == null)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Matches tasks whose UserData is a room entry with the given id. Null tasks and other
    /// UserData are skipped.
    /// </summary>
    bool IsExistTask(List<ZAssetBundleTask> tasks,int roomId)
    {
        for (int i = 0; i < tasks.Count;++i)
        {
            var taskT = tasks[i];
            if (taskT != null && taskT.UserData != null && taskT.UserData is ZTableRoom.Entry)
            {
                var userData = taskT.UserData as ZTableRoom.Entry;
                if (userData != null && userData.Id == roomId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reports the finished task's serial id through e.callBack, or -1 at once when no download is
    /// needed.
    /// </summary>
    void OnDownloadRoom(GameEvents.DownloadRoom e)
    {
        int taskId = e.taskId;
        ZTableRoom.Entry entry = e.entry;
        var desc = Singleton<ZAssetBundleManager>.Instance.GetBundleDescForRoomEntrty(entry.Id);
        if (IsDownload(desc))
        {
            Singleton<ZAssetBundleManager>.Instance.AddDownLoadBundle(desc.bundle, entry, (task, errormsg) =>
            {
                // Only a task that ends Done invokes the callback. Other final statuses leave the
                // caller uncalled.
                if (task.Status == ZAssetBundleTask.EStatus.Done)
                {
                    e.callBack?.Invoke(task.SerialId);
                }
            });
        }
        else
        {
            e.callBack?.Invoke(-1);
        }
    }
    /// <summary>
    /// Not the inverse of IsDownload. A bundle that is cached but not loaded gives false here and
    /// also false from IsDownload, because its version is cached.
    /// </summary>
    bool IsAssetBundle(ZAssetBundleDesc desc)
    {
        if (desc != null)
        {
            var loadBundle = Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName(desc.bundle);
            var isCached = Singleton<ZAssetBundleManager>.Instance.IsVersionCached(desc);
            if (isCached && loadBundle != null)
            {
                return true;
            }
        }
        return false;
    }
}
