/*
 * Pause menu for a match-3 level with music and sound toggles, a home button and close actions.
 * Toggle buttons update their on/off icons and write the setting. Listeners added in Start keep
 * the icons in sync with MusicEnabled and SoundEnabled events. Home swaps this dialog for the
 * end-game confirmation.
 */
using UnityEngine;

public class ZM3GameSettingsDialog : ZGameDialogBase
{
	public GameObject setting;

	public GameObject musicOn;

	public GameObject musicOff;

	public GameObject soundOn;

	public GameObject soundOff;

	public GameObject home;

	private TaldaVel.ZEraseRuntimeData _runtime;

	private void Start()
	{
		ZGameEventComponent eventComp = GetEventComp();
		eventComp.Listen<ZSettingEvents.MusicEnabled>(delegate(ZSettingEvents.MusicEnabled evt)
		{
			musicOff.SetActive(!evt.enabled);
			musicOn.SetActive(evt.enabled);
		});
		eventComp.Listen<ZSettingEvents.SoundEnabled>(delegate(ZSettingEvents.SoundEnabled evt)
		{
			soundOff.SetActive(!evt.enabled);
			soundOn.SetActive(evt.enabled);
		});
	}

	/// <summary>
	/// Must be called before OnHome, which passes this runtime to the confirmation dialog.
	/// </summary>
	public void Init(TaldaVel.ZEraseRuntimeData runtime)
	{
		_runtime = runtime;
	}

	public void OnSetting()
	{
		OnClose();
	}

	public void OnHome()
	{
		// The confirmation is pushed only after this dialog has popped, so the two menus are never
		// open together.
		Singleton<ZUIManager>.Instance.PopDialog(this, delegate
		{
			ZM3EndGameDialog zM3EndGameDialog = Singleton<ZUIManager>.Instance.PushDialog("Game_End_Confirm_Dialog") as ZM3EndGameDialog;
			zM3EndGameDialog.Init(_runtime);
		});
	}

	public void OnMusicON()
	{
		musicOn.SetActive(true);
		musicOff.SetActive(false);
		// The icons are switched directly, then the setting is written.
		Singleton<ZGameSettings>.Instance.musicEnabled = true;
	}

	public void OnMusicOff()
	{
		musicOn.SetActive(false);
		musicOff.SetActive(true);
		Singleton<ZGameSettings>.Instance.musicEnabled = false;
	}

	public void OnSoundOn()
	{
		soundOn.SetActive(true);
		soundOff.SetActive(false);
		Singleton<ZGameSettings>.Instance.soundEnabled = true;
	}

	public void OnSoundOff()
	{
		soundOn.SetActive(false);
		soundOff.SetActive(true);
		Singleton<ZGameSettings>.Instance.soundEnabled = false;
	}

	public void OnBg()
	{
		OnClose();
	}
}
