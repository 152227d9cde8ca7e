/*
 * Runs an erase game session in response to events on the shared event component. A start event
 * builds the runtime data, a hidden game dialog and a map controller, then publishes the
 * controller on ZEraseManager. An end event tears all of these down and resets the shared pools
 * and tweens. While a controller exists, incoming EraseAction events are filtered by a bit mask
 * and routed to it. Unity's Update and FixedUpdate calls are forwarded to the controller.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TaldaVel
{
    public class ZEraseLogic : ZLogicBase
    {
        private ZEraseGameDialog _gameDialog;
        private ZEraseRuntimeData _runtime;
        private ZEraseMapController _eraseController;
        /// <summary>
        /// An action passes only when its type's value shares a bit with this mask; 0xf covers the
        /// four lowest bits. It is restored at game end.
        /// </summary>
        private uint _eraseActionMask = 0xf;

        protected override void registerEvents()
        {
            ZGameEventComponent ec = GetEventComp();
            ec.Listen<GameEvents.EraseStartGame>((evt) =>
            {
                Singleton<ZUIManager>.Instance.ClearDialogs();
                Resources.UnloadUnusedAssets();


                // The runtime data is built first because the controller created below takes it.
                _runtime = new ZEraseRuntimeData(evt.levelId, evt.mapDatas, evt.usedItems, evt.extraData);

                var game_config = ZTableManager.Instance.GetGameConfigByID(1);
                int open_level = game_config.M3EnergyOpenLevel;
                if (evt.levelId == open_level)
                {
                    // On the level that opens energy, the score starts at one less than the
                    // configured maximum.
                    _runtime.IncreaseScore(game_config.M3MaxEnergy - 1);
                }

                _gameDialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Dialog", null) as ZEraseGameDialog;
                _gameDialog.SetVisible(false);

                // A non-null controller is what marks the game as running for IsInGame,
                // EraseAction and the update forwarding.
                _eraseController = new ZEraseMapController(_runtime, _gameDialog, evt.isEditor);


                _eraseController.Start();
                

                Singleton<ZEraseManager>.Instance.eraseController = _eraseController;
            });

            ec.Listen<GameEvents.EraseEndGame>((evt) =>
            {
                Singleton<ZUIManager>.Instance.ClearDialogs();

                if (_eraseController != null)
                {
                    _eraseController.Release();
                    _eraseController = null;
                }

                Singleton<ZEraseManager>.Instance.eraseController = null;

                _eraseActionMask = 0xf;

                Singleton<ZEraseElementPool>.Instance.Clear();
                ZErasePool.Instance.Clear();
                ZPatternHelper.Reset();

                GetEventComp().Send(ZGameEventBase<GameEvents.CloseTip>.Create());
                // False kills running tweens without jumping them to their end values.
                DOTween.KillAll(false);
            });

            ec.Listen<GameEvents.EraseSetActionAllowed>((evt) =>
            {
                _eraseActionMask = evt.mask;
            });

            ec.Listen<GameEvents.IsInGame>((evt) =>
            {
                evt.callback(_eraseController != null);
            });

            ec.Listen<GameEvents.EraseAction>((evt) =>
            {
                if(_eraseController != null)
                {
                    if((_eraseActionMask & (uint)evt.eventType) == 0)
                    {
                        Debug.LogWarning(evt.eventType.ToString() + " is blocked by action mask!");
                        return;
                    }

                    if (evt.eventType == ZEraseActionType.DRAG)
                    {
                        List<ZCoordinate> coordinates = new List<ZCoordinate>();
                        coordinates.Add(evt.coordinate);
                        // The second entry is the target cell, one step in the drag direction.
                        coordinates.Add(evt.coordinate + evt.direction);
                        if (_eraseController.isEditor)
                        {
                            _eraseController.DragElement(evt.coordinate, evt.direction);
                        }
                        else
                        {
                            // Outside the editor, the drag is applied only once the validity check
                            // reports both cells as allowed.
                            ec.Send(GameEvents.IsCoordsValidInFTE.Create(coordinates, (isValid) =>
                            {
                                if (isValid)
                                    _eraseController.DragElement(evt.coordinate, evt.direction);
                            }));
                        }
                    }
                    else if (evt.eventType == ZEraseActionType.DOUBLE_TAP)
                    {
                        _eraseController.DoubleTapElement(evt.coordinate);
                    }
                    else if (evt.eventType == ZEraseActionType.TAP)
                    {
                        string boosterUUID;
                        bool res = _eraseController.BoosterTapElement(evt.coordinate, out boosterUUID);
                        if(res)
                        {
                            GetEventComp().Send(GameEvents.UseBoosterItemDone.Create(true, boosterUUID));
                        }

                        // The dialog is told the outcome for any named booster, whether the tap
                        // succeeded or failed.
                        if(!string.IsNullOrEmpty(boosterUUID))
                        {
                            _gameDialog.FinishBooster(boosterUUID, res);
                        }
                    }
                }
            });

            ec.Listen<GameEvents.EraseIncreaseMove>((evt) =>
            {
                // The same amount is added as moves in MOVE mode and as time in any other mode.
                if(_runtime.mode == ZMapMode.MOVE)
                {
                    _runtime.AddMove(evt.move);
                }
                else
                {
                    _runtime.AddTime(evt.move);
                }
                
                _eraseController.Restart(evt.booster);
            });
        }

        void Update()
        {
            if(_eraseController != null)
            {
                _eraseController.Update();
            }
        }

        void FixedUpdate()
        {
            if(_eraseController != null)
            {
                _eraseController.FixedUpdate();
            }
        }
    }

}
