/*
 * Runs the checks for a settled board: each one scans the erase map column by column and queues
 * erases, animations or blocks on the flow's response or timeline. StablizeDropDone erases resting
 * collection items on collect points and unfrozen diamond items. StablizeChainOver spends stored
 * energy on spade strikes, or otherwise reshuffles the board. IsNeedEnterBonusMode and
 * StablizeBonus drive the bonus phase: they explode special elements first, then turn randomly
 * chosen normal elements while bonus steps remain. Each bool result reports whether anything was
 * queued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public static class ZStableUtil
    {
        /// <summary>
        /// Visits every non-null, unblocked cell and looks only at its center OBJECT element.
        /// Returns true if at least one erase was added to rsp.
        /// </summary>
        public static bool StablizeDropDone(ZEraseMsgResponse rsp, ZEraseFlow bundle)
        {
            var eraseMap = bundle.eraseMap;
            var isAnimationPlayed = false;
        
            for (int i = 0; i < eraseMap.width; i++)
            {
                for (int j = 0; j < eraseMap.height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    var cell = eraseMap.GetCell(co);
                    if (cell != null && !cell.IsBlocked)
                    {
                        var ele = eraseMap.GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                        // Only elements whose FALLING value is 0 qualify. A collection item is
                        // erased only on a coordinate in collectPoints, with no cell block. A
                        // diamond is erased only if its cell is not frozen, and its cell is also
                        // blocked for DIAMOND_ERASE_MIN_BLOCK_SEG segments.
                        if (ele != null && ele.GetCommonValue(ZEraseElement.CommonIntKey.FALLING)== 0)
                        {
                            // 特殊处理下落物
                            if (ele.group == ZElementGroup.COLLECTION && eraseMap.collectPoints.Contains(co))
                            {
                                rsp.Erase(ele).Animate(bundle.prefinedAnim.NormalErase(ele, 0f, false, 1));
                                isAnimationPlayed = true;
                            }
                            else if (ele.group == ZElementGroup.DIAMOND && !cell.isFrozen)
                            {
                                // 特殊处理宝石蜂蜜
                                rsp.Erase(ele).BlockCell(ele.coordinate, (int) ZEraseConfig.segConfig.DIAMOND_ERASE_MIN_BLOCK_SEG).Animate(bundle.prefinedAnim.NormalErase(ele, 0f, false, 1));
                                isAnimationPlayed = true;
                            }
                        }
                    }
                }
            }
            return isAnimationPlayed;
        }

        public static bool StablizeChainOver(ZEraseFlow bundle)
        {
            // Game config entry 1 supplies the energy threshold (M3MaxEnergy) and the count passed
            // to the spade picker (M3EnergyNum).
            var entry = ZTableManager.Instance.GetGameConfigByID(1);
            var maxSelectCount = entry.M3MaxEnergy;
            var intervalCount = entry.M3EnergyNum;
            
            // Energy is cleared before targets are picked. If the picker finds no cells, the
            // energy is still gone and the method returns false.
            if (bundle.runtime.energyScore >= maxSelectCount)
            {
                // 积攒点数
                bundle.runtime.ClearEnergyScore();
                // 计算炸弹消除位置
                var cos = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, intervalCount, bundle, null, true);
                if (cos.Count == 0)
                {
                    return false;
                }

                var anims = new List<IEraseAnim>();
                foreach (var target in cos)
                {
                    // The EnergySpade animation reports its length in seconds through f.
                    float f = 0;
                    anims.Add(bundle.prefinedAnim.EnergySpade(bundle, target.co, out f));
                    // Converts seconds to segments with truncation. With fixedDeltaTime 0.02, f =
                    // 0.53 gives 26.5, which becomes 26 segments.
                    uint seg = (uint)(f / ZEraseConfig.segConfig.SecPerSeg);
                    bundle.timeline.InsertMatchSegment(bundle, ZPatternHelper.SpadeItemNormalPattern(target.co, seg));
                    // A JAM target also gets a jam pattern on that same single coordinate, using
                    // the same segment count as its spade pattern.
                    if (target.tt == ZLvTarget.JAM)
                    {
                        bundle.timeline.InsertMatchSegment(bundle, ZPatternHelper.CreateJamPattern(new ZCoordinate[] { target.co }, target.co, seg));
                    }
                }

                // All spade animations go into one anim segment, queued after every target's match
                // segments.
                bundle.timeline.InsertAnimSegment(bundle, anims);
                return true;
            }
            else
            {   // 能源不够消除
                
                // 打乱结束后目标还没有完成才进行添加打乱行为,避免一切消除后触发
                if (!bundle.runtime.goal.IsTargetFinished() && bundle.eraseMap.CheckAndShuffle(false))
                {
                    // Reached only when the goal is not finished and CheckAndShuffle(false)
                    // returned true. It then queues the shuffle visuals and the board block.
                    ShuffleAniamtion(bundle);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Queues a separate anim segment for each shufflable cell's center object, then one
        /// ShuffleFx segment. After that it blocks operations for the shuffle wait plus the shuffle
        /// duration.
        /// </summary>
        public static void ShuffleAniamtion(ZEraseFlow bundle)
        {
            for (int i = 0; i < bundle.eraseMap.width; i++)
            {
                for (int j = 0; j < bundle.eraseMap.height; j++)
                {
                    var cell = bundle.eraseMap.GetCell(new ZCoordinate(i, j));
                    if (cell != null && cell.canShuffle)
                    {
                        var ele = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (ele != null)
                        {
                            var shuffAnims = new List<IEraseAnim>();
                            shuffAnims.Add(bundle.prefinedAnim.Shuffle(ele));
                            bundle.timeline.InsertAnimSegment(bundle, shuffAnims);
                        }
                    }
                }
            }
            var anims = new List<IEraseAnim>();
            anims.Add(bundle.prefinedAnim.ShuffleFx());
            bundle.timeline.InsertAnimSegment(bundle, anims);
            uint seg = ZEraseConfig.segConfig.Shuff_Animation_Seg + ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg;
            bundle.timeline.InsertBlockOperationSegment(bundle, seg);
        }

        /// <summary>
        /// 检查是否需要进入魔法消除
        /// </summary>
        public static bool IsNeedEnterBonusMode(ZEraseFlow eraseFlow)
        {
            // Any remaining bonus step is enough to enter the mode, so no board scan is needed in
            // that case.
            var step = eraseFlow.runtime.GetBonusStep();
            if (step > 0)
            {
                return true;
            }
            
            // With no steps left, the mode is still entered if any unfrozen cell holds a special
            // element in its center OBJECT slot.
            for (int i = 0; i < eraseFlow.eraseMap.width; i++)
            {
                for (int j = 0; j < eraseFlow.eraseMap.height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    var cell = eraseFlow.eraseMap.GetCell(co);
                    if (cell != null && !cell.isFrozen)
                    {
                        var ele = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (ele != null && ZEraseDefine.IsSpecialElement(ele.group))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the unfrozen normal elements and notes whether any special element exists.
        /// Special elements take priority: if one is found, a single explosion segment is queued
        /// and no turns are queued in this call.
        /// </summary>
        public static bool StablizeBonus(ZEraseFlow eraseFlow)
        {
            bool isSpecialElementFound = false;
            var normalElements = new List<ZCoordinate>();
            for (int i = 0; i < eraseFlow.eraseMap.width; ++i)
            {
                for (int j = 0; j < eraseFlow.eraseMap.height; ++j)
                {
                    var co = new ZCoordinate(i, j);
                    ZEraseCell cell = eraseFlow.eraseMap.GetCell(co);
                    if (cell != null && !cell.isFrozen)
                    {
                        ZEraseElement ele = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (ele != null)
                        {
                            var eleGroup = ele.group;
                            if (eleGroup == ZElementGroup.NORMAL)
                            {   // 只接受普通元素
                                // The center element counts only when it is also the top OBJECT
                                // element of its cell.
                                if (cell.GetTopElement(ZElementLayer.OBJECT) == ele)
                                {
                                    normalElements.Add(co);
                                }
                            }
                            else if (ZEraseDefine.IsSpecialElement(eleGroup))
                            {
                                isSpecialElementFound = true;
                            }
                        }
                    }
                }
            }

            // 检查是否能执行爆炸
            if (isSpecialElementFound)
            {
                eraseFlow.timeline.InsertMagicExploreSegment(eraseFlow);
                return true;
            }

            // 读取步数
            var step = eraseFlow.runtime.GetBonusStep();
            // With no bonus steps left, the board is only scanned and nothing is queued.
            if (step <= 0)
            {
                return false;
            }

            // 打乱顺序
            var shuffleElements = ZEraseRandom.ArrayShuffle<ZCoordinate>(normalElements.ToArray());

            // Turns are capped by both the steps left and the candidates. For example, 7 normal
            // elements and step 3 give 3 turns, while 0 normal elements give c = 0 and a false
            // result.
            var c = Mathf.Min(shuffleElements.Length, step);
            if (c <= 0)
            {
                return false;
            }
            for (int i = 0; i < c; ++i)
            {
                // Turns are staggered by 9 segments each, so three turns start at offsets 0, 9 and
                // 18.
                eraseFlow.timeline.InsertMagicTurnSegment(eraseFlow, shuffleElements[i], (uint)(i * 9));
            }
            return true;
        }
    }
}
