/*
 * Event classes for the erase game. They cover level setup and start, player actions, element
 * effects, end and failure reports, and settings for allowed actions and energy. Each is a
 * ZGameEventBase subclass whose Create fills the public fields from its arguments. Two factories
 * serve start events, and the one building an action mask combines several values into a single
 * field.
 */
using System;
using UnityEngine;
using TaldaVel;

namespace GameEvents
{
    ///Erase
    public class ErasePlayLevel : ZGameEventBase<ErasePlayLevel>
    {
        public int levelId;
        public string[] usedItems;
        public ZEraseMapData[] eraseMapDatas;

        /// <summary>
        /// Parameters arrive as levelId, map data, used items, not in field order. Both arrays are
        /// stored by reference, so later edits by the caller show through to listeners.
        /// </summary>
        public static ErasePlayLevel Create(int levelId, ZEraseMapData[] eraseMapDatas, string[] usedItems)
        {
            var ret = ZGameEventBase<ErasePlayLevel>.Create();
            ret.levelId = levelId;
            ret.eraseMapDatas = eraseMapDatas;
            ret.usedItems = usedItems;
            return ret;
        }
    }

    public class ErasePrepare : ZGameEventBase<ErasePrepare>
    {
        public int levelId;

        public static ErasePrepare Create(int levelid)
        {
            var ret = ZGameEventBase<ErasePrepare>.Create();
            ret.levelId = levelid;
            return ret;
        }
    }

    public class EraseStartGame : ZGameEventBase<EraseStartGame>
    {
        public int levelId;
        public ZEraseMapData[] mapDatas;
        public ZEraseMapExtraData extraData;
        public string[] usedItems;
        public bool isEditor;

        /// <summary>
        /// Normal start: isEditor is false (a pooled event may have been an editor start).
        /// </summary>
        public static EraseStartGame Create(int levelId, ZEraseMapData[] mapDatas, ZEraseMapExtraData extraData, string[] usedItems) {
            var e = ZGameEventBase<EraseStartGame>.Create();
            e.isEditor = false;
            e.levelId = levelId;
            e.mapDatas = mapDatas;
            e.extraData = extraData;
            e.usedItems = usedItems;
            return e;
        }
        /// <summary>
        /// Wraps the single mapData in a one-element array so listeners read mapDatas the same way
        /// for both kinds of start. extraData is null here, so editor-start listeners must not rely
        /// on it.
        /// </summary>
        public static EraseStartGame CreateEditor(int levelId, ZEraseMapData mapData, string[] usedItems) {
            var e = ZGameEventBase<EraseStartGame>.Create();
            e.levelId = levelId;
            e.mapDatas = new ZEraseMapData[] { mapData };
            e.extraData = null;
            e.usedItems = usedItems;
            e.isEditor = true;
            return e;
        }
    }

    public class EraseLevelOperated : ZGameEventBase<EraseLevelOperated>
    {
        public EraseLevelOperated() { }
    }

    public class EraseEndGame : ZGameEventBase<EraseEndGame>
    {
        public EraseEndGame() { }
    }

    public class EraseGameFinish : ZGameEventBase<EraseGameFinish>
    {
        public ZEraseRuntimeData runtime;
        public bool success;

        /// <summary>
        /// runtime and success are stored independently, so the sender alone decides the outcome
        /// that listeners see.
        /// </summary>
        public static EraseGameFinish Create(ZEraseRuntimeData runtime, bool success) {
            var e = ZGameEventBase<EraseGameFinish>.Create();
            e.runtime = runtime;
            e.success = success;
            return e;
        }
    }

    public class EraseTryEndGame : ZGameEventBase<EraseTryEndGame>
    {
        public ZEraseRuntimeData runtime;
        public System.Action<bool> callback;
        /// <summary>
        /// callback carries a bool back from a listener, since dispatch callbacks cannot return a
        /// value. With no registered listener it is never called.
        /// </summary>
        public static EraseTryEndGame Create(ZEraseRuntimeData runtime, System.Action<bool> callback)
        {
            var ret = ZGameEventBase<EraseTryEndGame>.Create();
            ret.runtime = runtime;
            ret.callback = callback;
            return ret;
        }
    }

