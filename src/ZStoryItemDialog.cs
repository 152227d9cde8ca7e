/*
 * Init looks up the item's row, loads its icon synchronously through the resource manager, sets
 * the localized title, and shows the count after an x, so 3 reads "x3".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the item a story step hands the player.
/// </summary>
public class ZStoryItemDialog : ZGameDialogBase
{
    public Image icon;
    public Text titleLabel;
    public Text countLabel;

    public void Init(int itemId, int count)
    {
        var entry = ZTableManager.Instance.GetItemByID(itemId);
        // A null row returns early, leaving the icon and labels as they were.
        if (entry == null)
        {
            return;
        }
        icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.Icon);
        ZLocalizeLabel.SetText(titleLabel, entry.Title);
        countLabel.text = "x" + count;
    }
}
