using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level chest once the player's level reaches it: its cards lie face down, one pick is free
/// and gives the picked card's reward, the other cards then show what they held, and gems open
/// those too (or all cards before any pick).
/// </summary>
public class ZMainLevelChestDialog : ZGameDialogBase
{
    public ZChestCardItem[] cards;
    public Text txtGetAllGem;
    public GameObject goGetAll;

    private const int REWARD_COUNT = 3;

    private int _chestId = -1;
    private int _pickedCardIndex = -1;
    private bool _pickedAll;

    // Card index to the chest's reward slot that card holds.
    private Dictionary<int, int> _cardRewards = new Dictionary<int, int>();

    public void Init(int chestId)
    {
        _chestId = chestId;
        ZTableLevelChest.Entry chestCfg = ZTableManager.Instance.GetLevelChestByID(chestId);

        txtGetAllGem.text = chestCfg.GetAllNeedGem.ToString();
        goGetAll.SetActive(true);

        for (int i = 0; i < cards.Length; ++i)
        {
            cards[i].Init(i);
            cards[i].SetNotClaimed();
        }

        var ec = GetEventComp();
        ec.Listen<GameEvents.ChestReardPicked>(evt =>
        {
            OnRewardPicked(evt.rewardIdx, evt.cardIndex);
        });

        ec.Listen<GameEvents.DoPickAll>(evt =>
        {
            OnPickAll(evt.type);
        });
    }

    /// <summary>
    /// The picked card keeps the reward ZChestCardItem drew for it; the other cards take the other
    /// slots in order and show them as missed.
    /// </summary>
    private void OnRewardPicked(int rewardIdx, int cardIndex)
    {
        if (_chestId == -1 || _pickedCardIndex != -1 || _pickedAll)
        {
            return;
        }
        if (cardIndex < 0 || cardIndex >= cards.Length || rewardIdx < 0 || rewardIdx >= REWARD_COUNT)
        {
            return;
        }

        _pickedCardIndex = cardIndex;
        ZTableLevelChest.Entry chestCfg = ZTableManager.Instance.GetLevelChestByID(_chestId);

        _cardRewards.Clear();
        _cardRewards[cardIndex] = rewardIdx;
        int nextReward = 0;
        for (int i = 0; i < cards.Length; ++i)
        {
            if (i == cardIndex)
            {
                continue;
            }
            if (nextReward == rewardIdx)
            {
                ++nextReward;
            }
            if (nextReward >= REWARD_COUNT)
            {
                break;
            }
            _cardRewards[i] = nextReward;
            ++nextReward;
        }

        foreach (var kv in _cardRewards)
        {
            EClaimedState state = kv.Key == cardIndex ? EClaimedState.Claimed : EClaimedState.WaitClaimed;
            cards[kv.Key].SetClaimed(state, GetRewardItem(chestCfg, kv.Value), chestCfg.GetItemNumByIndex(kv.Value));
        }

        Claim(chestCfg, new List<int> { rewardIdx }, "free", 0);
    }

    /// <summary>
    /// Sent once the gems are spent: every card not yet given opens and its reward is claimed.
    /// </summary>
    private void OnPickAll(string openType)
    {
        if (_chestId == -1 || _pickedAll)
        {
            return;
        }
        _pickedAll = true;
        goGetAll.SetActive(false);

        ZTableLevelChest.Entry chestCfg = ZTableManager.Instance.GetLevelChestByID(_chestId);
        if (_pickedCardIndex == -1)
        {
            _cardRewards.Clear();
            for (int i = 0; i < cards.Length && i < REWARD_COUNT; ++i)
            {
                _cardRewards[i] = i;
            }
        }

        List<int> rewardSlots = new List<int>();
        foreach (var kv in _cardRewards)
        {
            if (kv.Key == _pickedCardIndex)
            {
                continue;
            }
            rewardSlots.Add(kv.Value);
            cards[kv.Key].SetClaimed(EClaimedState.OpenClaimed, GetRewardItem(chestCfg, kv.Value), chestCfg.GetItemNumByIndex(kv.Value));
        }

        // Every card is given now; their buttons take no more picks.
        foreach (var card in cards)
        {
            foreach (var button in card.GetComponentsInChildren<Button>())
            {
                button.interactable = false;
            }
        }

        Claim(chestCfg, rewardSlots, openType, chestCfg.GetAllNeedGem);
    }

    /// <summary>
    /// ZChestLogic gives the rewards and moves on to the next chest; a later claim for the same
    /// chest (the cards bought after the free pick) only gives its rewards.
    /// </summary>
    private void Claim(ZTableLevelChest.Entry chestCfg, List<int> rewardSlots, string openType, int gemCost)
    {
        Dictionary<int, int> pickedRewards = new Dictionary<int, int>();
        foreach (int slot in rewardSlots)
        {
            int itemId = chestCfg.GetItemIdByIndex(slot);
            int itemNum = chestCfg.GetItemNumByIndex(slot);
            int oldNum;
            pickedRewards.TryGetValue(itemId, out oldNum);
            pickedRewards[itemId] = oldNum + itemNum;
        }
        if (pickedRewards.Count == 0)
        {
            return;
        }

        var ec = GetEventComp();
        ec.Send(GameEvents.ClaimLevelChest.Create(_chestId, pickedRewards));
        // Each picked item flies in, which ends the pause ZChestLogic put on its label.
        foreach (int itemId in pickedRewards.Keys)
        {
            ec.Send(GameEvents.UserAddItemWithAnim.Create(itemId, 0, "animation", transform.position));
        }
        ec.Send(GameEvents.ZGB_SendChestOpenBi.Create("level", _chestId, openType, gemCost, Singleton<ZGameRuntime>.Instance.userData.GetGems(), pickedRewards));
    }

    private static ZTableItem.Entry GetRewardItem(ZTableLevelChest.Entry chestCfg, int slot)
    {
        return ZTableManager.Instance.GetItemByID(chestCfg.GetItemIdByIndex(slot));
    }

    /// <summary>
    /// The get-all button: ZChestLogic checks and spends the gems and answers with DoPickAll.
    /// </summary>
    public void OnGetAll()
    {
        if (_chestId == -1 || _pickedAll)
        {
            return;
        }
        GetEventComp().Send(GameEvents.PickAllChestByGem.Create(_chestId));
    }
}
