/*
 * Builds ZEraseMsg objects that describe erase effects on the board. Each factory fills in a
 * message name, target coordinates, a center, a shape, a start delay (segDelay) and a length
 * (segCount), measured in timeline segments. Line, bomb, color, square, super bomb, full screen
 * and three-line builders derive each cell's delay from its distance to the origin plus config
 * values, so farther cells start later. Most multi-message builders tag their erase messages with
 * one group id drawn from a static counter that GetUniqueId advances and Reset rewinds. Jam (果冻)
 * messages are added beside erase messages when the caller asks for them or the origin cell
 * already holds a jam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{

    public static class ZPatternHelper
    {
        /// <summary>
        /// Static counter shared by every builder in this class, so ids keep rising across
        /// unrelated calls until Reset runs.
        /// </summary>
        private static uint G_id = 0;

        /// <summary>
        /// Pre-increments before returning, so the first id after start-up or after Reset is 1.
        /// </summary>
        public static uint GetUniqueId()
        {
            return ++G_id;
        }

        /// <summary>
        /// After this, the next GetUniqueId call returns 1 again, so ids handed out before the
        /// reset can repeat.
        /// </summary>
        public static void Reset()
        {
            G_id = 0;
        }

        /// <summary>
        /// Generic builder that leaves group_id, center and shape at their defaults; callers that
        /// need grouping set group_id on the result afterwards.
        /// </summary>
        public static ZEraseMsg CreateEraseMsg(string msg, ZCoordinate[] elements, uint segDelay = 0, uint segCount = 0)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = msg;
            em.elements = elements;
            em.segDelay = segDelay;
            em.segCount = segCount;
            return em;
        }

        /// <summary>
        /// Single-cell notify message centered on the given cell, grouped under the id supplied by
        /// the caller rather than a fresh one.
        /// </summary>
        public static ZEraseMsg SameLevelPattern(ZCoordinate co, uint msgGroupId)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.group_id = msgGroupId;
            em.msg = "other_level_notify";
            em.elements = new ZCoordinate[] {co};
            em.center = co;
            em.shape = ZCellShape.CENTER;
            return em;
        }

        /// <summary>
        /// The array follows the HashSet's enumeration order, not any board order, and center is
        /// left at its default.
        /// </summary>
        public static ZEraseMsg NeighborPattern(HashSet<ZCoordinate> cos, uint msgGroupId)
        {
            ZCoordinate[] coordinates = new ZCoordinate[cos.Count];
            cos.CopyTo(coordinates);
            ZEraseMsg em = new ZEraseMsg();
            em.group_id = msgGroupId;
            em.msg = "neighbor_notify";
            em.elements = coordinates;
            em.shape = ZCellShape.CENTER;
            return em;
        }

        /// <summary>
        /// A side is kept only when its cell's MsgTarget for swap at the center shape is that very
        /// element (reference comparison), so a side whose cell answers with another element is
        /// dropped. Returns null when neither side qualifies; hasJam is true if either cell holds a
        /// jam.
        /// </summary>
        public static ZEraseMsg SwapPattern(ZEraseMap map, ZEraseElement from, ZEraseElement to)
        {
            var cos = new List<ZCoordinate>();

            ZEraseCell cFrom = map.GetCell(from.coordinate);
            ZEraseElement eFrom = cFrom.MsgTarget("swap", ZCellShape.CENTER);
            if (eFrom == from)
            {
                cos.Add(from.coordinate);
            }

            ZEraseCell cTo = map.GetCell(to.coordinate);
            ZEraseElement eTo = cTo.MsgTarget("swap", ZCellShape.CENTER);
            if (eTo == to)
            {
                cos.Add(to.coordinate);
            }

            if (cos.Count <= 0)
                return null;

            ZEraseMsg em = new ZEraseMsg();
            em.msg = "swap";
            em.hasJam = cFrom.hasJam || cTo.hasJam;
            em.elements = cos.ToArray();

            return em;
        }

        /// <summary>
        /// Variant that does not consult the map: it always lists both coordinates and uses the
        /// first element as center.
        /// </summary>
        public static ZEraseMsg SwapPattern(ZEraseElement ef, ZEraseElement et)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "swap";
            em.elements = new ZCoordinate[] {ef.coordinate, et.coordinate};
            em.center = ef.coordinate;
            em.shape = ZCellShape.CENTER;

            return em;
        }

        public static ZEraseMsg DoubleTapPattern(ZCoordinate c)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "double_tap";
            em.elements = new ZCoordinate[] { c };
            em.center = c;
            em.shape = ZCellShape.CENTER;
            return em;
        }

        /// <summary>
        /// Base for every jam message here: the cells become elements, center marks the origin,
        /// delay becomes segDelay and segCount stays at its default.
        /// </summary>
        public static ZEraseMsg CreateJamPattern(ZCoordinate[] cos, ZCoordinate center, uint delay = 0)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "create_jam";
            em.elements = cos;
            em.center = center;
            em.shape = ZCellShape.CENTER;
            em.segDelay = delay;
            return em;
        }

        /// <summary>
        /// Single-cell tap message whose start is pushed back by delay segments.
        /// </summary>
        public static ZEraseMsg SpadeTapPattern(ZCoordinate c, uint delay)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "spade_tap";
            em.elements = new ZCoordinate[] { c };
            em.center = c;
            em.segDelay = delay;
            em.shape = ZCellShape.CENTER;
            return em;
        }

        public static ZEraseMsg BoomSetTapPattern(ZCoordinate c)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "boomset_tap";
            em.elements = new ZCoordinate[] { c };
            em.center = c;
            em.shape = ZCellShape.CENTER;
            return em;
        }

        /// <summary>
        /// Unlike SpadeTapPattern, this one does not set center.
        /// </summary>
        public static ZEraseMsg SpadeItemNormalPattern(ZCoordinate c, uint delay)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "spade_item_normal";
            em.elements = new ZCoordinate[] {c};
            em.shape = ZCellShape.CENTER;
            em.segDelay = delay;
            return em;
        }
        
        /// <summary>
        /// The float delay is truncated by the uint cast, so 2.9 becomes 2. Returns null when JamH
        /// picks no cells, so callers must check the result.
        /// </summary>
        public static ZEraseMsg CreateJamH(ZEraseMap map, ZCoordinate co, float delay)
        {
            var jams = ZMapPickeUtil.JamH(map, co);
            if (jams.Count > 0)
                return CreateJamPattern(jams.ToArray(), co, (uint)delay);

            return null;
        }

        /// <summary>
        /// Column counterpart of CreateJamH, with the same truncation and the same null result when
        /// nothing is picked.
        /// </summary>
        public static ZEraseMsg CreateJamV(ZEraseMap map, ZCoordinate co, float delay)
        {
            var jams = ZMapPickeUtil.JamV(map, co);
            if (jams.Count > 0)
                return CreateJamPattern(jams.ToArray(), co, (uint)delay);

            return null;
        }

        /// <summary>
        /// A jam is produced when the caller passes hasJam or, failing that, when the center cell
        /// exists and holds a jam; a null center cell leaves hasJam false. Returns null when there
        /// is no jam or the area is empty.
        /// </summary>
        public static ZEraseMsg CreateJamArea(ZEraseMap map, ZCoordinate center, uint delay, List<ZCoordinate> area,
            bool hasJam, params ZCoordinate[] src)
        {
            if (!hasJam)
            {
                ZEraseCell cCenter = map.GetCell(center);
                if (cCenter != null)
                {
                    hasJam = cCenter.hasJam;
                }
            }
            if (hasJam && area.Count > 0)
                return CreateJamPattern(area.ToArray(), center, delay);

            return null;
        }

        /// <summary>
        /// Walks the cells SameLineWithDirection returns from co toward dir and adds one line_erase
        /// per valid cell. Each erase starts at wait + gap·i + JAM_GEN_PRE_SEG; with wait 2, gap 1
        /// and pre 3, the cells start at 5, 6, 7 and so on. All erases share msgGroup, while the
        /// jam messages added here carry no group id.
        /// </summary>
        private static ZCoordinate FillInLineMsgByDirection(ZEraseMap map, ZCoordinate co, ZDirection dir, uint msgGroup,
            bool hasJam, List<ZEraseMsg> eraseMsgs)
        {
            uint waitSeg = ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG;
            uint durationSeg = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint intervalSeg = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint matchContinueEliminationSeg = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;

            ZEraseCell cur = map.GetCell(co);
            //本行是否原本消除元素存在果冻
            hasJam = cur.hasJam ? true : hasJam;

            var cos = ZMapPickeUtil.SameLineWithDirection(map, co, dir);
            for (int i = 0; i < cos.Count; i++)
            {
                ZCoordinate its = cos[i];
                // Invalid entries are skipped but still advance i, so the cells after them keep
                // their place in the timing.
                if (its != ZCoordinate.invalid)
                {
                    ZEraseMsg empl = CreateEraseMsg("line_erase", new[] {its}, waitSeg + intervalSeg * (uint)i + matchContinueEliminationSeg,
                        durationSeg);
                    empl.group_id = msgGroup;
                    eraseMsgs.Add(empl);
                    cur = map.GetCell(its);
                    // While spreading is on, each cell that can take a jam and lacks one gets a
                    // create_jam; a cell that cannot take a jam stops the spread for the rest of
                    // the line.
                    if (hasJam)
                    {
                        if (cur.canGenJam)
                        {
                            if (!cur.hasJam)
                            {
                                // The jam's delay omits the JAM_GEN_PRE_SEG term, so it starts
                                // that many segments before the erase of the same cell.
                                empl = CreateEraseMsg("create_jam", new[] {its}, waitSeg + intervalSeg * (uint)i,
                                    durationSeg);
                                eraseMsgs.Add(empl);
                            }
                        }else{
                            //如果当前cell不能产生果冻，则不再继续产生果冻
                            hasJam = false;
                        }
                    }else if (cur.hasJam && cur.canGenJam)
                    {
                        // When spreading is off, a later cell that already holds a jam and can
                        // take one restarts it for the cells beyond.
                        hasJam = true;
                    }
                }
            }

            // The last entry may be ZCoordinate.invalid; EraseH and EraseV replace that case with
            // an end point outside the board.
            return cos[cos.Count - 1];
        }

        /// <summary>
        /// Erases the row through co. It adds an optional center erase and an optional center jam,
        /// then the left and right halves, and all erases share one group id. left and right report
        /// where each half ends. When a half ends on an invalid coordinate, the end is placed
        /// LINE_ERASE_EFFECT_OUT cells past the edge: with out 2 and width 9, the ends are x = -2
        /// and x = 10.
        /// </summary>
        public static ZEraseMsg[] EraseH(ZEraseMap map, ZCoordinate co, out ZCoordinate left, out ZCoordinate right,
            bool hasJam, bool ignoreCenter = true)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = GetUniqueId();
            if (!ignoreCenter)
            {
                // The center erase starts at delay 0, ahead of the directional cells, which all
                // wait at least LINE_ERASE_WAIT_SEG.
                ZEraseMsg e = CreateEraseMsg("line_erase", new[] {co}, 0, ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG);
                e.group_id = msgGroup;
                eraseMsgs.Add(e);
            }

            // Here only the caller's hasJam decides the center jam; a jam already on the origin
            // cell is picked up inside FillInLineMsgByDirection.
            if (hasJam)
            {
                ZEraseMsg e = CreateEraseMsg("create_jam", new[] {co}, 0, 0);
                eraseMsgs.Add(e);
            }

            int outAngle = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;
            left = FillInLineMsgByDirection(map, co, ZDirection.LEFT, msgGroup, hasJam, eraseMsgs);
            if (left == ZCoordinate.invalid)
            {
                left = new ZCoordinate(outAngle * -1, co.y);
            }

            right = FillInLineMsgByDirection(map, co, ZDirection.RIGHT, msgGroup, hasJam, eraseMsgs);
            if (right == ZCoordinate.invalid)
            {
                right = new ZCoordinate(map.width + outAngle - 1, co.y);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Column version of EraseH. up falls back to y = height + out - 1 and down to y = -out, so
        /// height 9 with out 2 gives 10 and -2.
        /// </summary>
        public static ZEraseMsg[] EraseV(ZEraseMap map, ZCoordinate co, out ZCoordinate up, out ZCoordinate down,
            bool hasJam, bool ignoreCenter = true)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = GetUniqueId();
            if (!ignoreCenter)
            {
                ZEraseMsg e = CreateEraseMsg("line_erase", new[] {co}, 0, ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG);
                e.group_id = msgGroup;
                eraseMsgs.Add(e);
            }

            if (hasJam)
            {
                ZEraseMsg e = CreateEraseMsg("create_jam", new[] {co}, 0, 0);
                eraseMsgs.Add(e);
            }

            int outAngle = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;
            up = FillInLineMsgByDirection(map, co, ZDirection.TOP, msgGroup, hasJam, eraseMsgs);
            if (up == ZCoordinate.invalid)
            {
                up = new ZCoordinate(co.x, map.height + outAngle - 1);
            }

            down = FillInLineMsgByDirection(map, co, ZDirection.BOTTOM, msgGroup, hasJam, eraseMsgs);
            if (down == ZCoordinate.invalid)
            {
                down = new ZCoordinate(co.x, outAngle * -1);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Returns null when Bomb picks no cells. Each picked cell is delayed by its Chebyshev ring
        /// r = max(|dx|,|dy|): delay = gap·r + JAM_GEN_PRE_SEG, so with gap 2 and pre 3, ring 1
        /// starts at 5 and ring 2 at 7.
        /// </summary>
        public static ZEraseMsg[] EraseBomb(ZEraseMap map, ZCoordinate co, bool hasJam, bool ignoreCenter = true)
        {
            var elements = ZMapPickeUtil.Bomb(map, co, ignoreCenter);
            if (elements.Count <= 0)
                return null;
            ZEraseCell cCenter = map.GetCell(co);
            uint msgGroup = GetUniqueId();
            // A jam on the center cell forces jam creation even when the caller passed false.
            hasJam = cCenter.hasJam ? true : hasJam;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            if (hasJam)
            {
                ZEraseMsg e = CreateEraseMsg("create_jam", new[] {co}, 0, ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG);
                eraseMsgs.Add(e);
            }

            uint gap = ZEraseConfig.segConfig.BOMB_ERASE_GAP_SEG;
            uint matchContinueEliminationSeg = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;
            uint durationSeg = ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG;
            foreach (var its in elements)
            {
                int r = Math.Max(Math.Abs(its.x - co.x), Math.Abs(its.y - co.y));
                ZEraseMsg e = CreateEraseMsg("bomb_erase", new[] {its}, gap * (uint) r + matchContinueEliminationSeg,
                    durationSeg);
                e.group_id = msgGroup;
                eraseMsgs.Add(e);
                if (hasJam)
                {
                    // Each cell's jam starts at gap·r, which is JAM_GEN_PRE_SEG ahead of its
                    // erase; these jam messages carry no group id.
                    e = CreateEraseMsg("create_jam", new[] {its}, gap * (uint) (r), 0);
                    eraseMsgs.Add(e);
                }
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Shared by EraseColor and MagicTurnSpecial. It picks every cell of the target's color, or
        /// the MaxColor set when the color is not above 0. For each picked cell it computes when a
        /// ray from e starts and how long it flies. Returns false with null arrays and a finish
        /// time of 0 when nothing is picked.
        /// </summary>
        private static bool EraseColorBase(ZEraseMap map, ZEraseElement e, ZEraseElement target, out ZCoordinate[] targets, out uint[] delays,
            out uint[] flyTimes, out uint rayFinishTime)
        {
            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            rayDelay = 60;
            uint rayInterval = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_INTERVAL;
            var cos = target.color > 0 ? ZMapPickeUtil.SameColor(map, target.color) : ZMapPickeUtil.MaxColor(map);
            if (cos.Count <= 0)
            {
                targets = null;
                flyTimes = null;
                delays = null;
                rayFinishTime = 0;
                return false;
            }

            uint maxTime = 0;
            List<uint> times = new List<uint>();
            List<uint> thedelays = new List<uint>();
            for (int i = 0; i < cos.Count; i++)
            {
                float distance;
                var p1 = e.coordinate.ToMapPosition();
                ZCoordinate coordinate = cos[i];
                Vector2 v2 = coordinate.ToMapPosition();
                distance = Vector2.Distance(p1, v2);
                // Flight time is the map-space distance divided by MAGIC_ERASE_RAY_SPEED, capped
                // at MAGIC_ERASE_RAY_MAX_SEG and truncated by the uint cast. For example, distance
                // 5, speed 2 and cap 10 give 2.
                uint time = (uint) Math.Min(ZEraseConfig.segConfig.MAGIC_ERASE_RAY_MAX_SEG, (distance / ZEraseConfig.segConfig.MAGIC_ERASE_RAY_SPEED));
                times.Add(time);
                // Rays leave one after another: the i-th ray starts at rayDelay + interval·i, so
                // the ordering follows the order of the picked list.
                uint thedelay = rayDelay + rayInterval * (uint) i;
                thedelays.Add(thedelay);
                // maxTime tracks the latest arrival (start plus flight) over all rays.
                maxTime = (uint) Math.Max(maxTime, thedelay + time);
            }

            targets = cos.ToArray();
            delays = thedelays.ToArray();
            flyTimes = times.ToArray();
            // MAGIC_ERASE_FINISH_DELAY_SEG is added after the last arrival, so erases timed at
            // rayFinishTime wait until every ray has landed.
            rayFinishTime = maxTime + ZEraseConfig.segConfig.MAGIC_ERASE_FINISH_DELAY_SEG;
            return true;
        }

        /// <summary>
        /// Returns null when no color target exists. The source cell and every target are erased
        /// together at rayFinishTime under one group id. When jams apply, each target's jam lands
        /// as its own ray arrives (start plus flight), before the common erase.
        /// </summary>
        public static ZEraseMsg[] EraseColor(ZEraseMap map, ZEraseElement e, ZEraseElement target, bool hasJam,
            out ZCoordinate[] targets,
            out uint[] delays, out uint[] flyTimes, out uint rayFinishTime)
        {
            if (!EraseColorBase(map, e, target, out targets, out delays, out flyTimes, out rayFinishTime))
                return null;

            uint msgGroup = GetUniqueId();

            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            uint durationSeg = ZEraseConfig.segConfig.MAGIC_ERASE_MIN_BLOCK_SEG;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            ZEraseMsg em = CreateEraseMsg("same_color_erase", new[] {e.coordinate}, rayFinishTime, durationSeg);
            em.group_id = msgGroup;
            eraseMsgs.Add(em);

            ZEraseCell cCenter = map.GetCell(e.coordinate);
            // A jam on the source cell forces jams even when the caller passed false.
            hasJam = cCenter.hasJam ? true : hasJam;
            if (hasJam)
            {
                em = CreateEraseMsg("create_jam", new[] {e.coordinate}, rayDelay, 0);
                eraseMsgs.Add(em);
            }

            for (int i = 0; i < targets.Length; i++)
            {
                em = CreateEraseMsg("same_color_erase", new[] {targets[i]}, rayFinishTime, durationSeg);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
                if (hasJam)
                {
                    em = CreateEraseMsg("create_jam", new[] {targets[i]}, delays[i] + flyTimes[i], 0);
                    eraseMsgs.Add(em);
                }
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Like EraseColor, but nothing is erased here. Each target gets turnMsg when its ray
        /// arrives and a trigger at rayFinishTime + 3·i, so triggers fire three segments apart.
        /// With finish 40 and four targets, triggers come at 40, 43, 46 and 49, and
        /// triggerFinishTime is 52. Returns null with triggerFinishTime 0 when nothing matches.
        /// </summary>
        public static ZEraseMsg[] MagicTurnSpecial(string turnMsg, ZEraseMap map, ZEraseElement e, ZEraseElement target, bool hasJam,
            out ZCoordinate[] targets, out uint[] delays, out uint[] flyTimes, out uint rayFinishTime,
            out uint triggerFinishTime)
        {
            if (!EraseColorBase(map, e, target, out targets, out delays, out flyTimes, out rayFinishTime))
            {
                triggerFinishTime = 0;
                return null;
            }

            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();

            ZEraseCell cCenter = map.GetCell(e.coordinate);
            hasJam = cCenter.hasJam ? true : hasJam;
            if (hasJam)
            {
                ZEraseMsg em = CreateEraseMsg("create_jam", new[] {e.coordinate}, rayDelay, 0);
                eraseMsgs.Add(em);
            }

            for (int i = 0; i < targets.Length; i++)
            {
                ZEraseMsg em = CreateEraseMsg(turnMsg, new[] {targets[i]}, delays[i] + flyTimes[i], 0);

                eraseMsgs.Add(em);
                em = CreateEraseMsg("trigger", new[] {targets[i]}, rayFinishTime + (uint)(i * 3), 0);
                eraseMsgs.Add(em);
                if (hasJam)
                {
                    em = CreateEraseMsg("create_jam", new[] {targets[i]}, delays[i] + flyTimes[i], 0);
                    eraseMsgs.Add(em);
                }
            }

            triggerFinishTime = rayFinishTime + (uint)(targets.Length * 3);

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Builds one square_erase over the cells SquareArea picks around e, with a fresh group id
        /// and baseDelay as segDelay. cos is also handed back so the caller sees the picked cells.
        /// Returns null when the pick is null or empty.
        /// </summary>
        public static ZEraseMsg EraseSquare(ZEraseMap map, ZEraseElement e, out List<ZCoordinate> cos, uint baseDelay = 0,
            ZEraseElement from = null)
        {
            cos = ZMapPickeUtil.SquareArea(map, e.coordinate, false);
            if (cos != null && cos.Count > 0)
            {
                ZEraseMsg em = new ZEraseMsg();
                em.msg = "square_erase";
                em.elements = cos.ToArray();
                em.center = e.coordinate;
                em.segDelay = baseDelay;
                em.group_id = GetUniqueId();
                em.shape = ZCellShape.CENTER;
                return em;
            }

            return null;
        }

        /// <summary>
        /// Same shape as EraseSquare but over the cells SquareSquareArea picks, with delay as
        /// segDelay; returns null on a null or empty pick.
        /// </summary>
        public static ZEraseMsg EraseSquareSquare(ZEraseMap map, ZEraseElement e, out List<ZCoordinate> cos, uint delay)
        {
            cos = ZMapPickeUtil.SquareSquareArea(map, e.coordinate);
            if (cos != null && cos.Count > 0)
            {
                ZEraseMsg em = new ZEraseMsg();
                em.msg = "square_erase";
                em.elements = cos.ToArray();
                em.center = e.coordinate;
                em.shape = ZCellShape.CENTER;
                em.group_id = GetUniqueId();
                em.segDelay = delay;
                return em;
            }

            return null;
        }

        /// <summary>
        /// square_erase for one cell whose group_id stays at its default, so it is not grouped with
        /// other messages.
        /// </summary>
        public static ZEraseMsg EraseSquareSquare_SingleCell(ZEraseMap map, ZCoordinate e, uint delay)
        {
            ZEraseMsg em = new ZEraseMsg();
            em.msg = "square_erase";
            em.elements = new[] { e };
            em.center = e;
            em.shape = ZCellShape.CENTER;
            em.segDelay = delay;
            
            return em;
        }

        /// <summary>
        /// Delays grow with Euclidean distance: r = round(sqrt(dx²+dy²)·gap) and delay = base +
        /// JAM_GEN_PRE_SEG + r. With gap 2, a cell at offset (3,4) gets r = 10. Messages use
        /// line_erase with segCount 0. Only the caller's hasJam enables jams, and each cell's jam
        /// uses exactly its erase delay.
        /// </summary>
        public static ZEraseMsg[] EraseSuperBomb(ZEraseMap map, ZCoordinate co, bool hasJam)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            List<ZCoordinate> cos = ZMapPickeUtil.SuperBomb(map, co);

            uint baseDelay = ZEraseConfig.segConfig.BOMB_ERASE_SUPER_BOMB_DELAY;
            uint matchContinueEliminationSeg = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG; //匹配消除继续消除动画的过渡帧段数
            uint gap = ZEraseConfig.segConfig.BOMB_ERASE_GAP_SEG;
            uint msgGroup = GetUniqueId();
            foreach (var its in cos)
            {
                int r = Mathf.RoundToInt((float)Math.Sqrt((its.x - co.x) * (its.x - co.x) + (its.y - co.y) * (its.y - co.y)) * gap);
                ZEraseMsg em = CreateEraseMsg("line_erase", new[] {its}, baseDelay + matchContinueEliminationSeg + (uint) r, 0);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
                if (hasJam)
                {
                    em = CreateEraseMsg("create_jam", new[] {its}, (uint) (baseDelay + matchContinueEliminationSeg + r), 0);
                    eraseMsgs.Add(em);
                }
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Cells come from the caller, not the map. The delay uses Manhattan distance,
        /// interval·(|dx|+|dy|) + JAM_GEN_PRE_SEG, so the erase spreads as a diamond; with interval
        /// 2 and pre 3, a cell at offset (2,1) starts at 9.
        /// </summary>
        public static ZEraseMsg[] EraseFullScreen(List<ZCoordinate> cos, ZCoordinate co)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = GetUniqueId();
            uint interval = ZEraseConfig.segConfig.FULLSCREEN_ERASE_INTERVAL;
            uint eraseDuration = ZEraseConfig.segConfig.FULLSCREEN_ERASE_BLOCK;
            uint matchContinueEliminationSeg = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG; //匹配消除继续消除动画的过渡帧段数
            foreach (var its in cos)
            {
                int r = Math.Abs(its.x - co.x) + Math.Abs(its.y - co.y);
                ZEraseMsg em = CreateEraseMsg("line_erase", new[] {its}, interval * (uint) r + matchContinueEliminationSeg, eraseDuration);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Returns null unless hasJam. Otherwise it follows EraseFullScreen's Manhattan timing
        /// without the JAM_GEN_PRE_SEG term and under its own group id, so with the same config
        /// each jam precedes that cell's erase.
        /// </summary>
        public static ZEraseMsg[] CreateJamFullScreen(List<ZCoordinate> cos, ZCoordinate co, bool hasJam)
        {
            if (!hasJam)
                return null;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = GetUniqueId();
            uint interval = ZEraseConfig.segConfig.FULLSCREEN_ERASE_INTERVAL;
            uint eraseDuration = ZEraseConfig.segConfig.FULLSCREEN_ERASE_BLOCK;
            foreach (var its in cos)
            {
                int r = Math.Abs(its.x - co.x) + Math.Abs(its.y - co.y);
                ZEraseMsg em = CreateEraseMsg("create_jam", new[] {its}, interval * (uint) r, eraseDuration);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Timing is wait + gap·r + JAM_GEN_PRE_SEG, with r the Chebyshev distance, and coodinates
        /// is returned to the caller.
        /// </summary>
        public static ZEraseMsg[] EraseThreeLine(ZEraseMap map, ZCoordinate co, out List<ZCoordinate> coodinates)
        {
            coodinates = ZMapPickeUtil.ThreeLine(map, co);
            uint msgGroup = GetUniqueId();
            uint matchContinueEliminationSeg = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG; //匹配消除继续消除动画的过渡帧段数
            uint gap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint eraseDurationSeg = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint y1Wait = ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG;
            uint smoothSeg = ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();

            foreach (var its in coodinates)
            {
                int r = Math.Max(Math.Abs(its.x - co.x), Math.Abs(its.y - co.y));
                uint relativeTime = y1Wait + gap * (uint) (r) + matchContinueEliminationSeg;
                // Cells more than one row from co get an extra THERR_INTERVAL + THREE_WAIT. With
                // wait 2, gap 1, pre 3 and interval 4, offset (1,0) starts at 6 and offset (1,2)
                // at 13.
                if (Math.Abs(its.y - co.y) > 1)
                    relativeTime += smoothSeg + y1Wait;
                ZEraseMsg em = CreateEraseMsg("line_erase", new[] {its}, relativeTime, eraseDurationSeg);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Same timing as EraseThreeLine without the JAM_GEN_PRE_SEG term, over JamThreeLine's
        /// cells. Returns null when that list is null or empty.
        /// </summary>
        public static ZEraseMsg[] CreateJamThreeLine(ZEraseMap map, ZCoordinate co)
        {
            var cos = ZMapPickeUtil.JamThreeLine(map, co);
            if (cos == null || cos.Count <= 0)
                return null;
            uint msgGroup = GetUniqueId();
            uint gap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint eraseDurationSeg = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint y1Wait = ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG;
            uint smoothSeg = ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL;
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            foreach (var its in cos)
            {
                int r = Math.Max(Math.Abs(its.x - co.x), Math.Abs(its.y - co.y));
                uint relativeTime = y1Wait + gap * (uint) (r);
                if (Math.Abs(its.y - co.y) > 1)
                    relativeTime += smoothSeg + y1Wait;
                ZEraseMsg em = CreateEraseMsg("create_jam", new[] {its}, relativeTime, eraseDurationSeg);
                em.group_id = msgGroup;
                eraseMsgs.Add(em);
            }

            return eraseMsgs.ToArray();
        }

        /// <summary>
        /// Sends the list to rsp in chunks of three, one line_erase per chunk, with no delay or
        /// group id. Seven cells go out as 3, 3 and 1, and an empty list sends nothing.
        /// </summary>
        public static void EraseLineColor(List<ZCoordinate> list, ZCoordinate center, ZEraseMsgResponse rsp)
        {
            int eachCount = 3;
            int i = 0;
            while (i < list.Count)
            {
                List<ZCoordinate> coors = new List<ZCoordinate>();
                int k;
                for (k = 0; k < eachCount; k++)
                {
                    // This guard keeps the final chunk short instead of reading past the end of
                    // the list.
                    if (i + k < list.Count)
                        coors.Add(list[i + k]);
                }

                rsp.Pattern(new ZEraseMsg()
                {
                    msg = "line_erase",
                    elements = coors.ToArray(),
                    center = center,
                    shape = ZCellShape.CENTER
                });
                i += eachCount;
            }
        }

        /// <summary>
        /// One bomb_erase for all listed cells at once, with no delay or group id.
        /// </summary>
        public static ZEraseMsg EraseBombColor(List<ZCoordinate> list, ZCoordinate center)
        {
            return new ZEraseMsg()
            {
                msg = "bomb_erase",
                elements = list.ToArray(),
                center = center,
                shape = ZCellShape.CENTER
            };
        }

        /// <summary>
        /// Jams only when the origin cell both can take a jam and already has one; unlike
        /// CreateJamArea, the caller cannot force it. Returns null otherwise, or for a null or
        /// empty list.
        /// </summary>
        public static ZEraseMsg CreateJamBombColor(List<ZCoordinate> list, ZEraseMap map, ZCoordinate co)
        {
            ZEraseCell c = map.GetCell(co);
            bool hasJam = c.canGenJam && c.hasJam;
            if (hasJam && list != null && list.Count > 0)
            {
                return CreateJamPattern(list.ToArray(), co, 0);
            }

            return null;
        }

        /// <summary>
        /// Notify message for several cells around a center, with segDelay and group_id left at
        /// their defaults.
        /// </summary>
        public static ZEraseMsg NotifyOtherLevel(ZCoordinate[] cos, ZCoordinate center, float delay = 0)
        {
            return new ZEraseMsg
            {
                msg = "other_level_notify",
                elements = cos,
                center = center,
                shape = ZCellShape.CENTER
            };
        }

        /// <summary>
        /// Marks the given cells; center and delay are left at their defaults.
        /// </summary>
        public static ZEraseMsg BonusTime(ZCoordinate[] cos)
        {
            return new ZEraseMsg
            {
                msg = "bonus_time",
                elements = cos,
                
                shape = ZCellShape.CENTER
            };
        }

        /// <summary>
        /// A null cos falls back to a single element, the center itself.
        /// </summary>
        public static ZEraseMsg SquareCombPattern(ZCoordinate[] cos, ZCoordinate center, string msg, uint delay = 0)
        {
            var e = new ZEraseMsg()
            {
                msg = msg,
                elements = cos ?? new ZCoordinate[] {center},
                shape = ZCellShape.CENTER,
                center = center,
                segDelay = delay
            };

            return e;
        }

        /// <summary>
        /// Returns true at the first element whose cell holds a jam, and false when none do or no
        /// elements are given.
        /// </summary>
        public static bool HasJamsInElements(ZEraseMap map, params ZEraseElement[] elements)
        {
            foreach (var e in elements)
            {
                ZEraseCell cur = map.GetCell(e.coordinate);
                if (cur.hasJam)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Skips patterns named NONE. If any existing cell of a pattern holds a jam, it adds one
        /// create_jam over every existing cell of that pattern, at delay 0 and centered on the
        /// pattern's center.
        /// </summary>
        public static void AddMatchJamPattern(ZEraseMap map, List<ZErasePattern> pts, List<ZEraseMsg> msgs)
        {
            // j caches the count before the loop, so the loop covers exactly the patterns present
            // at the start.
            for (int j = pts.Count, i = 0; i < j; i++)
            {
                ZErasePattern pt = pts[i];
                if (pt.name == PatternName.NONE)
                    continue;
                bool match = false;
                foreach (ZCoordinate co in pt.elements)
                {
                    ZEraseCell cell = map.GetCell(co);
                    if (cell != null && cell.hasJam)
                    {
                        match = true;
                        break;
                    }
                }

                if (match)
                {
                    List<ZCoordinate> jams = new List<ZCoordinate>();
                    foreach (var co in pt.elements)
                    {
                        // Positions without a cell are dropped, so the jam only lists cells that
                        // exist on the map.
                        if(map.GetCell(co)!=null)
                            jams.Add(co);
                    }

                    if (jams.Count > 0)
                    {
                        msgs.Add(CreateJamPattern(jams.ToArray(), pt.center, 0));
                    }
                }
            }
        }

        /// <summary>
        /// When EneryBobm picks an element, this emits energy_bomb for its cell and lowers that
        /// element's energy by one, so the call changes state even if the message is discarded.
        /// Returns null when nothing is picked.
        /// </summary>
        public static ZEraseMsg EnergyBomb(ZEraseMap map, ZEraseElement e)
        {
            var r = ZMapPickeUtil.EneryBobm(map, e);
            if (r != null)
            {
                ZEraseMsg em=new ZEraseMsg();
                em.msg = "energy_bomb";
                em.elements = new ZCoordinate[] {r.coordinate};
                em.shape = ZCellShape.CENTER;

                r.energy -= 1;
                return em;
            }

            return null;
        }

        /// <summary>
        /// THREE patterns are erased cell by cell with staggered delays, and every other pattern
        /// becomes one combined message. Jam messages from AddMatchJamPattern come after all erase
        /// messages. A null list yields an empty list, not null.
        /// </summary>
        public static List<ZEraseMsg> PatternMsgs(ZEraseMap map, List<ZErasePattern> patterns)
        {
            List<ZEraseMsg> ret = new List<ZEraseMsg>();
            if (patterns != null)
            {
                foreach (var p in patterns)
                {
                    switch (p.name)
                    {
                        case PatternName.THREE:
                        {
                            DelayErasePattern(p, ret);
                            break;
                        }
                        default:
                        {
                            CombieErasePattern(p, ret);
                            break;
                        }
                    }
                }
            }

            //出彩检测
            if (patterns != null)
                AddMatchJamPattern(map, patterns, ret);

            return ret;
        }

        private static void DelayErasePattern(ZErasePattern pt, List<ZEraseMsg> msgs)
        {
            var group = GetUniqueId();
            // Each cell of the pattern gets its own message starting two segments after the
            // previous one, so the fourth cell (i = 3) starts at 6. All of them share one group id
            // and the message name mapped from the pattern.
            for (uint i = 0; i < pt.elements.Length; i++)
            {
                ZEraseMsg em = new ZEraseMsg();
                em.group_id = group;
                em.msg = ZEraseDefine.MsgFromPattern(pt.name);
                em.name = pt.name;
                em.elements = new ZCoordinate[] {pt.elements[i]};
                em.segDelay = i * 2;
                em.center = pt.center;
                em.segCount = ZEraseConfig.segConfig.Normal_Element_Erase_Seg;

                msgs.Add(em);
            }
        }

        private static void CombieErasePattern(ZErasePattern pt, List<ZEraseMsg> msgs)
        {
            // All cells go into one message at delay 0, with Combie_Special_Seg as its length. The
            // pattern's elements array is assigned by reference, so the message and the pattern
            // share it.
            ZEraseMsg em = new ZEraseMsg();
            em.group_id = GetUniqueId();
            em.msg = ZEraseDefine.MsgFromPattern(pt.name);
            em.name = pt.name;
            em.elements = pt.elements;
            em.segDelay = 0;
            em.center = pt.center;
            em.segCount = ZEraseConfig.segConfig.Combie_Special_Seg;

            msgs.Add(em);
        }
    }
}
