/*
 * Routes erase messages sent to board elements to the handler that builds each element's reaction.
 * SendMsg reads the message-table row keyed by the element's group string and takes the action
 * named in the message's column. The value "default" picks a handler by element group from one
 * map, and any other value is looked up by name in the second map. Handlers chain erase, modify,
 * animation, cell-blocking, pattern and score entries onto the shared response object, which
 * SendMsg returns to the caller. The query helpers read the same table, and two reserved rows flag
 * which messages spread to other layers or neighbours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{

    public static class ZMsgUtil
    {
        /// <summary>
        /// Signature shared by every handler. A handler returns nothing and only appends to the
        /// response, so SendMsg hands the same response object back to its caller.
        /// </summary>
        public delegate void ZMsgAction(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse rps);

        /// <summary>
        /// Used when the table action is "default". Dictionary.Add throws on a duplicate key, so
        /// each group can be registered once; a duplicate would make the static constructor throw.
        /// </summary>
        private static Dictionary<ZElementGroup, ZMsgAction> _defaultActionMap;
        /// <summary>
        /// Keyed by the literal action string stored in the message table, such as "genBomb" or
        /// "turnSpecial".
        /// </summary>
        private static Dictionary<string, ZMsgAction> _specialActionMap;


        /// <summary>
        /// Reserved row IDs in the message table. Their column values are compared against "true"
        /// by ShouldNotifyOtherLv and ShouldNotifyNeighbor.
        /// </summary>
        private const string GP_NOTIFY_OTHER_LEVEL = "_notify_other_level";
        private const string GP_NOTIFY_NEIGHBOR = "_notify_neighbor";

        /// <summary>
        /// Table action meaning the element accepts the message but reacts with nothing. SendMsg
        /// returns before calling HandleMsg for it.
        /// </summary>
        private const string GP_IGNORE = "ignore";
        private static readonly string TRUE = "true";

        /// <summary>
        /// Fills both maps once, before the first use of this class. The code shown here only reads
        /// them after that.
        /// </summary>
        static ZMsgUtil()
        {
            _defaultActionMap = new Dictionary<ZElementGroup, ZMsgAction>();
            _defaultActionMap.Add(ZElementGroup.EMPTY, Empty);
            _defaultActionMap.Add(ZElementGroup.NORMAL, Normal);
            _defaultActionMap.Add(ZElementGroup.SAND, Sand);
            _defaultActionMap.Add(ZElementGroup.LINE_H, Line_H);
            _defaultActionMap.Add(ZElementGroup.LINE_V, Line_V);
            _defaultActionMap.Add(ZElementGroup.BOMB, Bomb);
            _defaultActionMap.Add(ZElementGroup.COLOR_ERASE, Color_Erase);
            _defaultActionMap.Add(ZElementGroup.SQUARE_ERASE, Square_Erase);

            _defaultActionMap.Add(ZElementGroup.BALLOON, Balloon);
            _defaultActionMap.Add(ZElementGroup.COIN, Coin);
            _defaultActionMap.Add(ZElementGroup.BREAD_MACHINE, BreadMachine);
            _defaultActionMap.Add(ZElementGroup.CIRRUS, Cirrus);
            _defaultActionMap.Add(ZElementGroup.JELLY, Jelly);
            _defaultActionMap.Add(ZElementGroup.TIRE, Tire);
            _defaultActionMap.Add(ZElementGroup.HANOI, Hanoi);
            _defaultActionMap.Add(ZElementGroup.STONE, Stone);
            _defaultActionMap.Add(ZElementGroup.ICE, Ice);
            _defaultActionMap.Add(ZElementGroup.BULB, Bulb);
            _defaultActionMap.Add(ZElementGroup.WOOD, Wood);
            _defaultActionMap.Add(ZElementGroup.DIAMOND, Diamond);
            _defaultActionMap.Add(ZElementGroup.COLLECTION_GEN, CollectionGen);
            _defaultActionMap.Add(ZElementGroup.DISH, Dish);
            _defaultActionMap.Add(ZElementGroup.ENERGY_BOMB, EnergyBomb);
            

            // Special actions override the per-group default. They let one message turn an element
            // into a special, split a square booster into line or bomb effects, or create jam.
            _specialActionMap = new Dictionary<string, ZMsgAction>();
            _specialActionMap.Add(GP_IGNORE, Ignore);
            _specialActionMap.Add("genBomb", GenBomb);
            _specialActionMap.Add("genBombWithoutScore", GenBombWithoutScore);
            _specialActionMap.Add("genLineH", GenLineH);
            _specialActionMap.Add("genLineV", GenLineV);
            _specialActionMap.Add("genColorErase", GenColorErase);
            _specialActionMap.Add("genSquareErase", GenSquareErase);
            _specialActionMap.Add("genJam", GenJam);

            _specialActionMap.Add("turnSpecial", TurnSpecial);

            _specialActionMap.Add("squareLineH", SquareLineH);
            _specialActionMap.Add("squareLineV", SquareLineV);
            _specialActionMap.Add("squareBomb", SquareBomb);


            // 魔法棒+指针交换
            _specialActionMap.Add("magicTurnLineErase", MagicTurnLineErase);

            // 魔法棒+魔法棒交换
            _specialActionMap.Add("magicTurnBombErase", MagicTurnBombErase);
            _specialActionMap.Add("magicTurnSquareErase", MagicTurnSquareErase);
        }

        /// <summary>
        /// Returns rsp untouched when the group has no row, when the message column is empty, when
        /// the action is "ignore", or when e.HandleMsg rejects the message. Otherwise the resolved
        /// handler appends to rsp.
        /// </summary>
        public static ZEraseMsgResponse SendMsg(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow flow,
            ZEraseMsgResponse rsp)
        {
            string group = e.GetGroupString();
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(group);
            ZMsgAction actionHandler = null;

            if (entry != null)
            {
                // Column lookup by message name. An empty or null value means this element group
                // ignores the message entirely.
                string action = entry.GetValue(ptr.msg);

                if (string.IsNullOrEmpty(action))
                {
                    return rsp;
                }

                if (action.Equals("default"))
                {
                    // TryGetValue leaves actionHandler null when the group has no default handler.
                    // That case reaches the error log below.
                    _defaultActionMap.TryGetValue(e.group, out actionHandler);
                }
                else
                {
                    _specialActionMap.TryGetValue(action, out actionHandler);
                }

                // Short-circuit order matters: HandleMsg is never called for "ignore". When
                // HandleMsg returns false, no handler runs, even though the table named one.
                if (action.Equals(GP_IGNORE) || !e.HandleMsg(ptr))
                {
                    return rsp;
                }

                if (actionHandler != null)
                {
                    actionHandler(e, ptr, flow, rsp);
                }
                else
                {
                    // This point is reached only after HandleMsg accepted the message, so the
                    // element has already processed a message that has no handler.
                    UnityEngine.Debug.LogError("No msg action: " + action + ", group: " + e.group);
                }
            }

            return rsp;
        }

        // 返回一个ACTION ID,用于策划查询
        public static string GetMsgAction(ZEraseElement e, string msg)
        {
            // Returns null when the group has no table row. Otherwise it returns the raw column
            // value, which may be empty.
            string group = e.GetGroupString();
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(group);
            if (entry == null)
            {
                return null;
            }

            return entry.GetValue(msg);
        }

        // 该元素能不能处理某消息
        public static bool CanHandleMsg(ZEraseElement e, string msg)
        {
            string action = GetMsgAction(e, msg);
            // Counts "ignore" as handled. CanResponseMsg below excludes it.
            return !string.IsNullOrEmpty(action);
        }

        // 该元素有没有对某消息进行响应 （会返回SPECIAL也算响应）
        public static bool CanResponseMsg(ZEraseElement e, string msg)
        {
            string action = GetMsgAction(e, msg);
            // Example: an action of "ignore" gives CanHandleMsg true and CanResponseMsg false,
            // while "default" gives true for both.
            return !string.IsNullOrEmpty(action) && !string.Equals(GP_IGNORE, action);
        }

        // 某消息是否要通知其他层级元素触发
        public static bool ShouldNotifyOtherLv(string msg)
        {
            // string.Equals is an ordinal, case-sensitive comparison, so only the exact value
            // "true" counts. A null or "True" value gives false.
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(GP_NOTIFY_OTHER_LEVEL);
            string v = entry.GetValue(msg);
            return TRUE.Equals(v);
        }

        // 某消息是否要通知交换元素的四重邻居元素触发
        public static bool ShouldNotifyNeighbor(string msg)
        {
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(GP_NOTIFY_NEIGHBOR);
            string v = entry.GetValue(msg);
            return TRUE.Equals(v);
        }

        // 空格子
        private static void Empty(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // An empty cell is erased with no animation, score or blocking.
            resp.Erase(e);
        }


        private static void Normal(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // The third animation argument is true when the message carries a pattern name other
            // than NONE. The combo round from the flow is passed through to the animation.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.NormalErase(e, 0, ptr.name != PatternName.NONE,
                    bundle.comboEraseRound))
                .AddScore("normal")
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
        }

        private static void Sand(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Above level 1, sand steps down to the enum name just before its own; at level 1 or
            // below it is erased. This relies on sand levels being consecutive enum values.
            if (e.level > 1)
            {
                ZElementName n = (ZElementName) (uint) e.name - 1;
                resp.Modify(e, n, 0, bundle.prefinedAnim.SandLevelDown);
            }
            else
            {
                resp.Erase(e).Animate(bundle.prefinedAnim.SandErase(e));
            }
        }

        private static void Line_H(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // min and max are assigned by EraseH inside Pattern. Animate's arguments are evaluated
            // after Pattern returns, so moving Animate before Pattern would read unassigned
            // locals.
            ZCoordinate min;
            ZCoordinate max;
            // The cell stays blocked for the minimum line block plus the line wait time. Example:
            // 4 + 6 gives 10 segments.
            resp.Erase(e)
                .BlockCell(e.coordinate,
                    (int) (ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG +
                           ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG))
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out min, out max, ptr.hasJam))
                .Animate(bundle.prefinedAnim.LineHErase(e, min, max, -1))
                .AddScore("eraseStripe");
        }

        private static void Line_V(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            ZCoordinate min;
            ZCoordinate max;
            // Vertical twin of Line_H. The same out-parameter order applies: EraseV fills min and
            // max before LineVErase reads them.
            resp.Erase(e)
                .BlockCell(e.coordinate,
                    (int) (ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG +
                           ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG))
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out min, out max, ptr.hasJam))
                .Animate(bundle.prefinedAnim.LineVErase(e, min, max, -1))
                .AddScore("eraseStripe");
        }

        private static void Bomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // The bomb pattern comes from EraseBomb around the bomb's coordinate, with jam
            // spreading when the message carries jam.
            resp.Erase(e)
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG)
                .Animate(bundle.prefinedAnim.BomnErase(e))
                .Pattern(ZPatternHelper.EraseBomb(bundle.eraseMap, e.coordinate, ptr.hasJam))
                .AddScore("eraseBomb");
        }

        private static void Color_Erase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // EraseColor fills the hit points, their per-point times and segments, and maxTime.
            // The element's cell is then blocked for maxTime, so it stays occupied until the last
            // hit finishes.
            ZCoordinate[] points = null;
            uint[] times;
            uint[] segs;
            uint maxTime;
            resp.Erase(e)
                .Pattern(ZPatternHelper.EraseColor(bundle.eraseMap, e, e, ptr.hasJam, out points, out times,
                    out segs, out maxTime))
                .BlockCell(e.coordinate, (int) maxTime)
                .Animate(bundle.prefinedAnim.MagicErase(e, e, points, times, segs, maxTime))
                .AddScore("eraseMagic");
        }

        private static void Square_Erase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            List<ZCoordinate> points;
            // Builds the square pattern first. msg may be null, in which case no must-erase set is
            // built.
            ZEraseMsg msg = ZPatternHelper.EraseSquare(bundle.eraseMap, e, out points,
                0, null);

            // The jam area is built from the same point list, so it matches the square's
            // footprint.
            ZEraseMsg jam =
                ZPatternHelper.CreateJamArea(bundle.eraseMap, e.coordinate, 0, points, ptr.hasJam, e.coordinate);


            HashSet<ZCoordinate> mustEraseSet = null;
            if (msg != null)
            {
                // The second constructor argument is the equality comparer used for the set.
                mustEraseSet =
                    new HashSet<ZCoordinate>(msg.elements, ZCoordinate.zero);
            }

            // Asks for one extra target cell. When jam is being created, the picker is told so
            // through the final flag.
            List<ItemSpadeTarget> spadeTargets =
                ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap,
                    1, bundle, mustEraseSet, jam != null);

            ZCoordinate spadeTarget = ZCoordinate.invalid;

            // Only the first returned target is used. It is also recorded on the flow, so later
            // handlers in the same tick can see it.
            if (spadeTargets.Count >= 1)
            {
                spadeTarget = spadeTargets[0].co;
                bundle.spadeTarget.Add(spadeTarget);
            }

            // Queues a clear of the recorded targets for the next tick. This is queued even when
            // no target was added.
            bundle.timeline.InsertNextTickSegment(bundle, () => { bundle.spadeTarget.Clear(); });
            // The NoEffectErase flag is true only when a target was found. FlyPlane receives
            // ZCoordinate.invalid when none was found.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.SmallCrossErase(e))
                .Animate(bundle.prefinedAnim.FlyPlane(e, "fx_cross_extra", spadeTarget, bundle))
                .Animate(bundle.prefinedAnim.NoEffectErase(e, spadeTarget != ZCoordinate.invalid))
                .Pattern(msg)
                .Pattern(jam)
                .AddScore("eraseSquare");


            // Second stage: erase the single target cell once the plane arrives, blocking it for
            // Square_Plane_Seg segments.
            if (spadeTargets.Count >= 1)
            {
                uint seg = ZEraseConfig.segConfig.Square_Plane_Seg;
                resp.Pattern(ZPatternHelper.EraseSquareSquare_SingleCell(bundle.eraseMap,
                    spadeTargets[0].co, seg));

                ZEraseElement obj =
                    bundle.eraseMap.GetElement(spadeTarget, ZElementLayer.OBJECT, ZCellShape.CENTER);
                if (obj != null)
                {
                    // A multi-cell object at the target blocks every cell it covers, not just the
                    // target coordinate.
                    foreach (ZCoordinate at in obj.GetCoordinates())
                    {
                        resp.BlockCell(at, (int) seg);
                    }
                }
                else
                {
                    resp.BlockCell(spadeTarget, (int) seg);
                }

                // Jam spreads to the target when either the message or the booster's own cell
                // carries jam.
                bool createJam = ptr.hasJam || bundle.eraseMap.GetCell(e.coordinate).hasJam;

                if (createJam && spadeTarget != ZCoordinate.invalid)
                {
                    ZEraseMsg createJamOnSpadeTarget =
                        ZPatternHelper.CreateEraseMsg("create_jam", new ZCoordinate[] {spadeTarget},
                            seg, 0);
                    resp.Pattern(createJamOnSpadeTarget);
                }
            }
            else
            {
                Debug.LogError("Square_Erase");
            }
        }

        private static void Balloon(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Balloon is erased with an effect, blocked for the common erase time, and scored like
            // a normal element.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_balloon", 0, "m_sandbag"))
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                .AddScore("normal");
        }

        private static void Coin(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Like Balloon, except the coin animation changes in bonus mode.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.CoinErase(e, bundle.isInBonusMode))
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                .AddScore("normal");
        }

        private static void BreadMachine(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // The bread machine is not erased; each hit adds a BREAD target with a collect
            // animation.
            resp.Target(ZElementName.BREAD)
                .Animate(bundle.prefinedAnim.BreadCollect(e));
        }

        private static void Cirrus(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Multi-level blocker: a name above CIRRUS_L1 steps down one enum value per hit, and
            // at L1 it is erased. Example: L3 becomes L2, then L1, then it is removed.
            if ((uint) e.name > (uint) ZElementName.CIRRUS_L1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyCirrus);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_CIRRUS1", 0, "m_window"));
            }
        }

        private static void Jelly(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same step-down rule as Cirrus, bounded by JELLY_L1.
            if ((uint) e.name > (uint) ZElementName.JELLY_L1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyJelly);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "Fx_ice_A", 0, "m_ice"));
            }
        }

        private static void Tire(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Tire has a single level and is erased with its effect.
            resp.Erase(e).Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_TIRE", 0, "m_tire"))
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
        }

        private static void Hanoi(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same step-down rule, bounded by HANOI_L1.
            if ((uint) e.name > (uint) ZElementName.HANOI_L1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyHanoi);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_HANOI1", 0, "m_hanno"));
            }
        }

        private static void Stone(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same step-down rule, bounded by STONE_L1. The final erase effect starts after a 0.2
            // delay argument.
            if ((uint) e.name > (uint) ZElementName.STONE_L1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyStone);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_obj_stone1", 0.2f, "m_stone"));
            }
        }

        private static void Ice(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same step-down rule, bounded by ICE_1.
            if ((uint) e.name > (uint) ZElementName.ICE_1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyIce);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_fengmi_A", 0f, "m_honey"));
            }
        }

        private static void Bulb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same step-down rule, bounded by BULB_1. The final erase reuses the normal erase
            // animation.
            if ((uint) e.name > (uint) ZElementName.BULB_1)
            {
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0, bundle.prefinedAnim.ModifyBulb);
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.NormalErase(e, 0, false, 1));
            }
        }

        private static void Wood(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            if ((uint) e.name > (uint) ZElementName.WOOD_1)
            {
                // Modify runs without its own animation. The effect name is built from e.level as
                // read at this point, e.g. level 3 gives "fx_wood_3".
                resp.Modify(e, (ZElementName) (uint) e.name - 1, 0)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_wood_" + (e.level), 0, "m_wood"));
            }
            else
            {
                resp.Erase(e).BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_wood_1", 0.2f, "m_wood"));
            }
        }

        private static void Diamond(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // The diamond is erased and its cell blocked for the diamond's own minimum segment
            // count.
            resp.Erase(e).Animate(bundle.prefinedAnim.NormalErase(e, 0, false, 1))
                .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.DIAMOND_ERASE_MIN_BLOCK_SEG);
        }

        /// <summary>
        /// Shared by the gen* actions. The element at the pattern centre becomes the special nm,
        /// and every other matched element is erased and animated toward the centre. Nothing
        /// happens once bonus time has reached its maximum.
        /// </summary>
        private static void GenByPattern(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZElementName nm, ZEraseMsgResponse resp, bool genScore = true)
        {
            if (bundle.IsBonusTimeReachMax())
            {
                return;
            }

            if (ptr.center == e.coordinate)
            {
                // GenSpecial marks this modify as creating a special. The score is added only for
                // the centre element, so one match scores once.
                resp.Modify(e, nm, 0, bundle.prefinedAnim.CombieTurnSpecial, true)
                    .GenSpecial();

                if (genScore)
                {
                    GenScore(nm, resp);
                }
            }
            else
            {
                resp.Erase(e).Animate(bundle.prefinedAnim.CombieToSpecial(e, ptr.center));
            }
        }

        private static void GenScore(ZElementName n, ZEraseMsgResponse r)
        {
            // Only the five special names below have a generation score. Any other name throws, so
            // a new gen action needs a case here.
            switch (n)
            {
                case ZElementName.LINE_H:
                case ZElementName.LINE_V:
                    r.AddScore("genStripe");
                    break;
                case ZElementName.BOMB:
                    r.AddScore("genBomb");
                    break;
                case ZElementName.COLOR_ERASE:
                    r.AddScore("genMagic");
                    break;
                case ZElementName.SQUARE_ERASE:
                    r.AddScore("genSquare");
                    break;
                default:
                    throw new Exception(n.ToString());
            }
        }

        /// <summary>
        /// Registered so that the "ignore" lookup succeeds. SendMsg returns before reaching it
        /// anyway.
        /// </summary>
        private static void Ignore(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse rsp)
        {
        }

        private static void GenBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.BOMB, resp);
        }

        private static void GenLineH(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.LINE_H, resp);
        }

        private static void GenBombWithoutScore(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Unlike GenBomb, this skips GenByPattern: there is no bonus-limit check, no centre
            // test and no score. Each element receiving it becomes a bomb.
            resp.Modify(e, ZElementName.BOMB, 0, bundle.prefinedAnim.ModifyBooster);
        }

        private static void GenLineV(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.LINE_V, resp);
        }

        private static void GenColorErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.COLOR_ERASE, resp);
        }

        private static void GenSquareErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.SQUARE_ERASE, resp);
        }

        private static void GenJam(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow flow, ZEraseMsgResponse resp)
        {
            // Jam is generated only where the cell has no sand-layer element at its centre.
            if (flow.eraseMap.GetElement(e.coordinate, ZElementLayer.SAND, ZCellShape.CENTER) == null)
            {
                resp.Gen(e.coordinate, ZElementName.JAM, 0);
            }
        }

        private static void TurnSpecial(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // arr and weights are paired by index, so their order must stay aligned.
            ZElementName[] arr = new ZElementName[]
            {
                ZElementName.LINE_H, ZElementName.LINE_V, ZElementName.BOMB
            };

            // Weights come from game-config row 1. Example: weights 1, 1, 2 give the bomb half the
            // picks.
            ZTableGameConfig.Entry gameConfig = ZTableManager.Instance.GetGameConfigByID(1);
            int[] weights = new int[]
            {
                gameConfig.M3ResStepLineH, gameConfig.M3ResStepLineV, gameConfig.M3ResStepBomb
            };

            ZElementName rand = ZEraseRandom.RandomElementByWeight(arr, weights);
            resp.Modify(e, rand, 0, bundle.prefinedAnim.BonusModeTurnSpecial)
                .AddScore("bonus_time");
        }

        private static void CollectionGen(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Above level 1, the generator steps down to the ID just before its table entry's ID
            // and stops there.
            ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(e.name);

            if (entry.Level > 1)
            {
                resp.Modify(e, (ZElementName) (uint) entry.Id - 1, 0, bundle.prefinedAnim.CollectionGenModify);
                return;
            }

            // A coordinate already chosen on the flow takes priority. Otherwise one is picked near
            // the generator.
            ZCoordinate coordinate = bundle.collectionGen;
            if (coordinate == ZCoordinate.invalid)
            {
                coordinate = ZMapPickeUtil.CollectionGen(bundle.eraseMap, e.coordinate);
            }

            // targetName stays NULL for any generator name other than the three level-1 names.
            ZElementName targetName = ZElementName.NULL;
            if (e.name == ZElementName.COLLECTION1_GEN1)
            {
                targetName = ZElementName.COLLECTION1;
            }
            else if (e.name == ZElementName.COLLECTION2_GEN1)
            {
                targetName = ZElementName.COLLECTION2;
            }
            else if (e.name == ZElementName.COLLECTION3_GEN1)
            {
                targetName = ZElementName.COLLECTION3;
            }

            if (coordinate != ZCoordinate.invalid)
            {
                ZEraseElement collection =
                    bundle.eraseMap.GetElement(coordinate, ZElementLayer.OBJECT, ZCellShape.CENTER);

                int seg = 0;
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.Collection_Min_Block_Seg)
                    .Animate(bundle.prefinedAnim.CollectionGen(e, coordinate, targetName, out seg))
                    ;

                // Converts the animation's segment count to seconds. Example: 12 segments at 0.05
                // seconds per segment gives a 0.6-second delay before the collection changes.
                float delay = seg * ZEraseConfig.segConfig.SecPerSeg;
                resp.Modify(collection, targetName, delay)
                    .BlockCell(collection.coordinate, seg);
            }
            else
            {
                // When no spot is found, the generator itself turns into the collection item.
                resp.Modify(e, targetName, 0, bundle.prefinedAnim.CollectionGenModify);
            }
        }

        private static void Dish(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The level is kept as a common value on the element and decremented directly, outside
            // the response. The response only records the PLANT target and the animation.
            int level = e.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
            if (level > 1)
            {
                resp.Target(ZElementName.PLANT)
                    .Animate(bundle.prefinedAnim.DishErase(e, 0));
                e.SetCommonValue(ZEraseElement.CommonIntKey.LEVEL, level - 1);
            }
            else
            {
                resp.Erase(e)
                    .Target(ZElementName.PLANT)
                    .Animate(bundle.prefinedAnim.DishErase(e, 0));
            }
        }

        private static void EnergyBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // At zero energy the bomb fires a full cross. Any cirrus on the same cell is erased
            // first, and jam spreads if any affected element already has jam.
            if (e.energy == 0)
            {
                bool hasJam = ZPatternHelper.HasJamsInElements(bundle.eraseMap, e);

                // 直接会消
                ZEraseElement cirrus = bundle.eraseMap.GetElement(e.coordinate, ZElementLayer.CIRRUS,
                    ZCellShape.CENTER);
                if (cirrus != null)
                {
                    resp.Erase(cirrus).BlockCell(cirrus.coordinate, (int) ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                        .Animate(bundle.prefinedAnim.EraseWithFx(cirrus, "FX_CIRRUS1", 0, "m_window"));
                }

                // Both out pairs are filled by the Pattern calls before the line animations read
                // them. The vertical erase passes an extra true argument, which the horizontal one
                // does not.
                ZCoordinate hmin, hmax, vmin, vmax;
                resp.Erase(e)
                    .Animate(bundle.prefinedAnim.IncreaseEnergy(e, 0))
                    .Animate(bundle.prefinedAnim.NormalErase(e, 0, false, 1))
                    .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out hmin, out hmax, hasJam))
                    .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out vmin, out vmax, hasJam, true))
                    .Animate(bundle.prefinedAnim.LineHErase(e, hmin, hmax, e.color))
                    .Animate(bundle.prefinedAnim.LineVErase(e, vmin, vmax, e.color));
            }
            else if (e.energy > 0)
            {
                // Positive energy only plays the energy animation; nothing is erased.
                resp.Animate(bundle.prefinedAnim.IncreaseEnergy(e, 0));
            }
            else
            {
                Debug.LogError("能量值小于0！出问题了");
            }
        }

        private static void SquareLineH(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            ZCoordinate min;
            ZCoordinate max;
            // Same as Line_H, but the element is not erased and the block time omits the wait
            // segments.
            resp.BlockCell(e.coordinate,
                    (int) (ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG))
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out min, out max, ptr.hasJam))
                .Animate(bundle.prefinedAnim.LineHErase(e, min, max, -1))
                .AddScore("eraseStripe");
        }

        private static void SquareLineV(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            ZCoordinate min;
            ZCoordinate max;
            // Vertical counterpart of SquareLineH, again without erasing the element itself.
            resp.BlockCell(e.coordinate,
                    (int) (ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG))
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out min, out max, ptr.hasJam))
                .Animate(bundle.prefinedAnim.LineVErase(e, min, max, -1))
                .AddScore("eraseStripe");
        }

        private static void SquareBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Bomb pattern and score without erasing the element, used when a square booster
            // triggers a bomb effect.
            resp.BlockCell(e.coordinate, (int) ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG)
                .Animate(bundle.prefinedAnim.BomnErase(e))
                .Pattern(ZPatternHelper.EraseBomb(bundle.eraseMap, e.coordinate, ptr.hasJam))
                .AddScore("eraseBomb");
        }

        private static void MagicTurnLineErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // A result above zero picks LINE_H; otherwise it picks LINE_V.
            int rand = ZEraseRandom.Range(0, 2);
            ZElementName nm = rand > 0 ? ZElementName.LINE_H : ZElementName.LINE_V;
            resp.Modify(e, nm, 0, bundle.prefinedAnim.MagicTurnElement);
        }

        private static void MagicTurnBombErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Turns the element into a bomb with the magic-turn animation and no score.
            resp.Modify(e, ZElementName.BOMB, 0, bundle.prefinedAnim.MagicTurnElement);
        }

        private static void MagicTurnSquareErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle,
            ZEraseMsgResponse resp)
        {
            // Turns the element into a square booster the same way.
            resp.Modify(e, ZElementName.SQUARE_ERASE, 0, bundle.prefinedAnim.MagicTurnElement);
        }
    }
}
