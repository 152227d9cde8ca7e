/*
 * Sets the icon sprite from an item entry and the "x" count label on a flying resource icon. Each
 * part is skipped when its field is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZFlyResIcon : ZComponentBase
{
    public Image icon;
    public Text countLabel;
    public float moveDelay = 0.5f;

    public void Init(ZTableItem.Entry entry, int count)
    {
        if (icon != null && entry != null)
        {
            icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.Icon);
        }

        if (countLabel != null)
        {
            // The count shows only above one; for example, 3 gives "x3", while 1 hides the label.
            if(count > 1)
            {
                countLabel.gameObject.SetActive(true);
                countLabel.text = "x" + GameUtils.ToLocalizedString(count, "F0");
            }
            else
            {
                countLabel.gameObject.SetActive(false);
            }

        }
    }
}
