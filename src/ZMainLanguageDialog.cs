/*
 * Lets the player pick an interface language from a set of buttons, where each button's name,
 * upper-cased, is the language code it stands for. Awake wires every button to OnLanguage and
 * flags each unsupported and currently chosen language through child objects. OnLanguage works out
 * which button was clicked, saves the new code in the game settings, shows a tip and closes the
 * dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ZMainLanguageDialog : ZGameDialogBase
{
    public UnityEngine.UI.Button[] languageButtons;

    private void Awake()
    {
        for (int i = 0; i < languageButtons.Length; ++i)
        {
            languageButtons[i].onClick.AddListener(OnLanguage);
            // Upper-casing lets a button named "en" match a stored code "EN".
            var lang = languageButtons[i].name.ToUpper();
            // 如果不在支持列表里, 显示敬请期待
            languageButtons[i].transform.Find("not_open").gameObject.SetActive(
                !ZLocalizationManager.Instance.IsLanguageSupported(lang));

            languageButtons[i].transform.Find("chose").gameObject.SetActive(ZGameSettings.Instance.currentLanguage == lang);
        }
    }

    public void OnLanguage()
    {
        // All buttons share one listener, so the clicked button has to be read from the event
        // system's current selection.
        var go = EventSystem.current.currentSelectedGameObject;
        if (go == null) return;
        var lang = go.name.ToUpper();
        // Picking the language already in use does nothing, not even closing the dialog.
        if (ZGameSettings.Instance.currentLanguage == lang) return;
        // show tips
        if (!ZLocalizationManager.Instance.IsLanguageSupported(lang))
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_CODE_LANGUAGE_COMING")));
            return;
        }
        ZGameSettings.Instance.currentLanguage = lang;
        go.transform.Find("chose").gameObject.SetActive(true);
        var s = ZLocalizationManager.Instance.Translate("TID_UI_CHANGE_LANGUAGE_SUCCEED");
        GetEventComp().Send(GameEvents.PromptShowTip.Create(s));
        ZUIManager.Instance.PopDialog(this);
    }
}
