/// <summary>
/// Shown after a level is lost: the level's goals and pre-game boosters again, to retry it at
/// once or go home.
/// </summary>
public class ZM3GameRestartDialog : ZM3StartBaseDialog
{
	// Set by the first of Play and OnClose, so the lost level is left only once.
	private bool _leaving;

	public void Play()
	{
		if (_leaving)
		{
			return;
		}
		_leaving = true;
		string[] usedBoosters = GetUsedBoosters();
		// The lost level is left first; the retry then starts from home, where it stays if the
		// energy is short.
		Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
		Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.GameToHome>.Create());
		Singleton<ZEventManager>.Instance.Send(GameEvents.ErasePlayLevel.Create(_levelId, _eraseMapDatas, usedBoosters));
	}

	public override void OnClose()
	{
		if (_leaving)
		{
			return;
		}
		_leaving = true;
		Singleton<ZUIManager>.Instance.PopDialog(this, delegate
		{
			Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
			Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.GameToHome>.Create());
		});
	}
}
