/*
 * Shows one new-feature table entry: Init loads its icon synchronously, sets the localized title
 * and description, and plays a sound. Closing reports the same entry through a NewFeatureShown
 * event before the base close runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainNewFeatureDialog : ZGameDialogBase
{
    public Image iconImage;
    public Text titleLabel;
    public Text descLabel;

    ZTableNewFeature.Entry _entry;

    public void Init(ZTableNewFeature.Entry entry)
    {
        // Kept so OnClose can report which entry was shown.
        _entry = entry;
        iconImage.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.FeatureIcon);
        ZLocalizeLabel.SetText(titleLabel, entry.FeatureTitle);
        ZLocalizeLabel.SetText(descLabel, entry.FeatureDesc);

        GetEventComp().Send(GameEvents.PlaySound.Create("ui_new_feature", 1f));
    }

    public override void OnClose()
    {
        GetEventComp().Send(GameEvents.NewFeatureShown.Create(_entry));

        base.OnClose();
    }
}
