/*
 * Lets the player choose between local and server copies of user data when both exist. Init fills
 * two columns with level, gems, coins, newest house and room titles and beauty value; each choice
 * opens a confirm dialog for that copy, and the confirm callback passes the decision to the
 * account manager and closes this dialog. Init must run before either choice, since both use the
 * stored copies.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZMainDataChangeDialog : ZGameDialogBase
{
    public Text txtLevelLocal;
    public Text txtGemLocal;
    public Text txtCoinLocal;
    public Text txtHouseLocal;
    public Text txtRoomLocal;
    public Text txtBeautyLocal;

    public Text txtLevelSvr;
    public Text txtGemSvr;
    public Text txtCoinSvr;
    public Text txtHouseSvr;
    public Text txtRoomSvr;
    public Text txtBeautySvr;

    private ZUserData _localData;
    private ZUserData _serverData;

    public void Init(ZUserData localData, ZUserData serverData)
    {
        _localData = localData;
        _serverData = serverData;

        txtLevelLocal.text = localData.GetLevel().ToString();
        txtGemLocal.text = localData.GetGems().ToString();
        txtCoinLocal.text = localData.GetCoins().ToString();
        // Both copies need ownedHouses with a newest house and room entry, as their titles are
        // read directly.
        ZLocalizeLabel.SetText(txtHouseLocal, localData.ownedHouses.newestHouse.entry.Title);
        ZLocalizeLabel.SetText(txtRoomLocal, localData.ownedHouses.newestRoom.entry.Title);
        txtBeautyLocal.text = localData.ownedHouses.beautyValue.ToString();

        txtLevelSvr.text = serverData.GetLevel().ToString();
        txtGemSvr.text = serverData.GetGems().ToString();
        txtCoinSvr.text = serverData.GetCoins().ToString();
        ZLocalizeLabel.SetText(txtHouseSvr, serverData.ownedHouses.newestHouse.entry.Title);
        ZLocalizeLabel.SetText(txtRoomSvr, serverData.ownedHouses.newestRoom.entry.Title);
        txtBeautySvr.text = serverData.ownedHouses.beautyValue.ToString();
    }

    public void OnChooseServer()
    {
        var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Confirm_Dialog") as ZMainDataConfirmDialog;
        // False marks the server copy; OnConfirmCallback maps this flag to UseServer.
        dlg.Init(_serverData, false, OnConfirmCallback);
        ZLocalizeLabel.SetText(dlg.txtContent, "TID_CODE_DATE_CHOOSE");
    }

    public void OnChooseLocal()
    {
        var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Confirm_Dialog") as ZMainDataConfirmDialog;
        // True marks the local copy, which OnConfirmCallback maps to UseLocal.
        dlg.Init(_localData, true, OnConfirmCallback);
        ZLocalizeLabel.SetText(dlg.txtContent, "TID_CODE_DATE_CHOOSE");
    }

    private void OnConfirmCallback(bool isLocal)
    {
        if (isLocal) //local
        {
            Singleton<ZAccountManager>.Instance.ProcessUserChoice(ZUserVersionMap.RecordMergeResult.UseLocal);
        }
        else //server
        {
            Singleton<ZAccountManager>.Instance.ProcessUserChoice(ZUserVersionMap.RecordMergeResult.UseServer);
        }

        // Closes after handing over the choice, whichever side was picked.
        OnClose();
    }
}
