/*
 * Loads the server copy of the user record and compares its version map with the local record's.
 * The outcome becomes events: either a conflict event carrying both records, or remote-load and
 * profile-chosen events. ParseServerFile must run before DiffLocalRemoteData, which reads the
 * parsed server record. ProcessUserChoice completes the flow after a conflict.
 */
using CoreModule.Frame;
using System;
using UnityEngine;
using static ZUserVersionMap;

public class ZAccountManager : Singleton<ZAccountManager>
{

    ZUserData _userDataServer;
    public ZUserData userDataServer
    {
        get
        {
            return _userDataServer;
        }
        set
        {
            _userDataServer = value;
        }
    }

    public RecordMergeResult lastTimeMergeResult;

    /// <summary>
    /// Replaces the server record with a fresh one on every call. A null jsonFile still returns
    /// true with that empty record. An exception is logged and returns false, keeping whatever
    /// loaded before it.
    /// </summary>
    public bool ParseServerFile(JSONObject jsonFile, bool isSwitching = false)
    {
        bool bParsedSuccess = false;
        userDataServer = new ZUserData();

        try
        {
            if (jsonFile != null)
            {
                int dataId = -1;
                jsonFile.GetField(ref dataId, "data_id");
                var currentUserData = jsonFile.GetField("data");
                userDataServer.Load(currentUserData);

                userDataServer.versionMap.FromJson(jsonFile.GetField("ver_map"));
                bParsedSuccess = true;
            }
            else
                bParsedSuccess = true;
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("LoginProcedure >> Load remote data got error! will use local data: {0}", e.Message);
        }

        return bParsedSuccess;
    }

    public void DiffLocalRemoteData(bool isSwitching)
    {
        ZUserData localUserData = Singleton<ZGameRuntime>.Instance.userData;
        ZUserData remoteUserData = _userDataServer;
        RecordMergeResult record = localUserData.versionMap.GetMergeResult(remoteUserData.versionMap);

        // Stored before the switching override, so it keeps the computed result rather than
        // UseServer.
        lastTimeMergeResult = record;

        //切换
        if (isSwitching)
        {
            record = RecordMergeResult.UseServer;
            GetEventComp().Send(GameEvents.UserLoadRemote.Create(record, true));
        }
        GetEventComp().Send(GameEvents.DebugSetValue.Create("user", $"useRemote: {record} l:{localUserData.processId}/{localUserData.syncId} r:{remoteUserData.processId}/{remoteUserData.syncId}"));

        // Gives the local record a random name when it has none, before any profile is chosen.
        if (string.IsNullOrEmpty(localUserData.GetUserName()))
        {
            localUserData.SetUserName(ZUserDataUtils.GetRandomName());
        }
        DealMergeCheckResult(record);
    }

    void DealMergeCheckResult(RecordMergeResult mergeResult)
    {
        if (mergeResult == RecordMergeResult.Conflict)
        {
            GetEventComp().Send(GameEvents.UserProfilesMergeConflict.Create(Singleton<ZGameRuntime>.Instance.userData, userDataServer));
        }
        else
        {
            Debug.LogFormat("LoginProcedure >> User Record: {0}", mergeResult);
            GetEventComp().Send(GameEvents.UserLoadRemote.Create(mergeResult));
            GetEventComp().Send(GameEvents.UserProfileChosen.Create());
        }
    }

    /// <summary>
    /// Sends the player's pick with the flag set to true, then the profile-chosen event, as the
    /// non-conflict branch does.
    /// </summary>
    public void ProcessUserChoice(RecordMergeResult userChoice)
    {
        Debug.LogFormat("LoginProcedure >> ProcessUserChoice, userChoice: {0}", userChoice.ToString());
        GetEventComp().Send(GameEvents.UserLoadRemote.Create(userChoice, true));
        GetEventComp().Send(GameEvents.UserProfileChosen.Create());
    }
}
