/*
 * A level-chest reward card shows a face-down side until it is claimed, then flips to show the
 * reward icon, count and localized name. Init stores the card's index and resets it to NotClaimed.
 * OnClaimClicked asks the chest logic for a reward index, resolves the item and count from the
 * tables, reveals them through SetClaimed and then broadcasts the pick. SetClaimed picks the
 * animation from the new state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ZChestCardItem : ZComponentBase
{
    public GameObject goNotClaimed;
    public GameObject goClaimed;
    public GameObject goChosen;
    public GameObject goMask;
    public Image imgReward;
    public Text txtRewardNum;
    public Text txtRewardName;
    
    /// <summary>
    /// Set by Init and sent with the pick event so listeners know which card was clicked.
    /// </summary>
    int _cardIndex;
    EClaimedState _claimedState;

    /// <summary>
    /// Must run before any click, since OnClaimClicked only proceeds from the NotClaimed state set
    /// here.
    /// </summary>
    public void Init(int cardIndex)
    {
        _cardIndex = cardIndex;
        _claimedState = EClaimedState.NotClaimed;
    }

    public void SetNotClaimed()
    {
        goNotClaimed.SetActive(true);
        goClaimed.SetActive(false);
    }

    public void SetClaimed(EClaimedState state, ZTableItem.Entry itemCfg, int rewardNum)
    {
        // Reward visuals are loaded only when the previous state was not WaitClaimed; e.g.
        // WaitClaimed followed by OpenClaimed keeps the icon and texts set by the first call.
        bool flag = true;
        if (_claimedState == EClaimedState.WaitClaimed)
        {
            flag = false;
        }
        _claimedState = state;
        switch (_claimedState)
        {
            case EClaimedState.NotClaimed:
                {
                    GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest_card"));
                    PlayAnimation("UI_chest_click", () =>
                    {
                        
                    });
                }
                break;
            case EClaimedState.OpenClaimed:
                {
                    GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest_card"));
                    PlayAnimation("UI_chest_noclick_change", () =>
                    {
                        
                    });
                    // OpenClaimed is stored as Claimed, so later clicks return early.
                    _claimedState = EClaimedState.Claimed;
                }
                break;
            case EClaimedState.WaitClaimed:
                {
                    PlayAnimation("UI_chest_noclick", () =>
                    {
                        
                    });
                }
                break;
        }

        // Runs for every state, including Claimed, which matches no case above and so plays no
        // animation or sound.
        goNotClaimed.SetActive(false);
        goClaimed.SetActive(true);
        if (flag)
        {
            Sprite sprite = ZResourceManager.Instance.CreateSync<Sprite>(itemCfg.Icon);
            imgReward.sprite = sprite;
            txtRewardNum.text = rewardNum.ToString();
            ZLocalizeLabel.SetText(txtRewardName, itemCfg.Title);
        }
    }

    public void OnClaimClicked()
    {
        // Clicks go on only while the card is NotClaimed.
        if (_claimedState != EClaimedState.NotClaimed)
            return;

        // 获取章节宝箱id
        ZChestLogic chestLogic = ZGameRuntime.Instance.GetLogic<ZChestLogic>();
        int chestId = chestLogic.CurrentLevelChestId;
        // The returned index selects from both the item id list and the count list below.
        int selectIndex = chestLogic.PickOneRewardFromChest(chestId);
        ZTableLevelChest.Entry levelChestCfg = ZTableManager.Instance.GetLevelChestByID(chestId);
        int itemId = levelChestCfg.GetItemIdByIndex(selectIndex);
        int itemNum = levelChestCfg.GetItemNumByIndex(selectIndex);

        ZTableItem.Entry itemCfg = ZTableManager.Instance.GetItemByID(itemId);
        SetClaimed(EClaimedState.Claimed, itemCfg, itemNum);

        ZGameEventComponent evtCmp = GetEventComp();
        // Sent after SetClaimed, so this card's state is already Claimed.
        evtCmp.Send(GameEvents.ChestReardPicked.Create(selectIndex, _cardIndex));
    }
}
