
/// <summary>
/// Shows or hides the reconnecting wait dialog, remembering the shown state so that repeated
/// identical requests do nothing.
/// </summary>
internal class GameHandler : INetworkStateHandler
{
	private bool watingDisplay;

	private void ShowWaiting(bool value)
	{
		if (watingDisplay == value) return;
		watingDisplay = value;
		if (watingDisplay)
		{
			ZMainWaitingDialog.ShowWaiting("TID_CODE_SELF_RECONNECTINT");
		}
		else
		{
			ZMainWaitingDialog.HideWaiting();
		}
	}
}
