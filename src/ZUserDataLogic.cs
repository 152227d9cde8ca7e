/*
 * Connects the runtime user data to the game's event system. It exposes profile values as
 * properties that listeners can query and be notified about, and turns user-data callbacks into
 * game events. It also handles requests to spend, grant and load resources. Every data change
 * bumps the record version, rewrites a per-client JSON file at once and marks the data dirty. Once
 * login has finished, Update lets the data stay dirty for a second and then calls
 * AssignProgressID. Energy recovery is polled every frame, and IAP rewards are credited at once
 * while their fly animations wait in a paused tween sequence that the success dialog releases.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ZUserDataLogic : ZLogicBase
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke most recently.
    /// </summary>
    public static ZUserDataLogic instance;
    /// <summary>
    /// Expression-bodied, so every access goes back to the runtime singleton and reads its current
    /// userData.
    /// </summary>
    private ZUserData userData => Singleton<ZGameRuntime>.Instance.userData;

    /// <summary>
    /// Throttle window for server sync. Time counts toward it only on frames where login has
    /// finished and the data is dirty.
    /// </summary>
    private const float _SaveToServerInterval = 1f;
    private float _saveToServerTimer = 0;

    /// <summary>
    /// Set by the LoginFinished event. Until then, Update never advances the sync timer.
    /// </summary>
    private bool _isLoginFinished = false;
    /// <summary>
    /// Set by DataChangedEvent and by conflict resolution in UserLoadRemote. Update clears it when
    /// it calls AssignProgressID.
    /// </summary>
    private bool _isUserDataDirty = false;

    /// <summary>
    /// The client id is appended with no separator, e.g. a client id "abc" gives ".../userDataabc".
    /// </summary>
    private static string localFilePath => Application.persistentDataPath + "/userData";

    /// <summary>
    /// Holds the last unlimited-energy state seen, so handleEnergy notifies only when that state
    /// flips. Awake seeds it so the first poll does not fire a needless notify.
    /// </summary>
    private bool m_isUnlimitedEnergy = false;

    protected override void Awake()
    {
        // Set before base.Awake runs, so anything reached from the base class can already use
        // instance.
        instance = this;
        base.Awake();
        m_isUnlimitedEnergy = userData.energyData.hasUnlimitedEnergy;
    }

    void Start()
    {
        // Catches up energy recovery once before the first Update.
        handleEnergy();
    }

    protected override void registerEvents()
    {
        var ec = GetEventComp();

        // Each provider is a lambda, so a query always reads the live value instead of a value
        // captured at registration.
        ec.DefineProperty<UserDataProps.Id>(() => UserDataProps.Id.Create(userData.GetUserId()));
        ec.DefineProperty<UserDataProps.Name>(() => UserDataProps.Name.Create(userData.GetUserName()));
        ec.DefineProperty<UserDataProps.Coin>(() => UserDataProps.Coin.Create(userData.GetCoins()));
        ec.DefineProperty<UserDataProps.Gem>(() => UserDataProps.Gem.Create(userData.GetGems()));
        ec.DefineProperty<UserDataProps.Level>(() => UserDataProps.Level.Create(userData.GetLevel()));
        // Energy and Beauty are created with no payload taken from userData, unlike the properties
        // above.
        ec.DefineProperty<UserDataProps.Energy>(ZGameEventBase<UserDataProps.Energy>.Create);
        ec.DefineProperty<UserDataProps.Beauty>(ZGameEventBase<UserDataProps.Beauty>.Create);

        userData.NameChangedEvent += ()=> {
            ec.NotifyProperty<UserDataProps.Name>();
        };
        userData.AvatarUrlChangedEvent += ()=> {
            ec.NotifyProperty<UserDataProps.AvatarUrl>();
        };
        // A negative delta is a spend, and its absolute value counts toward the CostNCoins daily
        // task; e.g. a delta of -150 adds 150 progress.
        userData.CoinChangedEvent += (delta) => {
            ec.NotifyProperty<UserDataProps.Coin>();
            if (delta < 0)
            {
                var daliytaskCfg = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.CostNCoins);
                var id = daliytaskCfg.Id;
                ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(id), (int)Math.Abs(delta)));
            }
        };
        // Same pattern as coins, but gem spends feed the CostNDiamonds daily task.
        userData.GemChangedEvent += (delta) => {
            ec.NotifyProperty<UserDataProps.Gem>();
            if (delta < 0)
            {
                var daliytaskCfg = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.CostNDiamonds);
                var id = daliytaskCfg.Id;
                ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(id), (int)Math.Abs(delta)));
            }
        };
        // Booster changes go out as events carrying id and amount, not as property notifications.
        userData.m3UserData.BoosterChangeEvent += (boosterId, changeNum) => {
            ec.Send(GameEvents.BoosterChange.Create(boosterId, changeNum));
        };
        userData.LevelChangedEvent += () => {
            ec.NotifyProperty<UserDataProps.Level>();
        };
        userData.EnergyChangedEvent += () => {
            ec.NotifyProperty<UserDataProps.Energy>();
        };
        userData.CurRoomBeautyChangedEvent += () =>
        {
            ec.NotifyProperty<UserDataProps.Beauty>();
        };
        // Two handlers are subscribed in this order. The first pushes every listed property, and
        // the second applies the AB group and post-load fixups before announcing UserDataLoaded.
        userData.LoadedEvent += NotifyAll;
        userData.LoadedEvent += () => {
            //Set AB Test Group from user data
            Singleton<ZGameRuntime>.Instance.currentABTestGroup = userData.abTestGroup;

            PostUserDataLoaded(userData);
            ec.Send(ZGameEventBase<GameEvents.UserDataLoaded>.Create());
        };
        // Local persistence happens on every change, but server sync is left to Update through the
        // dirty flag.
        userData.DataChangedEvent += () => {
            userData.IncreaseRecordVersion();
            SaveToLocal();
            _isUserDataDirty = true;
        };

        userData.UnlockAFurnitureGroupEvent += (furnitureGroupData) => {
            ec.Send(GameEvents.FurnitureGroupUnlocked.Create(furnitureGroupData));
        };

        userData.NewRoomUnlockedEvent += (roomData, previousRoomData) =>
        {
            ec.Send(GameEvents.NewRoomUnlocked.Create(roomData, previousRoomData));
        };

        userData.NewHouseUnlockedEvent += (houseData, previousHouseData) =>
        {
            ec.Send(GameEvents.NewHouseUnlocked.Create(houseData, previousHouseData));
        };

        userData.ObtainFurnitureGroupEvent += (furnitureGroupId, isSpecial) =>
        {
            ec.Send(GameEvents.ObtainFurnitureGroup.Create(furnitureGroupId, isSpecial));
        };

        userData.ObtainFurnitureEvent += (furnitureId, isSpecial) =>
        {
            ec.Send(GameEvents.ObtainFurniture.Create(furnitureId, isSpecial));
        };

        userData.RoomDecoratedMarkEvent += (roomData) => {
            ec.Send(GameEvents.RoomDecoratedMark.Create(roomData));
        };

        ec.Listen<GameEvents.LoginFinished>(evt => {
            _isLoginFinished = true;
        });

        // Answers through the callback with the current conflict flag, which ProcessConflict sets.
        ec.Listen<GameEvents.IsProcessingConflict>(evt => {
            evt.callback(_isProcessingConflict);
        });

        // Only UseServer and UseLocal act on the data and clear _isProcessingConflict. Any other
        // choice leaves both alone but still gets the empty-name fallback below.
        ec.Listen<GameEvents.UserLoadRemote>(evt => {
            var remoteUserData = Singleton<ZAccountManager>.Instance.userDataServer;
            var userChoice = evt.userChoice;
            ec.Send(GameEvents.DebugSetValue.Create("user", string.Format("useRemote: {0} l:{1}/{2} r:{3}/{4}",
            userChoice, userData.processId, userData.syncId, remoteUserData.processId, remoteUserData.syncId)));
            if (userChoice == ZUserVersionMap.RecordMergeResult.UseServer)
            {
                if (evt.isConflict) {
                    // On conflict, the local version map is resolved into the server copy before
                    // that copy replaces local data.
                    remoteUserData.versionMap.ResolveConflict(userData.versionMap);
                    _isUserDataDirty = true;
                }
                // The server copy is applied by round-tripping it through JSON into the live
                // userData object.
                userData.Load(remoteUserData.ToJson());
                userData.NotifyDataChange();
                SaveToLocal();
                _isProcessingConflict = false;
            }
            else if (userChoice == ZUserVersionMap.RecordMergeResult.UseLocal)
            {
                if (evt.isConflict) {
                    // Keeping local data on conflict resolves the server map into the local one.
                    // Setting dirty makes Update sync it after login.
                    userData.versionMap.ResolveConflict(remoteUserData.versionMap);
                    _isUserDataDirty = true;
                }
                SaveToLocal();
                _isProcessingConflict = false;
            }
            // New user may has no name (first run and no name on the server)
            if (string.IsNullOrEmpty(userData.GetUserName()))
            {
                userData.SetUserName(ZUserDataUtils.GetRandomName());
            }
        });

        // Deducts only when the balance covers the cost, then reports the result through the
        // callback. On failure it first opens the matching shop dialog. For example, with 80 coins
        // and a cost of 100, the result is false, nothing is deducted, the coin dialog opens and
        // the callback gets false.
        ec.Listen<GameEvents.UserCheckAndCostItem>(evt =>
        {
            var type = evt.itemType;
            var subType = evt.subType;
            bool result;
            switch (type)
            {
                case ZUserData.ItemType.COIN:
                    {
                        var coin = userData.GetCoins();
                        result = coin >= evt.count;
                        if (result)
                        {
                            userData.ModifyCoins(-evt.count);
                        }
                        // Sent whether or not the deduction happened, with the balance as it
                        // stands after this step.
                        ec.Send(GameEvents.ZGB_SendConsumeCoinBi.Create(userData.GetCoins(), evt.count, evt.slot));
                        break;
                    }

                case ZUserData.ItemType.GEM:
                    {
                        var gems = userData.GetGems();
                        result = gems >= evt.count;
                        if (result)
                        {
                            userData.ModifyGems(-evt.count);
                        }
                        ec.Send(GameEvents.ZGB_SendConsumeGemBi.Create(userData.GetGems() + evt.count, evt.count, evt.slot));
                        break;
                    }

                case ZUserData.ItemType.BOOSTER:
                    {
                        // subType is a booster table key. The count is then read and spent by that
                        // entry's Id.
                        var boosterEntry = ZTableManager.Instance.GetBoosterByID(subType);
                        var boosterCount = userData.m3UserData.GetBoosterCount(boosterEntry.Id);
                        result = boosterCount >= evt.count;
                        if (result)
                        {
                            userData.m3UserData.CostBooster(boosterEntry.Id, evt.count);
                        }
                        break;
                    }

                // Other item types throw here, so evt.callback is never reached for them.
                default:
                    throw new Exception(type.ToString());
            }
            if (!result)
            {
                long left = 0;
                ShowItemShop(type, evt, left);
            }
            evt.callback(result);
        });

        ec.Listen<GameEvents.UserAddItem>(evt =>
        {
            // Passing by ref writes the resolved type and id back into evt's fields before the
            // resource is applied.
            string typeParam = ResolveItemInfo(ref evt.itemType, ref evt.itemId);
            ApplyAddResource(ref evt.itemType, evt.count, typeParam, evt.slot);
        });

        ec.Listen<GameEvents.UserAddItemWithAnim>(evt =>
        {
            string typeParam = ResolveItemInfo(ref evt.itemType, ref evt.itemId);
            // Label syncing for this type is paused before the balance changes. The sync animation
            // sent after the fly completes then updates the label in step with the flying icons.
            ec.Send(GameEvents.UserResSyncPause.Create(evt.itemType));

            ApplyAddResource(ref evt.itemType, evt.count, typeParam, evt.slot);

            // Copied into locals after resolution, so the delayed closure uses the resolved
            // values.
            var type = evt.itemType;
            var count = evt.count;
            // A start position near zero falls back to the UI content root.
            var startPos = (GameUtils.NearlyVectorZero(evt.startPos)) ? Singleton<ZUIManager>.Instance.contentTrans.position : evt.startPos;
            var itemId = evt.itemId;
            Action act = () =>
            {
                ec.Send(GameEvents.FlyUserResourceAnim.Create(itemId, startPos, count, () =>
                {
                    // sync listen at here to prevent contineus sync animation
                    if (type == ZUserData.ItemType.ENERGY)
                    {
                        ec.Send(GameEvents.UserResSyncAnim.Create<LableUpdateAnimNone>(type, needPlaySoundWhenUpdate: true));
                    }           
                    else
                    {
                        ec.Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(type, needPlaySoundWhenUpdate: true));
                    }
                }));
            };
            // The fly animation starts 0.1 seconds later. The resource itself is already credited.
            this.Delay(0.1f, act);
        });

        // The finished level only ever rises, and the current level moves to the next one, capped
        // at the Id of the table's last entry. For example, with a last Id of 500, finishing 500
        // leaves the level at min(501, 500) = 500. Finishing 12 while already on level 13 changes
        // nothing.
        ec.Listen<GameEvents.FinishM3Level>(evt =>
        {
            ec.Send(GameEvents.ZGF_EndLevel.Create(evt.level));

            var levels = ZTableManager.Instance.GetM3Level().entries;
            // An empty level table skips all level bookkeeping, though ZGF_EndLevel has already
            // been sent.
            if (levels.Count == 0)
            {
                return;
            }
            var levelEntry = evt.level;
            var lastLevelEntry = levels[levels.Count - 1].Id;
            if (userData.GetFinishedLevel() < levelEntry)
            {
                userData.SetFinishedLevel(levelEntry);
            }
            int level = Math.Min(levelEntry + 1, lastLevelEntry);
            if (userData.GetLevel() < level)
            {
                userData.SetLevel(level);
            }
        });

        // Applies a level delta clamped to the smallest and largest Ids in the table, then sets
        // the finished level to one below the result. For example, level 5 with delta -10 and
        // minimum Id 1 gives target 1, a delta of -4 and finished level 0.
        ec.Listen<GameEvents.ChangeUserLevel>(evt =>
        {
            var levels = ZTableManager.Instance.GetM3Level().entries;
            if (levels.Count == 0)
            {
                return;
            }
            int minLevel = int.MaxValue, maxLevel = int.MinValue;
            foreach (var levelEntry in levels)
            {
                minLevel = Math.Min(levelEntry.Id, minLevel);
                maxLevel = Math.Max(levelEntry.Id, maxLevel);
            }
            var targentLevel = userData.GetLevel() + evt.delta;
            targentLevel = Math.Max(targentLevel, minLevel);
            targentLevel = Math.Min(targentLevel, maxLevel);
            var delta = targentLevel - userData.GetLevel();
            userData.ModifyLevel(delta);
            userData.SetFinishedLevel(userData.GetLevel() - 1);
        });

        // Forces a property notification for the four listed types. Other types are ignored.
        ec.Listen<GameEvents.UserResNotify>(evt =>
        {
            switch (evt.type)
            {
                case ZUserData.ItemType.COIN:
                    ec.NotifyProperty<UserDataProps.Coin>();
                    break;

                case ZUserData.ItemType.GEM:
                    ec.NotifyProperty<UserDataProps.Gem>();
                    break;

                case ZUserData.ItemType.ENERGY:
                    ec.NotifyProperty<UserDataProps.Energy>();
                    break;

                case ZUserData.ItemType.BEAUTY:
                    ec.NotifyProperty<UserDataProps.Beauty>();
                    break;

                default:
                    break;
            }
        });

        ec.Listen<GameEvents.LoadLocalUserData>(evt =>
        {
            LoadFromLocal(userData);
        });

        ec.Listen<GameEvents.UserAcceptIAP>(evt => {
            evt.callback(AcceptIAP(evt.id, evt.tranId));
        });

        ec.Listen<GameEvents.ProcessConflict>(evt => {
            // Stays true until UserLoadRemote takes the UseServer or UseLocal branch.
            _isProcessingConflict = true;
        });

        ec.Listen<GameEvents.DebugSaveData>(evt =>
        {
            SaveForDebug();
        });

        ec.Listen<GameEvents.DebugLoadData>(evt =>
        {
            LoadForDebug();
        });
    }

    /// <summary>
    /// Runs after each load path: LoadedEvent, LoadFromLocal and LoadForDebug. If the finished
    /// level equals the current one and is below the last table Id, the player moves up one. For
    /// example, finished 7, level 7 and last 500 give level 8.
    /// </summary>
    static void PostUserDataLoaded(ZUserData userData)
    {
        // Update local stable time
        ZTimeUtils.CheckLocalStableTimeByStorage(userData.GetRecentLocalStableTime());

        var levels = ZTableManager.Instance.GetM3Level().entries;
        if (levels.Count == 0)
        {
            // With an empty level table this return also skips FixEnergyCd, while the stable-time
            // check above has already run.
            return;
        }
        var lastLevelEntry = levels[levels.Count - 1].Id;
        var finishedLevel = userData.GetFinishedLevel();
        var currentLevel = userData.GetLevel();
        if (finishedLevel == currentLevel && currentLevel < lastLevelEntry)
        {
            userData.SetLevel(currentLevel + 1);
        }

        userData.energyData.FixEnergyCd();
    }

    /// <param name="tranId"> transactionId </param>
    private bool AcceptIAP(int id, string tranId)
    {
        ZGameEventComponent ec = GetEventComp();

        var entry = ZTableManager.Instance.GetIapStoreByID(id);
        if (entry == null)
        {
            return false;
        }
        ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;

        if (entry.Restore == 1)
        {
            ZIAPRecord iapRecord = null;

            if (iapRecord != null)
            {
                Debug.LogFormat("IAP >> AcceptIap, id: {0}, tranId: {1}, isFirst: {2}", id, tranId, iapRecord.IsFirst);

                if (iapRecord.IsRestoring)
                {
                     ec.Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_RESTORE_PURCHASE_SUCCESS")));
                }
                else if (iapRecord.IsFirst)
                {
                    ec.Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_RECHARGE_SUCCESS")));
                }
            }
        }
        var iapData = Singleton<ZGameRuntime>.Instance.userData.iapData;
        iapData.BuyProduct(id);

        int gem = entry.GemNum;

        // FirstDouble doubles GemNum while the buy count, read after BuyProduct, is at most 1. For
        // example, GemNum 100 with FirstDouble 1 grants 200.
        bool isFirstDouble = entry.FirstDouble == 1;
        if (iapData.GetProductBuyCount(id) <= 1)
        {
            if (isFirstDouble)
            {
                gem = gem * 2;
            }
        }

        Sequence seq = DOTween.Sequence();
        // A 0.3-second lead-in before the first reward animation.
        seq.AppendInterval(0.3f);
        Vector3 startPos = Singleton<ZUIManager>.Instance.contentTrans.position;
        if(gem > 0)
        {
            // Gem label sync is paused before the credit, so the label updates when the flown gems
            // land.
            ec.Send(GameEvents.UserResSyncPause.Create(ZUserData.ItemType.GEM));
            ec.Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, gem, "iap"));
            seq.AppendCallback(() => {
                ec.Send(GameEvents.PlaySound.Create("ui_purchase"));
                int itemId = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.GEM);
                ec.Send(GameEvents.FlyUserResourceAnim.Create(itemId, startPos, gem, () =>
                {
                    ec.Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(ZUserData.ItemType.GEM, needPlaySoundWhenUpdate: true));
                }));
            });
            seq.AppendInterval(0.2f);
        }
        
        // Seconds added to the unlimited-energy timestamp.
        int unlimitEnergy = entry.UnlimitedEnergy;
        if (unlimitEnergy > 0)
        {
            AddUnlimitedEnergyTime(unlimitEnergy);
            seq.AppendCallback(() => {
                int itemId = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
                ec.Send(GameEvents.FlyUserResourceAnim.Create(itemId, startPos, unlimitEnergy));
            });
            seq.AppendInterval(0.2f);
        }

        // Only boosters with a positive count and an existing booster table entry are granted and
        // animated.
        entry.ForAllBoosters((name, count)=>{
            if(count <= 0)
            {
                return;
            }
            var bst = ZTableManager.Instance.GetBoosterByID(name);
            if(bst != null)
            {
                Singleton<ZGameRuntime>.Instance.userData.m3UserData.AddBoosterCount(name, count);
                seq.AppendCallback(()=>{
                    int itemId = ZGameTableTools.GetItemId(ZUserData.ItemType.BOOSTER, name);
                    ec.Send(GameEvents.FlyUserResourceAnim.Create(itemId, startPos, count));
                });
                seq.AppendInterval(0.2f);
            }
        });
        // DOTween sequences start playing on their own, so the sequence is paused here and played
        // by Restart in the dialog's claim callback.
        seq.Pause();

        ZMainPurchaseSuccessDialog dialog;
        // A store entry of type "gem" uses the second success dialog layout.
        if (entry.Type == "gem")
        {
            dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Purchase_Success_2_Dialog") as ZMainPurchaseSuccessDialog;
        }
        else
        {
            dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Purchase_Success_Dialog") as ZMainPurchaseSuccessDialog;
        }
        // Claiming sends the IAP step event and plays the queued animations. The balances were
        // already credited above.
        dialog.Init(entry, () => {
            Singleton<ZEventManager>.Instance.Send(GameEvents.ZGB_SendIapStepBi.Create("claim", entry.GetPlatformIdentifier(), tranId));
            seq.Restart();
        });

        return true;
    }

    /// <summary>
    /// Maps a failed cost check to a dialog: the shop for gems, the coin dialog for coins, energy
    /// details for energy and a tip for beauty. Boosters and other types show nothing.
    /// </summary>
    private void ShowItemShop(ZUserData.ItemType type, GameEvents.UserCheckAndCostItem costevent, long current)
    {
        if (type == ZUserData.ItemType.GEM)
        {
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
            dialog.SetSlot(ZBiLogic.SLOT_NO_GEM);
        }
        else if (type == ZUserData.ItemType.COIN)
        {
            Singleton<ZUIManager>.Instance.PushDialog("Main_Get_Coin_Dialog");
        }
        else if (type == ZUserData.ItemType.ENERGY)
        {
            // Show Energy Details Dialog
            Singleton<ZUIManager>.Instance.PushDialog("Main_Energy_Details_Dailog");
        }
        else if (type == ZUserData.ItemType.BEAUTY)
        {
            string tips = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_BEAUTY_NOT_ENOUGH");
            GetEventComp().Send(GameEvents.PromptShowTip.Create(tips));
        }
    }

    /// <summary>
    /// Pushes the current value of each listed property to listeners. It is subscribed to
    /// LoadedEvent so the UI refreshes after a load.
    /// </summary>
    public void NotifyAll()
    {
        GetEventComp().NotifyProperty<UserDataProps.Id>();
        GetEventComp().NotifyProperty<UserDataProps.Name>();
        GetEventComp().NotifyProperty<UserDataProps.AvatarUrl>();
        GetEventComp().NotifyProperty<UserDataProps.Coin>();
        GetEventComp().NotifyProperty<UserDataProps.Gem>();
        GetEventComp().NotifyProperty<UserDataProps.Energy>();
        GetEventComp().NotifyProperty<UserDataProps.Beauty>();
    }

    /// <summary>
    /// Reads the debug snapshot for this client id and loads it. The version map object held before
    /// Load is then serialized and fed back into userData's map. Any failure, including a missing
    /// file, is only logged.
    /// </summary>
    public static void LoadForDebug()
    {
        try
        {
            string debugFilePath = Application.persistentDataPath + "/debugUserData";
            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            var userId = userData.GetClientId();
            var versionMap = userData.versionMap;
            string str = System.IO.File.ReadAllText(debugFilePath + userId, System.Text.Encoding.UTF8);
            if (!string.IsNullOrEmpty(str))
            {
                userData.Load(str);
                userData.versionMap.FromJson(versionMap.ToJson());
                PostUserDataLoaded(userData);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Load debug userdata error: " + ex.Message);
        }
    }

    /// <summary>
    /// Writes a pretty-printed snapshot and then raises a data change. It returns the JSON, or null
    /// when there is no client id.
    /// </summary>
    public static string SaveForDebug()
    {
        ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
        string debugFilePath = Application.persistentDataPath + "/debugUserData";
        var userId = userData.GetClientId();
        if (!string.IsNullOrEmpty(userId))
        {
            JSONObject json = userData.ToJson();
            string str = json.ToString(true);
            System.IO.File.WriteAllText(debugFilePath + userId, str, System.Text.Encoding.UTF8);
            Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
            return str;
        }
        return null;
    }

    /// <summary>
    /// If no local file exists, the current in-memory data is written first so the read below finds
    /// one. Empty file text is ignored.
    /// </summary>
    public static void LoadFromLocal(ZUserData userData)
    {
        if (!System.IO.File.Exists(localFilePath + userData.GetClientId()))
        {
            SaveToLocal2(userData);
        }

        var userId = userData.GetClientId();
        string str = System.IO.File.ReadAllText(localFilePath + userId, System.Text.Encoding.UTF8);
        if (!string.IsNullOrEmpty(str))
        {
            userData.Load(str);
            PostUserDataLoaded(userData);
        }
    }

    private string SaveToLocal()
    {
        var userId = userData.GetClientId();
        if (!string.IsNullOrEmpty(userId))
        {
            // The stable time is stamped before serializing, so the saved JSON carries it for
            // PostUserDataLoaded to hand back to ZTimeUtils.
            userData.SetRencentLocalStableTime(ZTimeUtils.GetLocalStableTime());
            JSONObject json = userData.ToJson();
            string str = json.ToString(true);
            System.IO.File.WriteAllText(localFilePath + userId, str, System.Text.Encoding.UTF8);
            return str;
        }
        return null;
    }

    /// <summary>
    /// Static twin of SaveToLocal that takes the data explicitly and returns nothing. LoadFromLocal
    /// uses it to create a missing file.
    /// </summary>
    public static void SaveToLocal2(ZUserData userData)
    {
        var userId = userData.GetClientId();
        if (!string.IsNullOrEmpty(userId))
        {
            userData.SetRencentLocalStableTime(ZTimeUtils.GetLocalStableTime());
            JSONObject json = userData.ToJson();
            string str = json.ToString(true);
            System.IO.File.WriteAllText(localFilePath + userId, str, System.Text.Encoding.UTF8);
        }
    }

    /// <summary>
    /// Energy is polled every frame, even before login. The sync timer only advances after login
    /// while data is dirty and is not restarted by further changes. Changes arriving every 0.4
    /// seconds therefore still trigger AssignProgressID once a second of dirty time has built up.
    /// </summary>
    private void Update()
    {
        handleEnergy();

        if (!_isLoginFinished)
        {
            return;
        }

        if (!_isUserDataDirty)
        {
            return;
        }

        _saveToServerTimer += Time.deltaTime;
        if (_saveToServerTimer < _SaveToServerInterval)
        {
            return;
        }

        _isUserDataDirty = false;
        _saveToServerTimer = 0;

        // The dirty flag and timer are cleared first, so changes made after this point start a new
        // window.
        userData.AssignProgressID();
    }

    /// <summary>
    /// Also called by AcceptIAP and by unlimited-energy grants in ApplyAddResource.
    /// </summary>
    public void AddUnlimitedEnergyTime(int seconds)
    {
        userData.energyData.IncreaseUnlimitedTimeStamp(seconds);
    }

    void OnDestroy()
    {
        
    }

    private bool _isProcessingConflict;

    /// <summary>
    /// Grants one energy for each whole recovery interval since cdStart, using integer division.
    /// For example, a 300-second interval and 750 elapsed seconds give 2. Whether the leftover 150
    /// seconds carry over depends on how IncreaseEnergy moves cdStart.
    /// </summary>
    private void handleEnergy() {

        // Returns early while user data or its energy data is not yet available.
        if (Singleton<ZGameRuntime>.Instance.userData == null || Singleton<ZGameRuntime>.Instance.userData.energyData == null) {
            return;
        }

        // Recovery timing comes from game config row 1.
        var gameCfg = ZTableManager.Instance.GetGameConfigByID(1);
        EnergyData eneryData = Singleton<ZGameRuntime>.Instance.userData.energyData;


        if (!eneryData.hasFullEnergy)
        {
            var interval = (int)(ZTimeUtils.GetLocalStableTime() - eneryData.cdStart);
            int add = interval / gameCfg.PerEnergyRecoverCd;
            if (add > 0)
            {
                eneryData.IncreaseEnergy(add, true);
            }
        }
        if (m_isUnlimitedEnergy != eneryData.hasUnlimitedEnergy)
        {
            m_isUnlimitedEnergy = eneryData.hasUnlimitedEnergy;
            GetEventComp().NotifyProperty<UserDataProps.Energy>(); // 切换普通与无限精力时通知界面更新
        }

        
    }



    /// <summary>
    /// Fills in whichever of type and id is missing and returns the item's TypeParam. An INVALID
    /// type is looked up from the item id. An id of 0 takes the default item for the type, and the
    /// type is then reset from that item. When both are given, it returns an empty string.
    /// </summary>
    string ResolveItemInfo(ref ZUserData.ItemType type, ref int itemId)
    {
        String  typeParam = string.Empty;
        if (type == ZUserData.ItemType.INVALID)
        {
            var itemEntry = ZTableManager.Instance.GetItemByID(itemId);
            type = ZUserDataUtils.GetSubType(itemEntry);
            typeParam = itemEntry.TypeParam;
        }
        if (itemId == 0)
        {
            itemId = ZGameTableTools.GetItemIdOfType(type);
            var itemEntry = ZTableManager.Instance.GetItemByID(itemId);
            type = ZUserDataUtils.GetSubType(itemEntry);
            typeParam = itemEntry.TypeParam;
        }

        return typeParam;
    }

    /// <summary>
    /// Applies a resolved grant to the matching store. Unknown types are ignored.
    /// </summary>
    public void ApplyAddResource(ref ZUserData.ItemType type, int count, string typeParam, string slot)
    {
        ZGameEventComponent ec = GetEventComp();
        switch (type)
        {
            case ZUserData.ItemType.COIN:
                userData.ModifyCoins(count);
                break;
            case ZUserData.ItemType.GEM:
                // Sent before ModifyGems, so it records the balance before the claim.
                ec.Send(GameEvents.ZGB_SendClaimGemBi.Create(userData.GetGems(), count, slot));
                userData.ModifyGems(count);
                break;
            case ZUserData.ItemType.ENERGY:
                userData.energyData.IncreaseEnergy(count, false);
                break;
            case ZUserData.ItemType.UNLIMITED_ENERGY:
                AddUnlimitedEnergyTime(count);
                break;
            case ZUserData.ItemType.BOOSTER:
                // Boosters are looked up by typeParam, then added by the entry's Id.
                var bst = ZTableManager.Instance.GetBoosterByID(typeParam);
                userData.m3UserData.AddBoosterCount(bst.Id, count);
                break;
            case ZUserData.ItemType.FURNITURE:
                // Furniture ids travel as text in typeParam. Convert.ToInt32 throws on text that
                // is not numeric.
                var furnitureEntry = ZTableManager.Instance.GetFurnitureByID(Convert.ToInt32(typeParam));
                userData.ownedHouses.obtainFurniture(furnitureEntry);
                break;
            case ZUserData.ItemType.FURNITURE_GROUP:
                var furnitureGroupEntry = ZTableManager.Instance.GetFurnitureGroupByID(Convert.ToInt32(typeParam));
                userData.ownedHouses.obtainFurnitureGroup(furnitureGroupEntry);
                break;
            default:
                break;
        }
    }
}
