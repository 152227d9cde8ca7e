/*
 * Displays one reward: the icon loaded synchronously from the item's Icon, the count as text, and
 * a localized title when a name label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;



public class ZMainDailyQuestRewardItem : ZComponentBase
{
    public Image imgReward;
    public Text txtNum;
    public Text txtName;

    public void Init(ZTableItem.Entry cfg, int num)
    {
        Sprite sp = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(cfg.Icon);
        imgReward.sprite = sp;

        txtNum.text = num.ToString();
        if (txtName != null)
            ZLocalizeLabel.SetText(txtName, cfg.Title);
    }
}
