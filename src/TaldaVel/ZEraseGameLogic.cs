/*
 * Drives the match-3 level lifecycle through handlers registered on the logic's event component.
 * Entering a level checks and spends energy, then starts the game. The finish event either pays
 * rewards or opens a continue dialog, and a failure records stats before restarting or returning
 * home. Two fields captured at entry, the unlimited-energy flag and whether all levels were
 * already cleared, are read later by the finish handler, the pop-dialog handler and the
 * energy-status property. Booster unlocks are refreshed before the pre-game dialog and on
 * returning home.
 */
using System;
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZEraseGameLogic : ZLogicBase
    {
        /// <summary>
        /// The lambdas capture ec, so every send made from them goes through this logic's own event
        /// component.
        /// </summary>
        protected override void registerEvents()
        {
            ZGameEventComponent ec = GetEventComp();

            ec.Listen<GameEvents.ErasePlayLevel>(evt =>
            {
                // Captured once per entry and kept in a field, so the finish handler and the
                // energy-status property use the same value for the whole level.
                _isUnlimitEnergy = Singleton<ZGameRuntime>.Instance.userData.energyData.hasUnlimitedEnergy;
                //not enough energy
                if (!_isUnlimitEnergy && Singleton<ZGameRuntime>.Instance.userData.energyData.curValue < Singleton<ZGameRuntime>.Instance.GameConfig.EnterLife)
                {
                    // Without enough energy only the dialog is shown: no daily-task progress, no
                    // energy cost and no game start.
                    ec.Send<GameEvents.ShowEnergyDialog>();
                    return;
                }

                // Snapshot that lets the TryPopDialog handler show the all-levels-complete message
                // only when this play is what crosses into completion.
                _isM3ClearedWhenEnter = IsM3Finished();

                //chanllenge n levels
                int cfgID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.ChanllengeNLevels).Id;
                // Each accepted entry adds one to the challenge-levels task, whatever the outcome.
                ec.Send(GameEvents.DailyTaskProgressAdded.Create( Convert.ToInt32(cfgID), 1));

                ZM3UserData m3Data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
                if (!_isUnlimitEnergy)
                {
                    // The amount spent is EnterM3Energy from game config entry 1, which is read
                    // separately from the EnterLife threshold checked above.
                    Singleton<ZGameRuntime>.Instance.userData.energyData.DecreaseEnergy(ZTableManager.Instance.GetGameConfigByID(1).EnterM3Energy);
                }

                var times = m3Data.GetFailCount(evt.levelId);
                var level = ZTableManager.Instance.GetM3LevelByID(evt.levelId);
                var constFail = level.ConstantFailTimes;

                // Protection turns on once the stored fail count reaches a positive threshold.
                // With ConstantFailTimes 3, fail counts of 3 or more enable it, and a threshold of
                // 0 disables it.
                var isProt = constFail > 0 && times >= constFail;
                // Extra data is built from the first map only, so eraseMapDatas must hold at least
                // one entry.
                var extraData = new ZEraseMapExtraData(evt.eraseMapDatas[0]);
                if(isProt){
                    extraData.OpenProtect();
                }

                ec.Send(GameEvents.EraseStartGame.Create(evt.levelId, evt.eraseMapDatas, extraData, evt.usedItems));
                // PauseMusic false is also sent on returning home and after buying moves, pairing
                // with the true sent when a game finishes.
                ec.Send(GameEvents.PauseMusic.Create(false));
            });

            ec.Listen<GameEvents.EraseGameFinish>(evt =>
            {
                var runtime = evt.runtime;
                // Music is paused for both outcomes while the result dialog is up.
                ec.Send(GameEvents.PauseMusic.Create(true));

                if (evt.success)
                {
                    //combine elements n times
                    int cfg1ID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.CombineElementsNTimes).Id;
                    // Special combinations made in the bonus-time phase are excluded. The same
                    // difference is reported on failure, so this task advances either way.
                    ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(cfg1ID), runtime.combineSpecial - runtime.bonusTimeSpecial));
                    
                    //finish n levels
                    int cfg2ID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.PassNLevels).Id;
                    ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(cfg2ID), 1));
                    
                    ZM3UserData m3Data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;

                    // The win count is global, while fail counts are per level and reset on a win,
                    // so protection starts again from zero.
                    m3Data.IncreaseWinCount();
                    // Read before clearing, so the complete dialog and the debug value still show
                    // the failures that preceded this win.
                    int failCount = m3Data.GetFailCount(runtime.levelId);
                    if(failCount>0)
                        m3Data.ClearLevelFail(runtime.levelId);

                    // Limited-energy players get SuccessM3Energy back on a win, using the flag
                    // captured at entry.
                    if (!_isUnlimitEnergy)
                        Singleton<ZGameRuntime>.Instance.userData.energyData.IncreaseEnergy(ZTableManager.Instance.GetGameConfigByID(1).SuccessM3Energy);
                        
                    ec.Send(GameEvents.FinishM3Level.Create(runtime.levelId));

                    var tableLevel = ZTableManager.Instance.GetM3LevelByID(runtime.levelId);
                    int coinAdd = 0;
                    // A missing level row gives no base coins instead of throwing.
                    if (tableLevel != null)
                    {
                        coinAdd = tableLevel.RewardBasicCoin;
                    }
                    // Each coin counted toward a COIN target is worth 5.
                    if (runtime.goal.IsCoinGoal)
                    {
                        for (int i = 0; i < runtime.goal.targets.Length; i++)
                        {
                            ZLevelTargetData target = runtime.goal.targets[i];
                            if (target.target == ZLvTarget.COIN)
                                coinAdd += target.current * 5;
                        }
                    }
                    int bonus = runtime.bonusScore;
                    // Example: base 20 plus one COIN target at 4 gives 40, bonusScore 10 makes 50,
                    // and glodMultiply 2 pays 100. A multiplier of 0 pays nothing.
                    int addNum = (coinAdd + bonus) * runtime.glodMultiply;
                    GetEventComp().Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, addNum,"m3_win"));
                    

                    ZM3GameLevelCompleteDialog md = ((ZGameDialogBase)Singleton<ZUIManager>.Instance.PushDialog("Game_Level_Complete_Dialog")) as ZM3GameLevelCompleteDialog;
                    // The dialog's closing callback ends the game, returns home, resumes music and
                    // raises the m3_pass pop condition, in that order.
                    md.Init(runtime, addNum, failCount, delegate
                    {
                        Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
                        Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.GameToHome>.Create());
                        Singleton<ZEventManager>.Instance.Send(GameEvents.PauseMusic.Create(false));

                        Singleton<ZEventManager>.Instance.Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
                    });
                    ec.Send(GameEvents.DebugSetValue.Create("m3(win,fail)",string.Format("{0},{1}",m3Data.GetWinCount(),failCount)));
                    
                    // Time left is reported in moves for MOVE maps and in seconds otherwise. The
                    // energy value is read after the win refund above.
                    ec.Send(GameEvents.ZGB_SendSettleLevelBi.Create(
                        true,
                        runtime.endTime - runtime.startTime,
                        addNum,
                        runtime.mode == ZMapMode.MOVE ? runtime.successMoveLeft : runtime.successTimeLeft,
                        bonus,
                        Singleton<ZGameRuntime>.Instance.userData.energyData.curValue,
                        Singleton<ZGameRuntime>.Instance.userData.GetCoins(),
                        runtime.startTime,
                        runtime.UUID,
                        runtime.extraMapData.hasLevelProtect
                    ));

                    ec.Send(GameEvents.ZGB_SendClaimCoinBi.Create(Singleton<ZGameRuntime>.Instance.userData.GetCoins(), addNum));
                }
                else
                {
                    // On failure the continue dialog decides the outcome. Declining the video
                    // continue raises EraseGameFailed with needRestart true, which opens the
                    // restart dialog; accepting raises nothing here.
                    ZM3GameContinueDialog dialog = ((ZGameDialogBase)Singleton<ZUIManager>.Instance.PushDialog("Game_Continue_Dialog")) as ZM3GameContinueDialog;
                    dialog.Init(runtime, delegate(bool watchVideoContinue) {
                        if(!watchVideoContinue){
                            ec.Send(GameEvents.EraseGameFailed.Create(runtime.levelId,true));
                        }
                    });
                }
            });

            ec.Listen<GameEvents.ErasePrepare>(evt =>
            {
                // Unlocks are refreshed first so the pre-game dialog can offer boosters that the
                // player's level now permits.
                CheckBoosterUnlock();
                ZM3PregameDialog dialog = ((ZGameDialogBase)Singleton<ZUIManager>.Instance.PushDialog("Game_Start_Dialog")) as ZM3PregameDialog;
                dialog.Init(evt.levelId);
            });

            ec.Listen<GameEvents.GameToHome>(evt =>
            {
                CheckBoosterUnlock();
                ec.Send(GameEvents.PauseMusic.Create(false));
            });
            
            ec.Listen<GameEvents.EraseIncreaseMove>(evt =>
            {
                ec.Send(GameEvents.PauseMusic.Create(false));
            });

            ec.Listen<GameEvents.UseBoosterItemDone>(evt =>
            {
                // Only successful uses count toward daily tasks and spend stock. The id prefix
                // picks the task, and ids with neither prefix still spend one.
                if (evt.success)
                {
                    if(evt.boosterId.StartsWith("pre_")){
                        int cfgID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.UsePreBoosterNTimes).Id;
                        ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(cfgID),1));
                    }
                    else if(evt.boosterId.StartsWith("in_")){
                        int cfgID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.UseInGameBoosterNTimes).Id;
                        ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(cfgID),1));
                    }
                    ZM3UserData m3Data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
                    m3Data.CostBooster(evt.boosterId, 1);
                    var runtime = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
                    var afterCount = m3Data.GetBoosterCount(evt.boosterId);
                    // The before-count is rebuilt as afterCount + 1 because exactly one booster
                    // was just spent.
                    ec.Send(GameEvents.ZGB_SendBoosterUseBi.Create(runtime.UUID, evt.boosterId, afterCount+1, afterCount));
                }
            });

            ec.Listen<GameEvents.PurchaseContinue>(e =>
            {
                var entry = e.entry;
                // Each extra booster is added once per unit, so an entry granting 2 of a booster
                // puts its id in the list twice. Empty slots are skipped.
                List<string> bosterIds = new List<string>(5);
                for (int i = 0; i < entry._ExtraBoosterCount; i++)
                {
                    string booster = entry.GetExtraBoosterByIndex(i);
                    if (!String.IsNullOrEmpty(booster))
                    {
                        int boosterNum = entry.GetExtraBoosterNumByIndex(i);
                        for (int j = 0; j < boosterNum; j++)
                        {
                            bosterIds.Add(booster);
                        }
                    }
                }
                int numMove = 0;
                // The bought amount depends on the map mode. Any other mode leaves it at 0, and
                // then no EraseIncreaseMove is sent.
                if(e.mode == ZMapMode.MOVE){
                    numMove = Singleton<ZGameRuntime>.Instance.GameConfig.M3BuyStepNum;
                }
                else if(e.mode==ZMapMode.TIME){
                    numMove = Singleton<ZGameRuntime>.Instance.GameConfig.M3BuyTimeNum;
                }
                if(numMove>0)
                    ec.Send(GameEvents.EraseIncreaseMove.Create(numMove, bosterIds.ToArray()));
            });

            ec.Listen<GameEvents.EraseGameFailed>(e =>
            {
                // Reads the live runtime from the erase controller rather than from the event, so
                // that runtime must still hold the failed level.
                var runtinme = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
                int combMoreCfgID = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.CombineElementsNTimes).Id;
                ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(combMoreCfgID), runtinme.combineSpecial - runtinme.bonusTimeSpecial));

                ZM3UserData m3Data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
                // This fail count feeds the protection check in ErasePlayLevel the next time the
                // level is entered.
                m3Data.IncreaseLevelFail(e.levelId,runtinme.isInMainPage);

                // Reward, moves left and bonus are zero on failure. Duration is measured against
                // the current local stable time, not an end time.
                ec.Send(GameEvents.ZGB_SendSettleLevelBi.Create(false,
                        (ZTimeUtils.GetLocalStableTime() - runtinme.startTime),
                        0,
                        0,
                        0,
                        Singleton<ZGameRuntime>.Instance.userData.energyData.curValue,
                        Singleton<ZGameRuntime>.Instance.userData.GetCoins(),
                        runtinme.startTime,
                        runtinme.UUID,
                        runtinme.extraMapData.hasLevelProtect)
                );

                // needRestart true opens the restart dialog and stays in the level flow; false
                // ends the game and goes straight home.
                if (e.needRestart)
                {
                    ZM3GameRestartDialog dialog = ((ZGameDialogBase)Singleton<ZUIManager>.Instance.PushDialog("Game_Lose_Restart_Dialog")) as ZM3GameRestartDialog;
                    dialog.Init(e.levelId);
                    Singleton<ZEventManager>.Instance.Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_fail));
                }
                else
                {
                    Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
                    Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.GameToHome>.Create());
                }
            });


            ec.Listen<GameEvents.EraseTryEndGame>(evt =>
                {
                    // Ending early is always refused by answering false.
                    evt.callback(false);
                }
            );

            ec.Listen<GameEvents.TryPopDialog>(evt =>
            {
                // Shows the congratulation only when the last level was not cleared at entry but
                // is now.
                if (evt.eventType == ZPopDialogLogic.PopEvent.m3_clear && !_isM3ClearedWhenEnter && IsM3Finished())
                {
                    ZCommonMessageDialog dialog = ZCommonMessageDialog.Show(false, true);
                    dialog.titleLabel.SetText("TID_UI_CONGRATULATIONS");
                    dialog.messageLabel.SetText("TID_CODE_LEVEL_COMPLETE");
                    dialog.buttonOneLabel.SetText("TID_UI_OK");
                    // The built dialog is handed back through the event's trigger.
                    evt.trigger(dialog);
                }
            });

            // Exposes the unlimited-energy flag captured at the last level entry; before any entry
            // it is false.
            ec.DefineProperty<GameEvents.EraseGameEnergyStatus>(()=>
            {
                return GameEvents.EraseGameEnergyStatus.Create(_isUnlimitEnergy);
            });
        }

        private static ZEventListenerForEvent<GameEvents.EraseTryEndGame>.EventDelegate agv;


        
        private void TryWatchVide(ZEraseRuntimeData runtimeData,Action<bool,int> callback)
        {
        }

        /// <summary>
        /// Makes one repeatable pass over the booster table: each booster not yet unlocked is
        /// unlocked and granted UnlockNum once the player's level reaches UnlockLevel. Example:
        /// UnlockLevel 5 and UnlockNum 3 at level 5 grants 3, and later calls skip that booster.
        /// </summary>
        private void CheckBoosterUnlock()
        {
            int usLevel = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
            ZM3UserData m3Data = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
            List<ZTableBooster.Entry> tableBoosters = ZTableManager.Instance.GetBooster().entries;
            foreach (var tb in tableBoosters)
            {
                bool isAlreadyUnlocked = m3Data.IsBoosterUnlocked(tb.Id);
                if (!isAlreadyUnlocked)
                {
                    int unlockLevel = tb.UnlockLevel;
                    if (usLevel >= unlockLevel)
                    {
                        m3Data.UnlockBooster(tb.Id);
                        int unlockNum = tb.UnlockNum;
                        m3Data.AddBoosterCount(tb.Id, unlockNum);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the current and finished levels are equal and both match the id of the
        /// last level table row, e.g. last id 300 with both at 300. An empty table counts as not
        /// finished.
        /// </summary>
        private bool IsM3Finished()
        {
            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            int curLevel = userData.GetLevel();
            int finishedLevel = userData.GetFinishedLevel();
            if (curLevel != finishedLevel)
            {
                return false;
            }

            List<ZTableM3Level.Entry> table = ZTableManager.Instance.GetM3Level().entries;
            if (table.Count == 0)
            {
                return false;
            }
            int lastId = table[table.Count - 1].Id;
            return curLevel == lastId;
        }
        
        private bool _isUnlimitEnergy = false;
        private bool _isM3ClearedWhenEnter = false; //记录刚进入m3时是否 全部通过
    }
}
