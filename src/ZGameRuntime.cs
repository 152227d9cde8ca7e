using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The root of the "Main" scene: brings the game up in order (tables, localization and settings,
/// user data, the logics, the local save, login) and then shows the main screen.
/// </summary>
public class ZGameRuntime : ZGameRuntimeBase<ZGameRuntime>
{
    /// <summary>
    /// Every logic the game runs, added inactive and then activated, so each one's Awake registers
    /// its events after all of them exist.
    /// </summary>
    private static readonly Type[] LogicTypes =
    {
        typeof(ZUserDataLogic),
        typeof(ZLoginLogic),
        typeof(ZAccountLogic),
        typeof(ZNetworkLogic),
        typeof(ZPopDialogLogic),
        typeof(ZPurchaseLogic),
        typeof(ZMonthlySignInLogic),
        typeof(ZBiLogic),
        typeof(ZRatingLogic),
        typeof(ZChestLogic),
        typeof(ZStoryLogic),
        typeof(ZSocialLogic),
        typeof(ZBeginnerPackLogic),
        typeof(ZNewFeatureLogic),
        typeof(ZRoomChapterLogic),
        typeof(ZShareLogic),
        typeof(ZTakePhotoLogic),
        typeof(ZSevenDaysRewardLogic),
        typeof(ZNotificationLogic),
        typeof(ZAudioLogic),
        typeof(ZDailyTaskLogic),
        typeof(ZMailLogic),
        typeof(ZGameHomeLogic),
        typeof(TaldaVel.ZEraseLogic),
        typeof(TaldaVel.ZEraseGameLogic),
    };

    private const string TABLE_GROUP = "0";

    public ZUserData userData;
    public bool isOffline;
    public bool hasLoggedIn;
    public int currentABTestGroup;

    public ZTableGameConfig.Entry GameConfig
    {
        get { return ZTableManager.Instance.GetGameConfigByID(1); }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Singleton<ZMainThreadRunner>.Instance.Init();
        currentABTestGroup = PlayerPrefs.GetInt(ZUserData.AB_TEST_PREF_KEY, 0);

        var ec = GetEventComp();
        ec.Listen<GameEvents.GameAskForQuit>(evt => Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Android_Quit_Dialog"));
        ec.Listen<GameEvents.GameQuit>(evt => Application.Quit());
        ec.Listen<GameEvents.ShowSettingDialog>(evt => Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Setting_Dialog"));
    }

    private IEnumerator Start()
    {
        var loading = Singleton<ZUIManager>.Instance.PushDialog("Main_Loading_Dialog") as ZMainLoadingDialog;
        yield return null;

        var tableTask = new InitTask(p => SetProgress(loading, p * 0.8f), null);
        ZTableManager.Instance.AddLoadTableTasks(ZGameConfig.TABLE_ROOT_PATH + "/" + TABLE_GROUP, tableTask);
        yield return null;

        ZLocalizationManager.Instance.Init();
        ZLocalizationManager.Instance.CurrentLang = ZGameSettings.GetSavedLanguage();
        Singleton<ZGameSettings>.Instance.GetEventComp();
        Singleton<ZIntroManager>.Instance.GetEventComp();
        SetProgress(loading, 0.9f);
        yield return null;

        userData = new ZUserData();
        foreach (Type type in LogicTypes)
        {
            AddLogicInactive(type);
        }
        foreach (ZLogicBase logic in _logics.Values)
        {
            logic.gameObject.SetActive(true);
        }
        // Listened after the logics, so it runs before theirs (the newest listener runs first):
        // the main screen is there, and its story started, when they answer the login.
        GetEventComp().Listen<GameEvents.LoginFinished>(evt => OnLoginFinished());
        GetEventComp().Send(ZGameEventBase<GameEvents.LoadLocalUserData>.Create());
        SetProgress(loading, 1f);
        yield return null;

        GetEventComp().Send(GameEvents.StartLogin.Create());
    }

    private static void SetProgress(ZMainLoadingDialog loading, float progress)
    {
        if (loading != null)
        {
            loading.OnProgress(progress);
        }
    }

    private void OnLoginFinished()
    {
        // The main screen is the bottom dialog, as the dialogs over it (a story's) expect.
        Singleton<ZUIManager>.Instance.PopDialog("Main_Loading_Dialog");
        Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Dialog");
        GetEventComp().Send(ZGameEventBase<GameEvents.GameStart>.Create());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<ZUIManager>.Instance.OnBackKey();
        }
    }

    public void RateApp()
    {
        ZPlatformUtils.Instance.RateApp(Application.identifier);
    }

    public bool IsIntroRunning()
    {
        return Singleton<ZIntroManager>.Instance.IsIntroRunning;
    }

    public bool IsIntroMaskActive()
    {
        return Singleton<ZIntroManager>.Instance.IsIntroMaskActive;
    }

    public string GetIntroRunningGroup()
    {
        return Singleton<ZIntroManager>.Instance.RunningGroupName;
    }

    public string GetIntroRunningStepName()
    {
        return Singleton<ZIntroManager>.Instance.RunningStepName;
    }
}
