/*
 * Keeps active only the child whose name matches the current language and deactivates the others.
 * Start subscribes to ZLocalizationManager's language-change event and applies a language at once.
 * It takes that language from the saved setting while the manager is not yet initialized, since
 * CurrentLang would still hold its default.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

public class ZLocalizationImageRoot : ZComponentBase
{
    void Start()
    {
        var lzManager = ZLocalizationManager.Instance;
        lzManager.LanguangeChangeEvent += this.OnLanguageChange;

        if (ZLocalizationManager.IsInited)
        {
            this.OnLanguageChange(ZLocalizationManager.Instance.CurrentLang);
        }
        else
        {
            this.OnLanguageChange(ZGameSettings.GetSavedLanguage());
        }
    }

    void OnDestroy()
    {
        if (ZLocalizationManager.Instance != null)
        {
            var lzManager = ZLocalizationManager.Instance;
            lzManager.LanguangeChangeEvent -= this.OnLanguageChange;
        }
    }

    private void OnLanguageChange(string lang)
    {
        Transform root = this.transform;

        GameObject matchObj = null;
        //先找到对应语言的根节点
        for (int i = 0; i < root.childCount; i++)
        {
            var childTrans = root.GetChild(i);
            GameObject child = childTrans.gameObject;
            string name = child.name;
            string upperName = name.ToUpper();
            // Only the child name is upper-cased, so lang must already be in capitals; "CH"
            // matches children named "ch_logo" or "CH". The first matching child in order wins.
            if (!upperName.StartsWith(lang))
            {
                continue;
            }
            //特殊处理一下中文
            if (lang == "CH" && upperName.StartsWith("CHS"))
            {
                continue;
            }
            matchObj = child;
            break;
        }
        // With no match, every child keeps its current active state.
        if (!matchObj)
        {
            return;
        }

        for (int i = 0; i < root.childCount; i++)
        {
            var childTrans = root.GetChild(i);
            GameObject child = childTrans.gameObject;
            child.SetActive(child == matchObj);
        }
    }
}
