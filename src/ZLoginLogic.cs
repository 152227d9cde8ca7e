/// <summary>
/// Logs the player in, answers the login queries and tells the game when the user data is stable.
/// The server's copy of the save goes through ZAccountManager, which compares it with the local
/// one (asking the player on a conflict); once a profile is chosen the login ends and the server's
/// copy follows the local save. Without a server the game goes on offline with its local save.
/// </summary>
public class ZLoginLogic : ZLogicBase
{
    public enum LoginState
    {
        NOT_LOGIN,
        LOGGING_IN,
        LOGIN_SUCCESS,
        LOGIN_FAILED,
    }

    private LoginState _loginState = LoginState.NOT_LOGIN;
    private long _sentProgressId = -1;

    public LoginState loginState
    {
        get { return _loginState; }
    }

    private ZUserData userData
    {
        get { return Singleton<ZGameRuntime>.Instance.userData; }
    }

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.StartLogin>(evt => StartLogin());
        ec.Listen<GameEvents.UserProfileChosen>(evt => OnUserProfileChosen());
        ec.Listen<GameEvents.GetLoginStatus>(evt => evt.callback(_loginState));
        ec.Listen<GameEvents.LoginEnsureToken>(evt => evt.callback(_loginState == LoginState.LOGIN_SUCCESS));
        ec.Listen<GameEvents.CheckUserOffline>(evt => evt.callback(!Singleton<ZGameRuntime>.Instance.isOffline));
    }

    private void StartLogin()
    {
        if (_loginState == LoginState.LOGGING_IN)
        {
            return;
        }
        _loginState = LoginState.LOGGING_IN;

        var server = ZHttp.Instance;
        JSONObject serverFile;
        if (server == null || !server.GetUserFile(userData.GetClientId(), out serverFile))
        {
            FinishLogin(false);
            return;
        }

        var accountManager = Singleton<ZAccountManager>.Instance;
        if (!accountManager.ParseServerFile(serverFile))
        {
            FinishLogin(false);
            return;
        }
        // Sends UserProfileChosen at once, or after the player's choice when the saves conflict.
        accountManager.DiffLocalRemoteData(false);
    }

    private void OnUserProfileChosen()
    {
        if (_loginState != LoginState.LOGGING_IN)
        {
            return;
        }
        userData.SetUserId(userData.GetClientId());
        FinishLogin(SaveToServer());
    }

    /// <summary>
    /// The local save as the server's copy. The sync id catches up with the progress id once the
    /// server has it.
    /// </summary>
    private bool SaveToServer()
    {
        var server = ZHttp.Instance;
        if (server == null || !server.PutUserFile(userData.GetUserId(), userData.ToJson(), userData.versionMap.ToJson()))
        {
            return false;
        }
        userData.AssignSyncID();
        return true;
    }

    /// <summary>
    /// ZUserDataLogic gives changed data a new progress id each second; a progress id the server
    /// has not had yet is sent to it, once.
    /// </summary>
    private void Update()
    {
        if (_loginState == LoginState.LOGIN_SUCCESS && userData.syncId != userData.processId
            && _sentProgressId != userData.processId)
        {
            _sentProgressId = userData.processId;
            SaveToServer();
        }
    }

    /// <summary>
    /// The local save stays the player's data when the server's copy could not be had.
    /// </summary>
    private void FinishLogin(bool success)
    {
        var runtime = Singleton<ZGameRuntime>.Instance;
        _loginState = success ? LoginState.LOGIN_SUCCESS : LoginState.LOGIN_FAILED;
        runtime.isOffline = !success;
        runtime.hasLoggedIn = success;
        var ec = GetEventComp();
        ec.Send(GameEvents.UserDataStableFromServer.Create(success));
        ec.Send(ZGameEventBase<GameEvents.LoginFinished>.Create());
    }
}
