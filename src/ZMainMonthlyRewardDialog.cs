/*
 * Shows a monthly reward's icon and, for furniture items, a localized description naming the
 * furniture, its house and its room. Init loads the icon synchronously, then follows the item's
 * TypeParam to the furniture row, its group, the group's room and that room's house. For any other
 * item type the description text is left as it was.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainMonthlyRewardDialog : ZGameDialogBase
{
    public Image imgItem;
    public Text txtDesc;

    public void Init(int itemId, string itemIcon)
    {
        var sprite = ZResourceManager.Instance.CreateSync<Sprite>(itemIcon);
        imgItem.sprite = sprite;
        var tableItem = ZTableManager.Instance.GetItemByID(itemId);
        if (ZUserDataUtils.GetSubType(tableItem) == ZUserData.ItemType.FURNITURE)
        {
            // For furniture items, TypeParam holds the furniture id.
            var tableFurnitureId = Convert.ToInt32(tableItem.TypeParam);
            var tableFurniture = ZTableManager.Instance.GetFurnitureByID(tableFurnitureId);
            var tableFurnitureGroup = ZGameTableTools.FindGroupForFurniture(tableFurnitureId);
            var tableRoom = ZGameTableTools.FindRoomForFurnitureGroup(tableFurnitureGroup.Id);
            var tableHouse = ZGameTableTools.FindHouseForRoom(tableRoom.Id);
            // The translated titles go in as furniture, house, room, and the format text's
            // placeholders follow that order.
            txtDesc.SetText("TID_CODE_MONTHLY_REWARD_FURNITURE_DESC",
                Singleton<ZLocalizationManager>.Instance.Translate(tableFurniture.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(tableHouse.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(tableRoom.Title));

        }
    }
}