    public class EraseAction : ZGameEventBase<EraseAction>
    {
        public ZEraseActionType eventType;
        public ZCoordinate coordinate;
        public ZDirection direction;

        /// <summary>
        /// The parameters tp and position go into eventType and coordinate. All three values are
        /// stored without validation.
        /// </summary>
        public static EraseAction Create(ZEraseActionType tp, ZCoordinate position, ZDirection direction)
        {
            var ret = ZGameEventBase<EraseAction>.Create();
            ret.eventType = tp;
            ret.coordinate = position;
            ret.direction = direction;
            return ret;
        }
    }

    /// <summary>
    /// EraseMagicExplore and EraseCoinExplore have identical payloads, and only the type tells
    /// listeners apart.
    /// </summary>
    public class EraseMagicExplore : ZGameEventBase<EraseMagicExplore>
    {
        public ZEraseElement element;

        public static EraseMagicExplore Create(ZEraseElement element)
        {
            var ret = ZGameEventBase<EraseMagicExplore>.Create();
            ret.element = element;
            return ret;
        }
    }

    public class EraseCoinExplore : ZGameEventBase<EraseCoinExplore>
    {
        public ZEraseElement element;

        public static EraseCoinExplore Create(ZEraseElement element)
        {
            var ret = ZGameEventBase<EraseCoinExplore>.Create();
            ret.element = element;
            return ret;
        }
    }

    public class EraseBoosterItemExpanded : ZGameEventBase<EraseBoosterItemExpanded>
    {
        public EraseBoosterItemExpanded() { }
    }

    public class EraseGameFailed : ZGameEventBase<EraseGameFailed>
    {
        public int levelId;
        public bool needRestart;

        public static EraseGameFailed Create(int levelId, bool needRestart)
        {
            var ret = ZGameEventBase<EraseGameFailed>.Create();
            ret.levelId = levelId;
            ret.needRestart = needRestart;
            return ret;
        }
    }

    public class EraseWaitForInput : ZGameEventBase<EraseWaitForInput>
    {
        public EraseWaitForInput()
        {
        }
    }

    public class EraseIncreaseMove : ZGameEventBase<EraseIncreaseMove>
    {
        public int move;
        public string[] booster;

        /// <summary>
        /// move and booster are stored as given. The array is shared with the caller, not copied.
        /// </summary>
        public static EraseIncreaseMove Create(int move, string[] booster)
        {
            var ret = ZGameEventBase<EraseIncreaseMove>.Create();
            ret.move = move;
            ret.booster = booster;
            return ret;
        }
    }

    public class EraseIncreaseTargetDisplay : ZGameEventBase<EraseIncreaseTargetDisplay>
    {
        public ZLvTarget target;

        public static EraseIncreaseTargetDisplay Create(ZLvTarget target)
        {
            var ret = ZGameEventBase<EraseIncreaseTargetDisplay>.Create();
            ret.target = target;
            return ret;
        }
    }

    public class EraseSetActionAllowed : ZGameEventBase<EraseSetActionAllowed>
    {
        public uint mask;

        /// <summary>
        /// Builds mask by OR-ing each action's uint value, so the result identifies actions only if
        /// the enum values are distinct bits. With values 1 and 4 the mask is 5. A repeated action
        /// changes nothing, an empty array gives 0, and a null array throws NullReferenceException
        /// in the foreach.
        /// </summary>
        public static EraseSetActionAllowed Create(ZEraseActionType[] actions)
        {
            var ret = ZGameEventBase<EraseSetActionAllowed>.Create();
            // Starts from 0 before OR-ing, so the mask reflects only the given actions.
            ret.mask = 0;
            foreach (var act in actions) {
                ret.mask |= (uint)act;
            }
            return ret;
        }
    }

    public class EraseGameEnergyStatus : ZGameEventBase<EraseGameEnergyStatus>
    {
        public bool isUnlimited;

        public static EraseGameEnergyStatus Create(bool status)
        {
            // The argument status is stored as isUnlimited.
            var ret = ZGameEventBase<EraseGameEnergyStatus>.Create();
            ret.isUnlimited = status;

            return ret;
        }
    }
}
