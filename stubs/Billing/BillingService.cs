// Stand-in for the app store's billing service (the in-app purchase SDK the game reaches from
// ZPurchaseLogic). It is compiled into the game, whose purchase events it answers. No store is
// reached and no one pays: Init answers IAP_InitSuccess, and a purchase answers
// IAP_PurchaseVerifyFail ("unpaid"). Only a test's own call to VerifyNextPurchase makes the next
// purchase verified, answered with IAP_PurchaseVerified as the store does for a paid purchase.
using System.Collections.Generic;
using UnityEngine;

public static class BillingService
{
    private static bool _verifyNext;
    private static int _transactionCount;

    /// <summary>The products the game asked to buy, in order.</summary>
    public static readonly List<string> purchases = new List<string>();

    /// <summary>For a test's own use: the next purchase is paid and verified.</summary>
    public static void VerifyNextPurchase()
    {
        _verifyNext = true;
    }

    public static void Init(string userId, IEnumerable<string> productIds)
    {
        Debug.LogFormat("Billing: init for user {0}", userId);
        Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.IAP_InitSuccess>.Create());
    }

    public static void Purchase(string productId, ZIAPGamePayout payout)
    {
        purchases.Add(productId);
        string transactionId = "billing-" + (++_transactionCount);
        var events = Singleton<ZEventManager>.Instance;
        if (!_verifyNext)
        {
            Debug.LogFormat("Billing: {0} not paid", productId);
            events.Send(GameEvents.IAP_PurchaseVerifyFail.Create(transactionId, productId, "unpaid"));
            return;
        }
        _verifyNext = false;
        Debug.LogFormat("Billing: {0} paid and verified ({1})", productId, transactionId);
        events.Send(GameEvents.IAP_PurchaseVerified.Create(productId, transactionId, isExecuted => { }));
    }
}
