/*
 * Plays the chosen sound through ZAudioManager whenever the Button on the same GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/* 
 * Description:		通用的按钮声音播放组件, 给按钮使用
 */
 
public class ZPlaySound : MonoBehaviour 
{
    /// <summary>
    /// Cast to int and used as the audio id.
    /// </summary>
    public ButtonSound type = ButtonSound.Button;

    void Awake() 
    {
        // Needs a Button on this GameObject; without one, button is null and AddListener throws.
        var button = GetComponent<Button>();
        button.onClick.AddListener((() => { PlaySound(); }));
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlaySound() 
    {                          
        Singleton<ZAudioManager>.Instance.PlayAudio((int)type);
    }    
}
