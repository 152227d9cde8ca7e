/*
 * Static helpers that turn a board position into lists of coordinates for item, bomb, line, colour
 * and jam effects on a ZEraseMap, plus pickers for spade targets, collection spawn points and
 * energy bombs. The functions share no state and read the map without changing it. The one
 * cross-call contract is among the jam three-line functions: JamThreeLine builds a 3×3 seed mask
 * with JamThreeLineBase, then passes per-side flag arrays to JamThreeLineH and JamThreeLineV,
 * which update those arrays in place column by column or row by row. Most area functions filter
 * with map.IsInside and stop rays at cells whose canBlock is set; coordinates that are in the
 * width×height box but not inside are treated as holes and skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace TaldaVel
{
    /// <summary>
    /// All members are static; the class holds no fields apart from the BOMB_OFFSETS table.
    /// </summary>
    public static class ZMapPickeUtil
    {
        /// <summary>
        /// Picks up to cellNum cells for the spade item. Cells that serve unfinished level goals
        /// come first; if there are too few, other movable board cells fill the gap. A cell counts
        /// only if GetAutoSelectWeight gives it a positive weight. Cells in ignore, or in the
        /// bundle's spadeTarget, are never picked. The result can hold fewer than cellNum entries.
        /// </summary>
        public static List<ItemSpadeTarget> GetCellsAffectedByItemSpade(ZEraseRuntimeData runtime, ZEraseMap eraseMap, int cellNum, ZEraseFlow bundle = null, HashSet<ZCoordinate> ignore = null, bool hasJam = false)
        {
            var features = new List<ItemSpadeTarget>();
            // A null ignore becomes an empty set, so the Contains calls below never need a null
            // check.
            if (null == ignore)
                ignore = new HashSet<ZCoordinate>();

            if (null != bundle && null != bundle.spadeTarget && bundle.spadeTarget.Count > 0)
            {
                ignore.AddRange(bundle.spadeTarget);
            }

            // Only goals that are not finished yet produce candidates, so a finished goal adds
            // nothing even if its elements are still on the board.
            var targetDatas = runtime.goal.targets;
            var tmpNoFinishs = new List<ZLevelTargetData>();
            foreach (var v in targetDatas)
            {
                if (!v.isFinished())
                {
                    tmpNoFinishs.Add(v);
                }
            }
            var tmpList = new List<ItemSpadeTarget>();
            // Linear search by coordinate. It keeps one cell from being listed twice when several
            // goals point at it.
            Func<ZCoordinate, List<ItemSpadeTarget>, bool> hasExist = (c, ts) =>
            {
                var has = false;
                foreach (var v in ts)
                {
                    if (v.co == c)
                    {
                        has = true;
                        break;
                    }
                }
                return has;
            };
            foreach (var target in tmpNoFinishs)
            {
                // For collection goals, each column is scanned from the top row down. The first
                // weighted cell holding a collection element is the anchor, and the loop then
                // walks down from it.
                if (target.target == ZLvTarget.COLLECTION)
                {
                    for (int i = 0; i < eraseMap.width; i++)
                    {
                        for (int j = eraseMap.height - 1; j > -1; j--)
                        {

                            int w = eraseMap.GetAutoSelectWeight(i, j);
                            if (w > 0)
                            {
                                var c = eraseMap.GetCell(i, j);
                                ZEraseElement e;
                                if (c != null && HasElementOfTarget(eraseMap, new ZCoordinate(i, j), target.target, out e))
                                {
                                    // Every cell below the anchor whose top SAND element is normal
                                    // or an obstacle is added. Ignored or already-listed cells are
                                    // skipped, but the walk goes on past them. A missing or
                                    // blocked cell ends the walk.
                                    for (int k = j - 1; k > -1; k--)
                                    {
                                        var tc = eraseMap.GetCell(i, k);
                                        if (tc != null && !tc.IsBlocked && !ignore.Contains(tc.coordinate) && !hasExist(tc.coordinate, tmpList))
                                        {
                                            var sE = tc.GetTopElement(ZElementLayer.SAND);
                                            if (null != sE)
                                            {
                                                if (sE.group == ZElementGroup.NORMAL || ZEraseDefine.IsObstacleElement(sE.group))
                                                {
                                                    tmpList.Add(new ItemSpadeTarget(target.target, tc.coordinate));
                                                }
                                            }
                                        }
                                        else if (tc == null || tc.IsBlocked) { break; }
                                    }
                                    // Only the highest collection element in a column is used; the
                                    // j loop stops after the first anchor.
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (target.target == ZLvTarget.JAM)
                {
                    // Jam goals produce candidates only when the caller passes hasJam. The
                    // candidates are free, unblocked cells that can take jam but have none yet.
                    if (hasJam)
                    {
                        for (int i = 0; i < eraseMap.width; i++)
                        {
                            for (int j = 0; j < eraseMap.height; j++)
                            {
                                int w = eraseMap.GetAutoSelectWeight(i, j);
                                if (w > 0)
                                {
                                    var c = eraseMap.GetCell(i, j);
                                   
                                        // This branch has no hasExist check; ignore is the only
                                        // filter.
                                        if (c != null &&!c.IsBlocked && !ignore.Contains(c.coordinate) && !c.hasJam && c.canGenJam)
                                        {
                                            tmpList.Add(new ItemSpadeTarget(target.target, c.coordinate));
                                        }
                                    }
                                
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < eraseMap.width; i++)
                    {
                        for (int j = 0; j < eraseMap.height; j++)
                        {
                            int w = eraseMap.GetAutoSelectWeight(i, j);
                            if (w > 0)
                            {
                                var c = eraseMap.GetCell(i, j);
                                ZEraseElement e;
                                // For other goals, the cell itself must hold the goal's element,
                                // checked through HasElementOfTarget.
                                if (c != null && !c.IsBlocked && HasElementOfTarget(eraseMap, new ZCoordinate(i, j), target.target, out e))
                                {
                                    var woodE = c.Get(ZElementLayer.WOOD, ZCellShape.CENTER);
                                    // A wood element in the cell centre rules the cell out unless
                                    // the goal is SAND.
                                    var canTarget = woodE == null || target.target == ZLvTarget.SAND;
                                    if (canTarget && !ignore.Contains(c.coordinate) && !hasExist(c.coordinate, tmpList))
                                    {
                                        tmpList.Add(new ItemSpadeTarget(target.target, c.coordinate));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sorts by descending auto-select weight (b - a), so the most important cells come
            // first.
            tmpList.Sort(new Comparison<ItemSpadeTarget>((A, B) =>
            {
                int a = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                int b = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                return b - a;
            }));

            // Takes the top ss entries. It walks them backwards, so features gets them from lowest
            // to highest weight. Example: weights [9,7,5] with cellNum 2 add 7 and then 9.
            int ss = Mathf.Min(tmpList.Count, cellNum);
            for (int i = ss - 1; i >= 0; i--)
            {
                features.Add(tmpList[i]);
                // Removing from the end keeps the lower indices valid while the loop runs.
                tmpList.RemoveAt(i);
            }
            // Runs only when the goal cells could not fill cellNum. The rest are taken from free
            // OBJECT-layer elements that are not being matched.
            if (ss < cellNum)
            {
                var objList = new List<ItemSpadeTarget>();
                var obList = new List<ItemSpadeTarget>();
                for (int i = 0; i < eraseMap.width; i++)
                {
                    for (int j = 0; j < eraseMap.height; j++)
                    {
                        var w = eraseMap.GetAutoSelectWeight(i, j);
                        if (w > 0)
                        {
                            var c = new ZCoordinate(i, j);
                            if (!ignore.Contains(c) && !hasExist(c, features))
                            {
                                var eCell = eraseMap.GetCell(c);
                                if (eCell != null && !eCell.IsBlocked)
                                {
                                    var e = eCell.GetTopElement(ZElementLayer.OBJECT);
                                    if (null != e && e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0)
                                    {
                                        // Normal and special elements go to objList and obstacles
                                        // to obList. Any other group is not used as filler.
                                        if (e.group == ZElementGroup.NORMAL ||
                                            ZEraseDefine.IsSpecialElement(e.group))
                                        {
                                            objList.Add(new ItemSpadeTarget(ZLvTarget.NONE, c));
                                        }
                                        else if (ZEraseDefine.IsObstacleElement(e.group))
                                        {
                                            obList.Add(new ItemSpadeTarget(ZLvTarget.NONE, c));
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // Obstacles are added before ordinary elements. Each list is sorted by descending
                // weight, and ss keeps the total at cellNum or below.
                if (obList.Count > 0)
                {
                    obList.Sort(new Comparison<ItemSpadeTarget>((A, B) =>
                    {
                        int a = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                        int b = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                        return b - a;
                    }));
                    for (int ii = 0; ii < obList.Count; ii++)
                    {
                        // The loop runs through the whole list, but once ss reaches cellNum
                        // nothing more is added.
                        if (ss < cellNum)
                        {
                            features.Add(obList[ii]);
                            ss++;
                        }
                    }
                }
                if (ss < cellNum && objList.Count > 0)
                {
                    objList.Sort(new Comparison<ItemSpadeTarget>((A, B) =>
                    {
                        int a = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                        int b = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                        return b - a;
                    }));
                    for (int ii = 0; ii < objList.Count; ii++)
                    {
                        if (ss < cellNum)
                        {
                            features.Add(objList[ii]);
                            ss++;
                        }
                    }
                }
            }
            return features;
        }
        /// <summary>
        /// Tells whether the centre element on the layer used by goal t counts toward that goal.
        /// The element is always passed back through e, even when the answer is false.
        /// </summary>
        public static bool HasElementOfTarget(ZEraseMap eraseMap, ZCoordinate co, ZLvTarget t, out ZEraseElement e)
        {
            var layer = ZTargetHelper.GetTargetLayer(t);
            e = eraseMap.GetElement(co, layer, ZCellShape.CENTER);
            if (null != e)
            {
                // An element that is taking part in a match is never a goal hit.
                if (e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
                {
                    return false;
                }
                if (ZTargetHelper.GetTarget(e.name) == t)
                {
                    return true;
                }
                // A PLANT goal also accepts any element of the DISH group.
                if (t == ZLvTarget.PLANT && e.group == ZElementGroup.DISH)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts a ray from c in direction dir, not including c. Cells that are inside are added,
        /// and the ray stops after the first cell with canBlock; that blocking cell is still in the
        /// list. Holes inside the box add ZCoordinate.invalid and the ray goes on. Leaving the box
        /// adds one last invalid entry and stops, so the list is never empty.
        /// </summary>
        public static List<ZCoordinate> SameLineWithDirection(ZEraseMap map, ZCoordinate c, ZDirection dir)
        {
            var ret = new List<ZCoordinate>();
            while (true)
            {
                c += dir;
                if (map.IsInside(c))
                {
                    ret.Add(c);
                    var tcell = map.GetCell(c);
                    if (null != tcell && tcell.canBlock)
                    {
                        break;
                    }
                }
                else if(c.IsInBox(map.width, map.height))
                {
                    ret.Add(ZCoordinate.invalid);
                }
                else
                {
                    ret.Add(ZCoordinate.invalid);
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Ray of cells that jam from c would spread to. The cell at c must exist, because its
        /// flags are read straight away.
        /// </summary>
        public static List<ZCoordinate> SameLineJamWithDirection(ZEraseMap map, ZCoordinate c, ZDirection dir)
        {
            var ret = new List<ZCoordinate>();
            var cell = map.GetCell(c);
            var isHasJam = cell.canGenJam && cell.hasJam;

            // The box check happens before the step, so the final step past the border still runs
            // once. That step lands outside and adds ZCoordinate.zero.
            while (c.IsInBox(map.width, map.height))
            {
                c += dir;
                if (map.IsInside(c,out cell))
                {
                    // A cell that cannot hold jam ends the ray at once and returns what has been
                    // found so far.
                    if (!cell.canGenJam)
                    {
                        return ret;
                    }
                    if (isHasJam)
                    {
                        // While jam is being carried, empty-of-jam cells are added. Reaching a
                        // cell that already has jam stops carrying, and later cells are not added.
                        if (cell.canGenJam && !cell.hasJam)
                        {                           
                         
                            ret.Add(c);
                        }
                        else
                        {
                            isHasJam = false;
                        }
                    } 
                }
                else
                {
                    // Holes and the final out-of-box step both add ZCoordinate.zero, not a real
                    // cell.
                    ret.Add(ZCoordinate.zero);
                }
            }
            return ret;
        }

        /// <summary>
        /// Blast area around co, built from BOMB_OFFSETS. Offsets that leave the map, or that
        /// ZPatternUtil.isExploreBlocked rejects from co, are dropped. By default the centre is
        /// left out.
        /// </summary>
        public static List<ZCoordinate> Bomb(ZEraseMap map, ZCoordinate co, bool ignoreCenter = true)
        {
            var ret = new List<ZCoordinate>();
            foreach (var v in BOMB_OFFSETS)
            {
                var c = co + v;
                if (map.IsInside(c))
                {
                    if (!ZPatternUtil.isExploreBlocked(co, c, map))
                    {
                        if (ignoreCenter)
                        {
                            if (c != co)
                            {
                                ret.Add(c);
                            }
                        }
                        else
                        {
                            ret.Add(c);
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Diamond blast of radius 4. Row offset i spans column offsets -h..h, where h = 4 - |i|.
        /// This gives 1+3+5+7+9+7+5+3+1 = 41 positions before filtering.
        /// </summary>
        public static List<ZCoordinate> SuperBomb(ZEraseMap map, ZCoordinate co)
        {
            var ret = new List<ZCoordinate>();
            // The centre is added first with no IsInside or block test. The loop then skips it so
            // it is not listed twice.
            ret.Add(co);
            var center = 4;
            for (int i = -center; i < center + 1; i++)
            {
                // Example: i = -1 gives h = |1 - 4| = 3, so seven cells, from co.x-3 to co.x+3, in
                // row co.y-1.
                var h = Math.Abs(Math.Abs(i) - center);
                for (int j = -h; j < h + 1; j++)
                {
                    var newC = new ZCoordinate(co.x + j, co.y + i);
                    if (newC != co && map.IsInside(newC))
                    {
                        if (!ZPatternUtil.isExploreBlocked(co, newC, map))
                        {
                            ret.Add(newC);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Hands back the given list unchanged if the cell at co can hold jam and has jam;
        /// otherwise returns null. The cell at co must exist.
        /// </summary>
        public static List<ZCoordinate> JamSuperBomb(List<ZCoordinate> cos,ZEraseMap map, ZCoordinate co)
        {
            var cell = map.GetCell(co);
            var isHasJam = cell.canGenJam && cell.hasJam;
            if (isHasJam)
            {
                return cos;
            }

            return null;
        }

        /// <summary>
        /// Lists every normal-group OBJECT centre element of the given colour that is not being
        /// matched and sits in a cell whose object is not hidden.
        /// </summary>
        public static List<ZCoordinate> SameColor(ZEraseMap map, int color)
        {
            var ret = new List<ZCoordinate>();
            for (int i = 0; i < map.width; i++)
                for (int j = 0; j < map.height; j++)
                {
                    var c = new ZCoordinate(i, j);
                    var eCell = map.GetCell(c);

                    if (eCell != null)
                    {
                        var eCube = eCell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (eCube != null && eCube.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0 &&
                            eCube.group == ZElementGroup.NORMAL && eCube.color == color && !eCell.hideObject)
                        {
                            // The element's own coordinate is stored, not the loop's c.
                            ret.Add(eCube.coordinate);
                        }
                    }
                }
            return ret;
        }

        /// <summary>
        /// Groups the same normal, unmatched, visible elements as SameColor into six buckets, one
        /// per colour, and returns the biggest bucket. Colours are expected to run from 1 to 6,
        /// since bucket index = color - 1.
        /// </summary>
        public static List<ZCoordinate> MaxColor(ZEraseMap map)
        {
            List<ZCoordinate>[] cs = new List<ZCoordinate>[6];
            int i;
            for (i = 0; i < cs.Length; ++i)
            {
                cs[i] = new List<ZCoordinate>();
            }

            for (i = 0; i < map.width; i++)
            {
                for (int j = 0; j < map.height; j++)
                {
                    var c = new ZCoordinate(i, j);
                    var eCell = map.GetCell(c);
                    if (eCell != null)
                    {
                        var eCube = eCell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (eCube != null && eCube.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0 && eCube.group == ZElementGroup.NORMAL && !eCell.hideObject)
                        {
                            cs[eCube.color - 1].Add(eCube.coordinate);
                        }
                    }


                }
            }
            int maxC = 0;
            for (i = 0; i < cs.Length; i++)
            {
                // The comparison is strictly greater, so a tie goes to the lower colour. With
                // counts [4,6,6,0,0,0], colour 2 (index 1) wins.
                if (cs[i].Count > cs[maxC].Count)
                {
                    maxC = i;
                }
            }
            return cs[maxC];
        }

        /// <summary>
        /// Cross of four rays from c, which itself is not included, using the same rules as
        /// SameLineWithDirection except that holes add nothing. Any ray position equal to ignore is
        /// passed over: it is neither added nor tested for blocking.
        /// </summary>
        public static List<ZCoordinate> LineCross(ZEraseMap map, ZCoordinate c, ZCoordinate ignore)
        {
            var ret = new List<ZCoordinate>();
            ZDirection[] dirs =
            {
                ZDirection.TOP,
                ZDirection.BOTTOM,
                ZDirection.LEFT,
                ZDirection.RIGHT
            };
            foreach (var v in dirs)
            {
                var newC = c + v;
                while (true)
                {

                    // When newC equals ignore, only the step below runs, so the ray continues past
                    // that coordinate.
                    if (newC != ignore)
                    {
                        if (map.IsInside(newC))
                        {
                            ret.Add(newC);
                            var eCell = map.GetCell(newC);
                            if (null != eCell && eCell.canBlock)
                            {
                                break;
                            }
                        }
                        else if (newC.IsInBox(map.width, map.height))
                        {
                        }
                        else
                        {
                            break;
                        }
                    }
                    newC += v;
                }
            }
            return ret;
        }

        /// <summary>
        /// Horizontal jam spread followed by vertical jam spread from co, in one list. A coordinate
        /// can show up in both halves only if it is on both lines, which for a cross means never.
        /// </summary>
        public static List<ZCoordinate> JamLineCross(ZEraseMap map, ZCoordinate co )
        {
            var vs = JamH(map, co);
            vs.AddRange(JamV(map, co));
            return vs;
        }

        /// <summary>
        /// Spreads jam along co's row, first to the right and then to the left, starting from co's
        /// own jam state.
        /// </summary>
        public static List<ZCoordinate> JamH(ZEraseMap map, ZCoordinate co)
        {          
            var eCell = map.GetCell(co);
            var ret = new List<ZCoordinate>();
            var isHasJam = eCell.canGenJam && eCell.hasJam;
            var cur = ZCoordinate.zero;
            for (int i = co.x + 1; i < map.width; i++)
            {
                cur = new ZCoordinate(i, co.y);
                eCell = map.GetCell(cur);
                if (isHasJam)
                {
                    // While carrying jam, each missing cell and each cell that can take jam is
                    // added, even one that already has jam. The first existing cell that cannot
                    // take jam stops the carry.
                    if (eCell == null || eCell.canGenJam)
                    {                                              
                        ret.Add(cur);
                    }
                    else
                    {
                        isHasJam = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    isHasJam = true;
                }
            }
            // The state is reset from co so the left sweep does not inherit what happened on the
            // right.
            eCell = map.GetCell(co);
            isHasJam = eCell.canGenJam && eCell.hasJam;

            for (int i = co.x - 1; i >= 0; i--)
            {
                cur = new ZCoordinate(i, co.y);
                eCell = map.GetCell(cur);
                if (isHasJam)
                {
                    if (eCell == null || eCell.canGenJam)
                    {
                        ret.Add(cur);
                    }
                    else
                    {
                        isHasJam = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    isHasJam = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Vertical twin of JamH. It scans increasing y first, then decreasing y, with the same
        /// carry, stop and restart rules.
        /// </summary>
        public static List<ZCoordinate> JamV(ZEraseMap map, ZCoordinate co)
        {
            var eCell = map.GetCell(co);
            var ret = new List<ZCoordinate>();
            var isHasJam = eCell.canGenJam && eCell.hasJam;
            var cur = ZCoordinate.zero;
            for (int i = co.y + 1; i < map.height; i++)
            {
                cur = new ZCoordinate(co.x, i);
                eCell = map.GetCell(cur);
                if (isHasJam)
                {
                    if (eCell == null || eCell.canGenJam)
                    {
                        ret.Add(cur);
                    }
                    else
                    {
                        isHasJam = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    isHasJam = true;
                }
            }
            eCell = map.GetCell(co);
            isHasJam = eCell.canGenJam && eCell.hasJam;

            for (int i = co.y - 1; i >= 0; i--)
            {
                cur = new ZCoordinate(co.x, i);
                eCell = map.GetCell(cur);
                if (isHasJam)
                {
                    if (eCell == null || eCell.canGenJam)
                    {
                        ret.Add(cur);
                    }
                    else
                    {
                        isHasJam = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    isHasJam = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// The Bomb area, with the centre left out, when the cell at co can hold jam and has jam;
        /// otherwise null. The cell at co must exist.
        /// </summary>
        public static List<ZCoordinate> JamBomb(ZEraseMap map, ZCoordinate co)
        {

            var eCell = map.GetCell(co);
            var isHasJam = eCell.canGenJam && eCell.hasJam;
            if (isHasJam)
            {
                return Bomb(map, co);
            }

            return null;

        }

        /// <summary>
        /// Three-wide cross centred on center: three horizontal rows at y-1..y+1 and three vertical
        /// columns at x-1..x+1. Rays stop after a blocking cell and pass over holes.
        /// </summary>
        public static List<ZCoordinate> ThreeLine(ZEraseMap map, ZCoordinate center)
        {

            var ret = new List<ZCoordinate>();
            for (int i = 0; i < 3; i++)
            {
                var dirs = new ZDirection[]
                {
                    ZDirection.LEFT,
                    ZDirection.RIGHT
                };
                for (int j = 0; j < dirs.Length; j++)
                {
                    // Horizontal rays start one step from the centre column. Cells with |dx| ≤ 1
                    // are not added, so the 3×3 middle is left to the vertical pass. A blocking
                    // cell at dx = ±1 still ends that ray before anything is added.
                    var newC = new ZCoordinate(center.x, center.y - 1 + i);
                    newC += dirs[j];
                    while (true)
                    {
                     
                            if (map.IsInside(newC))
                            {
                                if (Math.Abs(newC.x - center.x) > 1)
                                    ret.Add(newC);

                                var eCell = map.GetCell(newC);
                                if (null != eCell && eCell.canBlock)
                                {
                                    break;
                                }
                            }
                            else if (newC.IsInBox(map.width, map.height))
                            {
                            }
                            else
                            {
                                break;
                            }
                        newC += dirs[j];
                    }
                }


                dirs = new ZDirection[]
                {
                    ZDirection.TOP,
                    ZDirection.BOTTOM,
                };
                for (int j = 0; j < dirs.Length; j++)
                {
                    // Vertical rays start on the centre row itself, and both the TOP and BOTTOM
                    // rays add it. The centre-row cell of each column is therefore in the list
                    // once per vertical ray.
                    var newC = new ZCoordinate(center.x -1 + i, center.y);
                    while (true)
                    {
                 
                        if (map.IsInside(newC))
                        {
                            ret.Add(newC);
                            var eCell = map.GetCell(newC);
                            // A blocking cell on the centre row does not stop a vertical ray. Only
                            // blocking cells above or below that row do.
                            if (eCell != null && eCell.canBlock && newC.y != center.y)
                            {
                                break;
                            }
                        }
                        else if (newC.IsInBox(map.width, map.height))
                        {
                        }
                        else
                        {
                            break;
                        }
                        newC += dirs[j];
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a 3×3 jam mask around co, indexed [dx+1, dy+1], from the cells that currently
        /// have jam. A missing cell counts as no jam.
        /// </summary>
        static bool[,] JamThreeLineBase(ZEraseMap map, ZCoordinate co)
        {                      
            var hasJam = new bool[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var cc = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    var eC = map.GetCell(cc);
                    if(eC!=null && eC.hasJam)
                    {
                        hasJam[i, j] = true;
                    }
                    else
                    {
                        hasJam[i, j] = false;
                    }

                }
            }            
            // Spreads across each row: if the middle-column cell of that row has jam, both side
            // cells in the row turn true.
            for (int i = 0; i < 3; i++)
            {
                if(hasJam[1, i])
                {
                    hasJam[2, i] = hasJam[0, i] = true;
                }
            }
            // Then spreads along each column, using the mask after the row step. Example: if only
            // the centre has jam, the row step fills the middle row and this step fills all nine.
            for (int i = 0; i < 3; i++)
            {
                if (hasJam[i, 1])
                {
                    hasJam[i, 2] = hasJam[i, 0] = true;
                }
            }
            // Finally, any existing cell that cannot take jam is forced false. Missing cells keep
            // whatever value the spread gave them.
            for (int i = 0; i < hasJam.GetLength(0); i++)
            {
                for (int j = 0; j < hasJam.GetLength(1); j++)
                {
                    var cc = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    var eC = map.GetCell(cc);
                    if (eC != null && !eC.canGenJam)
                    {
                        hasJam[i, j] = false;
                    }                   

                }
            }
            return hasJam;
        }

        /// <summary>
        /// Jam version of ThreeLine. It takes the masked 3×3 cells that do not have jam yet, then
        /// extends the mask's outer column and row edges outward lane by lane to the map border.
        /// </summary>
        public static List<ZCoordinate> JamThreeLine(ZEraseMap map, ZCoordinate co)
        {
            var ret = new List<ZCoordinate>();

            var vs = JamThreeLineBase(map, co);
            for (int i = 0; i < vs.GetLength(0); i++)
            {
                for (int j = 0; j < vs.GetLength(1); j++)
                {
                    var c = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    var cell = map.GetCell(c);
                    if (cell != null && !cell.hasJam)
                    {
                        if (vs[i, j])
                        {
                            ret.Add(c);
                        }
                    }
                }
            }
            // isH is the left column's flags. JamThreeLineH changes this array each call, so
            // walking outward from co.x-2 carries each lane's state from one column to the next.
            bool[] isH = new bool[] { vs[0, 0], vs[0, 1], vs[0, 2] };            
            for (int i = co.x - 2; i >= 0; i--)
            {
                JamThreeLineH(ret, map, co, isH, i);
            }
            isH = new bool[] { vs[2, 0], vs[2, 1], vs[2, 2] };
            for (int i = co.x + 2 ; i < map.width; i++)
            {
                JamThreeLineH(ret, map, co, isH, i);
            }
            // The [*,0] row (dy = -1) is sent toward decreasing y, and the [*,2] row toward
            // increasing y.
            bool[] isV = new bool[] { vs[0, 0], vs[1, 0], vs[2, 0] };
            for (int i = co.y - 2; i >= 0; i--)
            {
                JamThreeLineV(ret, map, co, isV, i);
            }
            isV = new bool[] { vs[0, 2], vs[1, 2], vs[2, 2] };
            for (int i = co.y + 2; i < map.height; i++)
            {
                JamThreeLineV(ret, map, co, isV, i);
            }


            return ret;
        }
        /// <summary>
        /// One column step (x = j) of the three horizontal lanes y-1..y+1. It follows the JamH
        /// rules for each lane and writes the new carry state back into hasJam, so calls must go in
        /// order outward from co.
        /// </summary>
        public static void JamThreeLineH(List<ZCoordinate> cos, ZEraseMap map, ZCoordinate co,bool[] hasJam, int j)
        {
            var isOk = new bool[3];
            var cur = ZCoordinate.zero;
            for (int i = 0; i < 3; i++)
            {
                cur = new ZCoordinate(j, co.y - 1 + i);
                var eCell = map.GetCell(cur);
                if (hasJam[i])
                {
                    if (eCell == null || eCell.canGenJam)
                    {
                        cos.Add(cur);
                        isOk[i] = true;
                    }
                    else
                    {
                        hasJam[i] = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    hasJam[i] = true;
                }
            }
        }

        /// <summary>
        /// One row step (y = j) of the three vertical lanes x-1..x+1. It follows the JamV rules for
        /// each lane and writes the new carry state back into hasJam for the next row.
        /// </summary>
        public static void JamThreeLineV(List<ZCoordinate> cos, ZEraseMap map, ZCoordinate co, bool[] hasJam, int j)
        {
            var isOk = new bool[3];
            var cur = ZCoordinate.zero;
            for (int i = 0; i < 3; i++)
            {
                cur = new ZCoordinate(co.x - 1 + i, j );
                var eCell = map.GetCell(cur);
                if (hasJam[i])
                {
                    if (eCell == null || eCell.canGenJam)
                    {
                        cos.Add(cur);
                        isOk[i] = true;
                    }
                    else
                    {
                        hasJam[i] = false;
                    }
                }
                else if (eCell != null && eCell.canGenJam && eCell.hasJam)
                {
                    hasJam[i] = true;
                }
            }
        }


        /// <summary>
        /// Every coordinate in the width×height box, in column-major order, with no check on
        /// whether the cell exists. The list always holds width × height entries.
        /// </summary>
        public static List<ZCoordinate> FullScreen(ZEraseMap map)
        {
            var ret = new List<ZCoordinate>();
            for (int i = 0; i < map.width; i++)
            {
                for (int j = 0; j < map.height; j++)
                {
                    var c = new ZCoordinate(i, j);
                    ret.Add(c);
                }
            }
            return ret;
        }

        /// <summary>
        /// co and its four orthogonal neighbours, in the order centre, top, left, bottom, right,
        /// keeping only cells inside the map. With checkJam, cells that cannot take jam are also
        /// left out. The result has at most five entries.
        /// </summary>
        public static List<ZCoordinate> SquareArea(ZEraseMap map, ZCoordinate co,bool checkJam)
        {
            var ret = new List<ZCoordinate>();

            if (map.IsInside(co,out var cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    ret.Add(co);
                }
            }
            var c = co + ZDirection.TOP;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    ret.Add(c);
                }
            }
                
            c = co + ZDirection.LEFT;
            if (map.IsInside(c,out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    ret.Add(c);
                }
            }
                

            c = co + ZDirection.BOTTOM;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    ret.Add(c);
                }
            }
                

            c = co + ZDirection.RIGHT;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    ret.Add(c);
                }
            }
            return ret;
        }

        /// <summary>
        /// Offsets center by each entry of ZEraseDefine.ALL_DIRS_BOX and keeps those inside the
        /// map. Whether center itself is included depends only on that array.
        /// </summary>
        public static List<ZCoordinate> SquareSquareArea(ZEraseMap map, ZCoordinate center)
        {
            var ret = new List<ZCoordinate>();

            for (int i = 0; i < ZEraseDefine.ALL_DIRS_BOX.Length; i++)
            {
                var dir = ZEraseDefine.ALL_DIRS_BOX[i];
                var c = center + dir;
                if(map.IsInside(c,out var cell))
                {
                    ret.Add(c);
                }
            }
            return ret;
        }
        /// <summary>
        /// Tries random coordinates until it finds one, other than center and not already in
        /// collectPoints, whose cell exists, is not frozen and has a normal top SAND element. It
        /// returns that cell's coordinate, or (-1,-1) once the limit is passed.
        /// </summary>
        public static ZCoordinate CollectionGen(ZEraseMap map, ZCoordinate center)
        {
            bool overFlag = true;
            int times = 0;//添加尝试次数限制，超过次数跳出循环
            while(overFlag)
            {
                int randomX = ZEraseRandom.Range(0, map.width-1);
                int randomY = ZEraseRandom.Range(1, map.height-1);

                var c = new ZCoordinate(randomX, randomY);
                // Drawing center itself does not raise times, so only real candidate failures
                // count toward the limit.
                if(c != center)
                {
                    if(!map.collectPoints.Contains(c))
                    {
                        var eCell = map.GetCell(c);
                        if (eCell != null && !eCell.isFrozen)
                        {
                            var e = eCell.GetTopElement(ZElementLayer.SAND);
                            if (e != null && e.group == ZElementGroup.NORMAL)
                            {
                                return eCell.coordinate;
                            }
                        }
                        // A coordinate already in collectPoints is rejected without raising times;
                        // only a candidate that fails the cell checks does.
                        times++;
                    }
                    if(times > 200)
                    {
                        return new ZCoordinate(-1, -1);
                    }
                    
                }
            }
            return new ZCoordinate(-1, -1);
        }
        /// <summary>
        /// Picks the energy bomb that should receive energy from e. Candidates are ENERGY_BOMB
        /// OBJECT centre elements of the same colour with positive energy that are also their
        /// cell's "energy_bomb" message target. Returns null when there are none.
        /// </summary>
        public static ZEraseElement EneryBobm( ZEraseMap map, ZEraseElement e )
        {
            List<ZEraseElement> sameColorAndLackEn = new List<ZEraseElement>();
            // The capacity is read from game config entry 1 on every call.
            int maxCapcity = ZTableManager.Instance.GetGameConfigByID(1).M3EnergyBombCapacity;
            for (int i = 0; i < map.width; ++ i){
                for (int j = 0; j < map.height; ++ j){
                    var co = new ZCoordinate(i, j);
                    var ele = map.GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                    if ( ele != null && ele.group == ZElementGroup.ENERGY_BOMB && ele.color == e.color && ele.energy > 0){
						var eleSpace = map.GetCell(ele.coordinate);
						if( eleSpace != null && ele == eleSpace.MsgTarget( "energy_bomb", ZCellShape.CENTER ) ) {
							// The first candidate below capacity, in column-major scan order, is
							// returned at once. Candidates at or above capacity are only kept as a
							// fallback.
							if (ele.energy < maxCapcity){
								return ele;
							}
							else{
								sameColorAndLackEn.Add(ele);
							}
						}
                    }
                }
            }

            if ( sameColorAndLackEn.Count == 0 ){
                return null;
            }

            // If every candidate is at capacity, the one with the smallest id wins, so the choice
            // does not depend on scan order.
            sameColorAndLackEn.Sort( delegate (ZEraseElement A, ZEraseElement B) {
                return A.id - B.id;
            });
            return sameColorAndLackEn[0];
        }


        /// <summary>
        /// True when no inside cell lies between co and the edge of the box in direction dir. Holes
        /// are skipped, and the first inside cell found makes the result false.
        /// </summary>
        public static bool IsEdgeByDirection(ZEraseMap map, ZCoordinate co, ZDirection dir)
        {
            while (true)
            {
                co += dir;
                if (map.IsInside(co))
                {
                    break;
                }
                if(!co.IsInBox(map.width,map.height))
                {
                    return true;
                }
            }
            return false; 
        }

        /// <summary>
        /// Offsets for Bomb: the centre, the four orthogonal cells at distance 1 and 2, and the
        /// four diagonal neighbours. Together they form a radius-2 diamond of 13 cells.
        /// </summary>
        public static ZCoordinate[] BOMB_OFFSETS =
        {
            new ZCoordinate(0,0),
            new ZCoordinate(0,1),
            new ZCoordinate(0,-1),
            new ZCoordinate(1,0),
            new ZCoordinate(-1,0),
            new ZCoordinate(0,2),
            new ZCoordinate(0,-2),
            new ZCoordinate(2,0),
            new ZCoordinate(-2,0),
            new ZCoordinate(1,1),
            new ZCoordinate(1,-1),
            new ZCoordinate(-1,1),
            new ZCoordinate(-1,-1),
        };

        /// <summary>
        /// Finds the far ends of the six three-line lanes around co from the given coordinates. Row
        /// 0 is the minimum x and row 1 the maximum x per row y-1..y+1; row 2 is the minimum y and
        /// row 3 the maximum y per column x-1..x+1.
        /// </summary>
        public static int[,] GetThreeLineEdges(ZEraseMap map, List<ZCoordinate> coodinates, ZCoordinate co)
        {
                // Starting every end at co's own x or y means a lane with no coordinates on one
                // side ends at co.
                int[,] ret = new int[,]
                {
            {co.x,co.x,co.x },
            {co.x,co.x,co.x },
            {co.y,co.y,co.y },
            {co.y,co.y,co.y }

                };
                foreach (var c in coodinates)
                {
                    // index maps rows y-1..y+1 to 0..2. Only coordinates on the left or right side
                    // change the horizontal ends.
                    if (c.y >= co.y - 1 && c.y <= co.y + 1)
                    {
                        var index = c.y + 1 - co.y;
                        if (c.x < co.x)
                        {
                            ret[0, index] = Math.Min(ret[0, index], c.x);
                        }
                        else if (c.x > co.x)
                        {
                            ret[1, index] = Math.Max(ret[1, index], c.x);
                        }
                    }
                    if (c.x >= co.x - 1 && c.x <= co.x + 1)
                    {
                        var index = c.x + 1 - co.x;
                        if (c.y < co.y)
                        {
                            ret[2, index] = Math.Min(ret[2, index], c.y);
                        }
                        else if (c.y > co.y)
                        {
                            ret[3, index] = Math.Max(ret[3, index], c.y);
                        }
                    }

                }
                // LINE_ERASE_EFFECT_OUT sets how far past the border a lane that reaches the edge
                // is pushed, for example past the map's edge cell.
                var lineOut = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;
                {
                    var curC = ZCoordinate.zero;
                    for (int i = 0; i < 3; i++)
                    {
                        curC = new ZCoordinate(ret[0, i], co.y + i - 1);
                        var cell = map.GetCell(curC);
                        // An end with nothing inside beyond it toward the border, where the end
                        // cell is missing or does not block, is moved outside the map. Example:
                        // width 9 and lineOut 2 put the right end at 9 + 2 - 1 = 10.
                        if (IsEdgeByDirection(map, curC, ZDirection.LEFT))
                        {
                            if (cell == null || !cell.canBlock)
                            {
                                ret[0, i] = lineOut * -1;
                            }
                        }
                        curC = new ZCoordinate(ret[1, i], co.y + i - 1);
                        cell = map.GetCell(curC);
                        if (IsEdgeByDirection(map, curC, ZDirection.RIGHT))
                        {
                            if (cell == null || !cell.canBlock)
                            {
                                ret[1, i] = map.width + lineOut - 1;
                            }
                        }

                        curC = new ZCoordinate(co.x + i - 1, ret[2, i]);
                        cell = map.GetCell(curC);
                        // Row 2 holds minimum y, so it is tested toward BOTTOM and replaced with
                        // -lineOut. Row 3 is tested toward TOP and replaced with height + lineOut
                        // - 1.
                        if (IsEdgeByDirection(map, curC, ZDirection.BOTTOM))
                        {
                            if (cell == null || !cell.canBlock)
                            {
                                ret[2, i] = lineOut * -1;
                            }
                        }
                        curC = new ZCoordinate(co.x + i - 1, ret[3, i]);
                        cell = map.GetCell(curC);
                        if (IsEdgeByDirection(map, curC, ZDirection.TOP))
                        {
                            if (cell == null || !cell.canBlock)
                            {
                                ret[3, i] = map.height + lineOut - 1;
                            }
                        }



                    }
                    return ret;
                }
            
        }


    }


}
