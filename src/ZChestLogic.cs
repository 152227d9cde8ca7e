/*
 * Tracks which level chest the player is working toward and handles its gem purchase, opening and
 * reward rolls. The current chest id is cached locally and mirrored in the runtime user data, and
 * RefreshCurrentLevelChest resyncs the two before most reads. Event listeners drive the flow: a
 * level change refreshes the id, a gem "pick all" request charges gems and then broadcasts
 * DoPickAll, and a claim grants the picked rewards and advances the chain to the configured next
 * chest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZChestLogic : ZLogicBase
{
    /// <summary>
    /// -1 means no chest is active yet, for example before the unlock level is reached.
    /// </summary>
    int _currentLevelChestId = -1;

	public int CurrentLevelChestId
    {
        get
        {
            RefreshCurrentLevelChest();
            return _currentLevelChestId;
        }
    }

	// Use this for initialization
	void Start () {
        RefreshCurrentLevelChest();
	}

    protected override void registerEvents()
    {
        ZGameEventComponent ec = GetEventComp();
        // A level-up may cross the unlock threshold, so the chest chain can start here.
        ec.Listen<UserDataProps.Level>((evt) =>
        { 
            RefreshCurrentLevelChest();
        });

        ec.Listen<GameEvents.PickAllChestByGem>((evt) =>
        {
            ZTableLevelChest.Entry chestConfig = ZTableManager.Instance.GetLevelChestByID(evt.chestId);
            // Charges the chest's full gem price; DoPickAll is sent only when the deduction
            // succeeds, otherwise nothing happens.
            ec.Send(
                GameEvents.UserCheckAndCostItem.Create(
                    ZUserData.ItemType.GEM,
                    chestConfig.GetAllNeedGem,
                    (bool succcess) =>
                    {
                        if (!succcess)
                        {
                            return;
                        }
                        ec.Send(GameEvents.DoPickAll.Create("gem"));
                    },"level_chest")
                );
        });

        ec.Listen<GameEvents.ClaimLevelChest>((evt) =>
        {
            OpenCurrentLevelChest(evt.chestId, evt.pickedRewards);
        });
    }

    public bool IsLevelChestUnlocked()
    {
        int playerLevel = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
        ZTableGameConfig.Entry gameCfg = Singleton<ZGameRuntime>.Instance.GameConfig;
        return playerLevel >= gameCfg.LevelChestUnlockLv;
    }

    /// <summary>
    /// Saved id -1 with the feature unlocked means the chain has never started, so it begins at
    /// chest 1 and the change is persisted and announced.
    /// </summary>
    public void RefreshCurrentLevelChest(){
        _currentLevelChestId = Singleton<ZGameRuntime>.Instance.userData.currentLevelChestId;
        if(_currentLevelChestId == -1 && IsLevelChestUnlocked())
        {
            _currentLevelChestId = 1;
            Singleton<ZGameRuntime>.Instance.userData.currentLevelChestId = 1;
            Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
        }
	}

    public ZTableLevelChest.Entry TryToGetLevelChest(int id)
    {
        var entry =  ZTableManager.Instance.GetLevelChestByID(id);
        return entry;
    }

    /// <summary>
    /// Reads the cached id without refreshing. Returns -1 when there is no chest or the player
    /// already meets its level, -2 when the chest has no config, and otherwise the level still
    /// required.
    /// </summary>
    public int LevelToOpenCurrentLevelChest()
    {
        if(_currentLevelChestId == -1)
        {
            return -1;
        }

        ZTableLevelChest.Entry chestCfg = TryToGetLevelChest(_currentLevelChestId);

        if(chestCfg == null)
        {
            return -2;
        }

        if(Singleton<ZGameRuntime>.Instance.userData.GetLevel() >= chestCfg.NeedLevel)
        {
            return -1;
        }

        return chestCfg.NeedLevel;
    }

    void OpenCurrentLevelChest(int openedChestId, Dictionary<int, int> pickedRewards)
    {
        RefreshCurrentLevelChest();
        if(_currentLevelChestId == -1)
        {
            return;
        }
        
        // Opening any other chest still grants its rewards below but leaves the chain where it is.
        if(openedChestId == _currentLevelChestId)
        {
            //只有开的是当前的箱子，才需要更新
            ZTableLevelChest.Entry chestCfg = TryToGetLevelChest(_currentLevelChestId);
            if (chestCfg == null)
            {
                return;
            }

            _currentLevelChestId = chestCfg.NextChestId;
            Singleton<ZGameRuntime>.Instance.userData.currentLevelChestId = _currentLevelChestId;
        }

        foreach (KeyValuePair<int,int> kv in pickedRewards)
        {
            Debug.LogWarning("Do picked here, item " + kv.Key + ", count " + kv.Value);
            ZTableItem.Entry itemCfg = ZTableManager.Instance.GetItemByID(kv.Key);
            ZUserData.ItemType itemType = ZUserDataUtils.GetSubType(itemCfg);
            // The sync pause for the item's type is sent before the add for each reward.
            GetEventComp().Send(GameEvents.UserResSyncPause.Create(itemType));
            GetEventComp().Send(GameEvents.UserAddItem.Create(kv.Key, kv.Value, "level_chest"));
        }

        Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();

        {
            ZGameEventComponent eventComponent = GetEventComp();
            eventComponent.Send(ZGameEventBase<GameEvents.ChestStatusUpdated>.Create());
        }
    }

    /// <summary>
    /// Returns a slot index 0, 1 or 2 chosen by the chest's three item weights. For weights 2, 3
    /// and 5 (sum 10), the first threshold is 0.2 and the second is 1 − 0.5 = 0.5. A roll of 0.1
    /// gives 0, a roll of 0.4 gives 1, and a roll of 0.7 gives 2.
    /// </summary>
    public int PickOneRewardFromChest(int chestId)
    {
        ZTableLevelChest.Entry chestCfg = ZTableManager.Instance.GetLevelChestByID(chestId);
        //计算概率池的总权重
        int sumWt = 0;
        for(int i = 0; i < 3; i++)
        {
            sumWt += chestCfg.GetItemWeightByIndex(i);
        }

        float pick1DropPercent = (float)chestCfg.GetItemWeightByIndex(0) / (float)sumWt;
        // One minus slot 2's share equals the combined share of slots 0 and 1, which gives the
        // upper bound for slot 1.
        float pick2DropPercent = 1f - (float)chestCfg.GetItemWeightByIndex(2) / (float)sumWt;

        float choice = UnityEngine.Random.Range(0f, 1f);
        if(choice < pick1DropPercent)
        {
            return 0;
        }
        else if(choice < pick2DropPercent)
        {
            return 1;
        }
        return 2;

    }
}
