/*
 * Bridges game events and BillingService for in-app purchases. IAP_Init builds the product list
 * from the store table and initialises billing. IAP_BuyProduct checks the network and the table
 * entry, shows a waiting dialog, ensures a login token and then starts the purchase. Each
 * verification outcome reaches FinishPurchase, which hides the waiting dialog and shows a failure
 * dialog when needed. A verified success is recorded and must pass UserAcceptIAP before the
 * verifier callback gets true and IAP_PurchaseSuccessFinal is sent.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZRuntime = Singleton<ZGameRuntime>;

public class ZPurchaseLogic : ZLogicBase
{
    protected override void registerEvents()
    {
        var eventComp = GetEventComp();
        eventComp.Listen<GameEvents.IAP_InitSuccess>(evt => { this.OnIAPInitDone(); });
        eventComp.Listen<GameEvents.IAP_PurchaseVerified>(evt => {
            this.OnPurchaseSuccess(evt.productId, evt.tranId, evt.onExecuted);
        });
        eventComp.Listen<GameEvents.IAP_PurchaseVerifyFail>(evt =>
        {
            this.OnPurchaseFailed(evt.productId, evt.transactionId, evt.error);
        });
        eventComp.Listen<GameEvents.IAP_PurchaseVerifyPending>(evt =>
        {
            this.OnPurchasePending(evt.productId, evt.transactionId, evt.error);
        });


        eventComp.Listen<GameEvents.IAP_BuyProduct>(evt => { BuyProduct(evt.id, evt.slot); });
        // The uid from the event becomes the billing user id.
        eventComp.Listen<GameEvents.IAP_Init>(evt => { InitIAP(evt.uid); });

        eventComp.Listen<GameEvents.IAP_SetUserId>(evt =>
        {
        });
    }

    private void InitIAP(string userId)
    {
        Debug.LogFormat("IAP >> InitIAP: {0}", userId);

        var productIds = new List<string>();
        // Adds one platform identifier per store table row, in table order.
        foreach (var entry in ZTableManager.Instance.GetIapStore().entries)
        {
            productIds.Add(entry.GetPlatformIdentifier());
        }
        BillingService.Init(userId, productIds);
    }

    private void BuyProduct(int id, string slot)
    {
        Debug.LogFormat("IAP >> BuyProduct: {0}", id);

        var eventComp = GetEventComp();
        // Returns before the waiting dialog is shown, so there is nothing to hide on this path.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            eventComp.Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_NETWORK_ERROR")));
            eventComp.Send(GameEvents.DebugSetValue.Create("iap failed", "network"));
            return;
        }

        var entry = ZTableManager.Instance.GetIapStoreByID(id);
        // An unknown id only sets a debug value; no dialog is shown to the user.
        if (entry == null)
        {
            eventComp.Send(GameEvents.DebugSetValue.Create("iap failed", "entry not found"));
            return;
        }
        Debug.LogFormat("IAP >> start buy product: {0} -> {1}", id, entry.GetPlatformIdentifier());

        // Hidden again by FinishPurchase, which every verification outcome and the no-token path
        // call.
        ZMainWaitingDialog.ShowWaiting(null);
        
        eventComp.Send(GameEvents.LoginEnsureToken.Create(succ =>
        {
            if (succ)
            {
                // The gem count is taken at purchase time and cast to int. The payout gets old
                // plus GemNum, then old; for example, with 120 gems and GemNum 500 it receives 620
                // and 120.
                var oldGemNum = (int) Singleton<ZGameRuntime>.Instance.userData.GetGems();
                var payoutData = new ZIAPGamePayout(string.Empty, "gem", string.Empty, 0, slot, oldGemNum + entry.GemNum,
                    oldGemNum);
                BillingService.Purchase(entry.GetPlatformIdentifier(), payoutData);
            }
            else
            {
                // A token failure goes through the same path as a verification failure, with an
                // empty transaction id and the error "no token".
                OnPurchaseFailed(entry.GetPlatformIdentifier(), string.Empty, "no token");
                
            }
        }));
    }

    private void OnIAPInitDone()
    {
        Debug.Log("IAP >> OnIAPInitDone");
    }

    private void OnPurchaseSuccess(string productId, string tranId, Action<bool> callback)
    {
        Debug.LogFormat("IAP >> OnPurchaseSuccess, prodId: {0}, tranId: {1}", productId, tranId);

        // The waiting dialog is hidden before the id lookup; success shows no dialog of its own.
        FinishPurchase(true, productId);

        int id = ZTableManager.Instance.GetIapStore().GetIapIdByIdentifier(productId);
        // An id of 0 is treated as no match: the callback gets false and nothing is recorded.
        if (id == 0)
        {
            callback(false);
            return;
        }


        // The purchase is recorded before the acceptance round-trip, not after it.
        ZShopShowItems.AddPurchase(id);
        {
            GetEventComp().Send(GameEvents.UserAcceptIAP.Create(id, tranId, isOk =>
            {
                // Only when the purchase is accepted does the callback get true and the final
                // success event get sent.
                if (isOk)
                {
                    callback(true);
                    Debug.LogFormat("IAP >> GameEvents.IAP_PurchaseSuccessFinal, id: {0}", id);
                    GetEventComp().Send(GameEvents.IAP_PurchaseSuccessFinal.Create(id));
                }
            }));
        }
    }

    /// <summary>
    /// Failure and pending show the same dialog; pending differs only by the "pending:" prefix in
    /// the debug value.
    /// </summary>
    private void OnPurchaseFailed(string productId, string transactionId, string error)
    {
        GetEventComp().Send(GameEvents.DebugSetValue.Create("iap failed", error));
        FinishPurchase(false, productId);
    }
    
    private void OnPurchasePending(string productId, string transactionId, string error)
    {
        GetEventComp().Send(GameEvents.DebugSetValue.Create("iap failed", "pending:" + error));
        FinishPurchase(false, productId);
    }

    /// <summary>
    /// Hides the waiting dialog and shows the same failure dialog that FinishPurchase shows when a
    /// purchase fails.
    /// </summary>
    private void PromptInitFail(string productId)
    {
        Debug.LogFormat("IAP >> PromptInitFail: prodId: {0}", productId);

        ZMainWaitingDialog.HideWaiting();
        
        var dialog = ZCommonMessageDialog.Show();
        ZLocalizeLabel.SetText(dialog.titleLabel, "TID_UI_PURCHASE_FAILED");
        ZLocalizeLabel.SetText(dialog.messageLabel, "TID_CODE_PURCHASE_FAILED_DESC");
        ZLocalizeLabel.SetText(dialog.buttonOneLabel, "TID_UI_CONFIRM");
    }

    /// <summary>
    /// On success it only hides the waiting dialog; on failure it also opens a message dialog with
    /// localized title, text and confirm button.
    /// </summary>
    private void FinishPurchase(bool success, string productId)
    {
        Debug.LogFormat("IAP >> FinishPurchase: {0}, prodId: {1}", success, productId);

        ZMainWaitingDialog.HideWaiting();
        if (!success)
        {
            var dialog = ZCommonMessageDialog.Show();
            ZLocalizeLabel.SetText(dialog.titleLabel, "TID_UI_PURCHASE_FAILED");
            ZLocalizeLabel.SetText(dialog.messageLabel, "TID_CODE_PURCHASE_FAILED_DESC");
            ZLocalizeLabel.SetText(dialog.buttonOneLabel, "TID_UI_CONFIRM");
        }
    }
}
