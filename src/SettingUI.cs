/*
 * Drives a slide-out settings panel and its music and sound toggles. Each click tweens the target
 * 300 units along its right axis, alternating between opening and closing. Every second click,
 * starting with the first, plays a full-screen video through CytarenSdk. The toggle icons are set
 * from ZGameSettings one second after Start.
 */
using UnityEngine;
using DG.Tweening;

public class SettingUI : MonoBehaviour {

	ZMainDialog zmain;
	bool isOpen;
	public GameObject target;
	public GameObject[] clickObjArr;
	Tweener curtw;
	bool OpenIntersitial = true;

	void Start ()
	{
		zmain = gameObject.GetComponentInParent<ZMainDialog> (); 
	
  		Invoke("Delay",1f);
		
	}
	void Delay()
	{
		clickObjArr[0].SetActive(!Singleton<ZGameSettings>.Instance.musicEnabled);
		clickObjArr[1].SetActive(!Singleton<ZGameSettings>.Instance.soundEnabled);
	}
	public void OnClickSetting()
	{
		if (OpenIntersitial)
		{
			CytarenSdk.PlayFullVideoTime();
		}
		OpenIntersitial = !OpenIntersitial;
		// A click while a tween is still running only drops the reference and returns, so isOpen
		// stays unchanged and the tween finishes. The video flag has already flipped by this
		// point.
		if(curtw!=null&&curtw.IsPlaying())
		{
			curtw = null;
			return;
		}
		if(!isOpen)
		{
			// A closed panel moves 300 units against its right vector, and an open panel moves 300
			// units back along it.
			curtw = target.transform.DOLocalMove(target.transform.localPosition - target.transform.right * 300, .5f);
		} else 	
		{
			curtw = target.transform.DOLocalMove(target.transform.localPosition + target.transform.right * 300, .5f);
		}
		curtw.PlayForward();
		isOpen = !isOpen;
	}
	public void OnMusic()
	{
		// The icon is set from the value before it is flipped, so after the flip it is shown
		// exactly when music is off. OnSound does the same for sound.
		clickObjArr[0].SetActive(Singleton<ZGameSettings>.Instance.musicEnabled);
		Singleton<ZGameSettings>.Instance.musicEnabled = !Singleton<ZGameSettings>.Instance.musicEnabled;
	}
	public void OnSound()
	{
		clickObjArr[1].SetActive(Singleton<ZGameSettings>.Instance.soundEnabled);
		Singleton<ZGameSettings>.Instance.soundEnabled = !Singleton<ZGameSettings>.Instance.soundEnabled;
	}

}
