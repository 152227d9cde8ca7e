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
        typeof(ZFlyResLogic),
        typeof(TaldaVel.ZEraseLogic),
        typeof(TaldaVel.ZEraseGameLogic),
    };

    private const string TABLE_GROUP = "0";
    private const int BUNDLE_WAIT_FRAMES = 300;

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
        ZMenuButtonManager.Instance.SetNewFeatureObj(Resources.Load<GameObject>("Prefabs/NewFeature"));

        var ec = GetEventComp();
        // The main screen is pushed as soon as the user data is stable, just before LoginFinished:
        // the logics hear LoginFinished before this root does (the newest listener runs first),
        // and the dialogs they pop at login go above the main screen.
        ec.Listen<GameEvents.UserDataStableFromServer>(evt => ShowMainDialog());
        ec.Listen<GameEvents.LoginFinished>(evt => OnLoginFinished());
        ec.Listen<GameEvents.GameAskForQuit>(evt => Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Android_Quit_Dialog"));
        ec.Listen<GameEvents.GameQuit>(evt => Application.Quit());
        ec.Listen<GameEvents.ShowSettingDialog>(evt => (Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Setting_Dialog") as ZMainSettingDialog)?.Init());
        ec.Listen<GameEvents.ShowEnergyDialog>(evt => Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Energy_Details_Dailog"));
    }

    private IEnumerator Start()
    {
        var loading = Singleton<ZUIManager>.Instance.PushDialog("Main_Loading_Dialog") as ZMainLoadingDialog;
        yield return null;

        var tableTask = new InitTask(p => SetProgress(loading, p * 0.7f), null);
        ZTableManager.Instance.AddLoadTableTasks(ZGameConfig.TABLE_ROOT_PATH + "/" + TABLE_GROUP, tableTask);
        Debug.LogFormat("Tables loaded: {0} rows", CountTableRows());
        yield return null;

        // The shipped bundles and the manifest, then the downloaded bundles kept in the cache. A
        // bundle that can't be opened never calls back: the game goes on, loading from Resources.
        bool bundlesReady = false;
        Singleton<ZAssetBundleManager>.Instance.Initialize(() => bundlesReady = true, p => SetProgress(loading, 0.7f + p * 0.1f));
        for (int frame = 0; !bundlesReady && frame < BUNDLE_WAIT_FRAMES; frame++)
        {
            yield return null;
        }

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
        GetEventComp().Send(ZGameEventBase<GameEvents.LoadLocalUserData>.Create());
        if (Debug.isDebugBuild)
        {
            // A development build carries the cheat panel over the UI.
            ZCommonDebugDialog.Load();
        }
        SetProgress(loading, 1f);
        yield return null;

        GetEventComp().Send(GameEvents.StartLogin.Create());
    }

    /// <summary>
    /// The rows of every table the manager holds.
    /// </summary>
    private static int CountTableRows()
    {
        int rows = 0;
        foreach (var field in typeof(ZTableManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            var table = field.GetValue(ZTableManager.Instance) as ZTableInterface;
            var entries = table == null ? null : table.GetType().GetProperty("entries");
            var list = entries == null ? null : entries.GetValue(table) as ICollection;
            rows += list == null ? 0 : list.Count;
        }
        return rows;
    }

    private static void SetProgress(ZMainLoadingDialog loading, float progress)
    {
        if (loading != null)
        {
            loading.OnProgress(progress);
        }
    }

    /// <summary>
    /// The main screen is the bottom dialog, as the dialogs over it (a story's) expect.
    /// </summary>
    private void ShowMainDialog()
    {
        Singleton<ZUIManager>.Instance.PopDialog("Main_Loading_Dialog");
        Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Dialog");
    }

    private void OnLoginFinished()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.GameStart>.Create());
        GetEventComp().Send(GameEvents.IAP_Init.Create(userData.GetUserId()));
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
