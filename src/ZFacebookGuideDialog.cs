/*
 * Dialog that shows the Facebook gem reward from config entry 0. On Go it sends a manual
 * social-login event tagged as coming from the guide, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZFacebookGuideDialog : ZGameDialogBase
{
    public Text txtFbCoinReward;

    private void Start()
    {
        txtFbCoinReward.text = ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward.ToString();
    }

    public void OnGo()
    {
        GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.guide));
        OnClose();
    }
}
