/*
 * Shows the Facebook login gem reward. On close it marks the account as bound and sends an
 * animated add-gem event with source "fb_login".
 */
using UnityEngine;
using UnityEngine.UI;

public class ZFacebookRewardDialog : ZGameDialogBase
{
    public Text rewardLabel;
    public GameObject flyOrigin;
    long coinCount;
    bool _closed;

    public void OnOK()
    {
        OnClose();
    }

    public override void OnClose()
    {
        // The flag makes the grant run once even if OnClose is reached again, for example from
        // OnOK and then another close path.
        if (_closed)
            return;
        _closed = true;

        base.OnClose();
        Singleton<ZGameRuntime>.Instance.userData.HasBoundFb = true;
        var eventComp = GetEventComp();
        eventComp.Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.GEM, ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward, "fb_login"));
    }

    private void Start()
    {
        // coinCount only feeds the label; the grant in OnClose rereads the config.
        coinCount = ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward;
        _closed = false;
        rewardLabel.text = GameUtils.ToLocalizedString(coinCount, "F0");
    }
}
