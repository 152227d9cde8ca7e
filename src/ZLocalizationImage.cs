/*
 * Loads a language-specific sprite into the Image on the same object by inserting the lower-cased
 * language code as a folder before the file name of orgImagePath. The image is reloaded in Awake,
 * on SetImagePath and on each language-change event from ZLocalizationManager. The handler is
 * removed again on destroy.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

[RequireComponent(typeof(Image))]
public class ZLocalizationImage : ZComponentBase
{
    public string orgImagePath;

    void Awake()
    {
        var lzManager = ZLocalizationManager.Instance;
        lzManager.LanguangeChangeEvent += this.OnLanguageChange;
        // A component added through SetPath runs Awake inside AddComponent, before any path is
        // assigned, so this first load uses whatever orgImagePath holds at that moment.
        this.OnLanguageChange(ZLocalizationManager.Instance.CurrentLang);
    }

    public void SetImagePath(string imagePath)
    {
        this.orgImagePath = imagePath;
        this.OnLanguageChange(ZLocalizationManager.Instance.CurrentLang);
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
        string filename = Path.GetFileName(orgImagePath);
        string directoryName = Path.GetDirectoryName(orgImagePath);
        // Example: file name "start" and lang "EN" produce the directory followed by "/en/start".
        string newImagePath = directoryName + "/" + lang.ToLower() + "/" + filename;

        GameUtils.SetResourceByPath(this.gameObject.GetComponent<Image>(), newImagePath, true);
    }

    private static ZLocalizationImage GetOrCreate(Component comp, string text)
    {
        var localImage = comp.GetComponent<ZLocalizationImage>();
        if (localImage == null)
        {
            localImage = comp.gameObject.AddComponent<ZLocalizationImage>();
        }
        localImage.SetImagePath(text);
        return localImage;
    }

    public static ZLocalizationImage SetPath(Component comp, string path)
    {
        var localImage = ZLocalizationImage.GetOrCreate(comp, path);
        localImage.SetImagePath(path);
        return localImage;
    }
}
