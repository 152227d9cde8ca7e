/// <summary>
/// Logs the player in, answers the login queries and tells the game when the user data is stable.
/// Without a server the game goes on offline with its local save.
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

    public LoginState loginState
    {
        get { return _loginState; }
    }

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.StartLogin>(evt => StartLogin());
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
        FinishLogin(false);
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
