/*
 * Shows one user-data snapshot (level, gems, coins, newest house and room titles, beauty value) in
 * either the local panel or the server panel, and reports the player's choice back to the caller.
 * Init must run before either button is pressed. It picks the panel, stores the callbacks and
 * fills only the chosen set of texts. OnConfirm hands the remembered local/server flag to the
 * confirm callback, and OnCancel calls the cancel callback. Both then close the dialog.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ZMainDataConfirmDialog : ZGameDialogBase
{
    public Text txtLevelLocal;
    public Text txtGemLocal;
    public Text txtCoinLocal;
    public Text txtHouseLocal;
    public Text txtRoomLocal;
    public Text txtBeautyLocal;

    public Text txtLevelServer;
    public Text txtGemServer;
    public Text txtCoinServer;
    public Text txtHouseServer;
    public Text txtRoomServer;
    public Text txtBeautyServer;

    public Text txtContent;

    public GameObject goLocal;
    public GameObject goSvr;

    /// <summary>
    /// Remembers which panel Init showed, so OnConfirm can tell the caller whether the local or the
    /// server data was accepted.
    /// </summary>
    private bool _isLocal = false;

    public Action<bool> confirmHdl;
    public Action cancelHdl;

    public void Init(ZUserData data, bool isLocal, Action<bool> confirmCallback = null, Action cancelCallback = null)
    {
        _isLocal = isLocal;

        // Exactly one of the two panels is active, so only the texts of that side need filling.
        goLocal.SetActive(isLocal);
        goSvr.SetActive(!isLocal);

        this.confirmHdl = confirmCallback;
        this.cancelHdl = cancelCallback;

        if (isLocal)
        {
            txtLevelLocal.text = data.GetLevel().ToString();
            txtGemLocal.text = data.GetGems().ToString();
            txtCoinLocal.text = data.GetCoins().ToString();
            ZLocalizeLabel.SetText(txtHouseLocal, data.ownedHouses.newestHouse.entry.Title);
            ZLocalizeLabel.SetText(txtRoomLocal, data.ownedHouses.newestRoom.entry.Title);
            txtBeautyLocal.text = data.ownedHouses.beautyValue.ToString();
        }
        else
        {
            txtLevelServer.text = data.GetLevel().ToString();
            txtGemServer.text = data.GetGems().ToString();
            txtCoinServer.text = data.GetCoins().ToString();
            // On the server side, a missing house collection or a missing newest house leaves the
            // title empty instead of reading its entry.
            if(data.ownedHouses != null && data.ownedHouses.newestHouse != null)
                ZLocalizeLabel.SetText(txtHouseServer, data.ownedHouses.newestHouse.entry.Title);
            else
                ZLocalizeLabel.SetText(txtHouseServer, string.Empty);

            if (data.ownedHouses != null && data.ownedHouses.newestRoom != null)
                ZLocalizeLabel.SetText(txtRoomServer, data.ownedHouses.newestRoom.entry.Title);
            else
                ZLocalizeLabel.SetText(txtRoomServer, string.Empty);

            txtBeautyServer.text = data.ownedHouses.beautyValue.ToString();
        }
    }

    public void OnConfirm()
    {
        // Both callbacks are optional. The dialog closes after the callback runs, and it closes
        // even when no callback was given.
        if (confirmHdl != null)
            confirmHdl(_isLocal);

        OnClose();
    }

    public void OnCancel()
    {
        if(cancelHdl != null)
            cancelHdl();
        
        OnClose();
    }
}
