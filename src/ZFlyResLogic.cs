using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies a granted item's icon from where it was won to the counter it adds to; the counter plays
/// its add effect and the sender's callback lets it show the new count when the icon lands.
/// </summary>
public class ZFlyResLogic : ZLogicBase
{
    private const float FLY_TIME = 0.5f;

    protected override void registerEvents()
    {
        GetEventComp().Listen<GameEvents.FlyUserResourceAnim>(evt => Fly(evt.itemId, evt.fromPos, evt.count, evt.onFinish, evt.isReverse));
    }

    private void Fly(int itemId, Vector3 fromPos, int count, Action onFinish, bool isReverse)
    {
        var target = FindTarget(itemId);
        Vector3 targetPos = target != null ? target.GetFlyTarget().transform.position : fromPos;
        var icon = new GameObject("fly_" + itemId, typeof(RectTransform)).AddComponent<ZFlyResIcon>();
        icon.transform.SetParent(Singleton<ZUIManager>.Instance.contentTrans, false);
        icon.Init(ZTableManager.Instance.GetItemByID(itemId), count);
        icon.transform.position = isReverse ? targetPos : fromPos;
        icon.transform.DOMove(isReverse ? fromPos : targetPos, FLY_TIME).OnComplete(() =>
        {
            Destroy(icon.gameObject);
            if (target != null && !isReverse)
            {
                target.PlayAddEffect(targetPos);
            }
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }

    /// <summary>
    /// The counter on screen that shows this item's kind.
    /// </summary>
    private static ZUserResourceTarget FindTarget(int itemId)
    {
        var entry = ZTableManager.Instance.GetItemByID(itemId);
        if (entry == null)
        {
            return null;
        }
        Type type;
        switch (entry.GetSubType())
        {
            case ZUserData.ItemType.COIN: type = typeof(ZUserCoinLabel); break;
            case ZUserData.ItemType.GEM: type = typeof(ZUserGemLabel); break;
            case ZUserData.ItemType.ENERGY:
            case ZUserData.ItemType.UNLIMITED_ENERGY: type = typeof(ZUserEnergyComp); break;
            case ZUserData.ItemType.BOOSTER: type = typeof(ZBoosterTarget); break;
            case ZUserData.ItemType.FURNITURE:
            case ZUserData.ItemType.FURNITURE_GROUP: type = typeof(ZFurnitureTarget); break;
            default: return null;
        }
        return UnityEngine.Object.FindObjectOfType(type) as ZUserResourceTarget;
    }
}
