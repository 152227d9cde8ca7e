/*
 * A timeline segment that runs one player swap between two coordinates. Init must run first: it
 * stores the flow, both cells and their center object elements, and sets a length of 15.
 * OnSegmentTriggered swaps the elements in the map and finds matches. It then gets a response from
 * ZSwapOverUtil.DoSwap, marks cells and elements as blocked and matching, and queues swap
 * animations. OnSegmentEnd clears those marks with the same traversal. Then it either swaps back
 * when the response is INVAILD, or records the move, plays the response and inserts a match
 * segment for each pattern.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZSwapSegment : ZTimelineSegmentBase
    {
        /// <summary>
        /// _ef and _et are the element objects read at Init. They are kept through the map swap, so
        /// they follow the elements, not the coordinates.
        /// </summary>
        private ZEraseFlow _eraseFlow;
        protected ZCoordinate _cf;
        protected ZCoordinate _ct;
        protected ZEraseElement _ef;
        protected ZEraseElement _et;
        protected ZEraseCell _cellf;
        protected ZEraseCell _cellt;
        /// <summary>
        /// Set in OnSegmentTriggered and read in OnSegmentEnd, so the trigger must run before the
        /// end.
        /// </summary>
        protected ZEraseMsgResponse _rsp;

        public ZSwapSegment() : base(ETimelineSegmentType.Swap)
        {
        }

        public void Init(ZEraseFlow flow, ZCoordinate cf, ZCoordinate ct)
        {
            _eraseFlow = flow;
            // Segment length in timeline steps.
            _segCount = 15u;
            _cf = cf;
            _ct = ct;
            _cellf = _eraseFlow.eraseMap.GetCell(cf);
            _cellt = _eraseFlow.eraseMap.GetCell(ct);
            _ef = _cellf.GetOrEmpty(ZElementLayer.OBJECT, ZCellShape.CENTER);
            _et = _cellt.GetOrEmpty(ZElementLayer.OBJECT, ZCellShape.CENTER);
        }

        public override void OnSegmentTriggered()
        {
            // OPERATED marks both elements for the whole segment and is reset in OnSegmentEnd.
            _ef.SetCommonValue(ZEraseElement.CommonIntKey.OPERATED, 1);
            _et.SetCommonValue(ZEraseElement.CommonIntKey.OPERATED, 1);

            // The map is swapped before the match search, so matches are found on the board after
            // the swap.
            _eraseFlow.eraseMap.SwapElement(_cf, _ct);

            var tempPatterns = ZPatternUtil.FindErasePatterns(_eraseFlow.eraseMap, _ef, _et);
            List<ZEraseMsg> tempMsgs = _eraseFlow.eraseMap.PatternMsgs(tempPatterns);//消除列表(拍平)

            // A fresh response is made for each trigger. DoSwap's result decides both the
            // animations here and the outcome in OnSegmentEnd.
            _rsp = ZSwapOverUtil.DoSwap(_ef, _et, tempMsgs.ToArray(), _eraseFlow, new ZEraseMsgResponse());

            // Every coordinate in every response pattern gets BlockCount + 1 and MATCHING = 1.
            // OnSegmentEnd repeats the same walk to undo them, so a coordinate listed in two
            // patterns goes up by 2 and back down by 2.
            if (_rsp.swapType != ZEraseMsgResponse.SwapType.INVAILD)
            {
                var patterns = _rsp.patterns.ToArray();
                foreach (var match in patterns)
                {
                    foreach (var m in match.elements)
                    {
                        var cell = _eraseFlow.eraseMap.GetCell(m);
                        if (cell != null)
                        {
                            cell.BlockCount += 1;
                        }

                        var element = _eraseFlow.eraseMap.GetElementOrEmpty(m, ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (element != null)
                        {
                            element.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);
                        }
                    }
                }

                //播放交换动画
                if (_rsp.isSpecialSwap)//是特殊交换
                {
                    // A special swap plays one effect across both coordinates plus a swap
                    // animation for _ef only; a normal swap animates both elements.
                    _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.SpecialSwapEffect(_cf, _ct));
                    _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_ef));
                }
                else//一般交换
                {
                    _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_ef));
                    _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_et));
                }

            }
            else
            {
                //没有匹配, 交换
                _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_ef));
                _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_et));
            }

            // Whatever the outcome, both swapped elements and their cells are marked here;
            // OnSegmentEnd undoes these marks before anything else.
            _ef.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);
            _et.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);

            _cellf.BlockCount += 1;
            _cellt.BlockCount += 1;
        }

        public override void OnSegmentEnd()
        {
            _ef.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
            _et.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
            _ef.SetCommonValue(ZEraseElement.CommonIntKey.OPERATED, 0);
            _et.SetCommonValue(ZEraseElement.CommonIntKey.OPERATED, 0);

            _cellf.BlockCount -= 1;
            _cellt.BlockCount -= 1;

            // On INVAILD, the map swap is undone and both elements are animated back; no move,
            // combo or match segment is recorded.
            if (_rsp.swapType == ZEraseMsgResponse.SwapType.INVAILD)//交换回来
            {
                _eraseFlow.eraseMap.SwapElement(_cf, _ct);
                _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_ef));
                _eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_et));
            }
            else
            {
                // The move and combo are recorded and the response is played before the pattern
                // cells are unblocked.
                _eraseFlow.runtime.DoMove();//进行一个操作记录
                _eraseFlow.Combo();//一次连击
                _eraseFlow.PlayRsp(_rsp);//匹配动画

                var patterns = _rsp.patterns.ToArray();
                foreach (var match in patterns)
                {
                    foreach (var m in match.elements)
                    {
                        var cell = _eraseFlow.eraseMap.GetCell(m);
                        if(cell != null)
                        {
                            cell.BlockCount -= 1;
                        }

                        var element = _eraseFlow.eraseMap.GetElementOrEmpty(m, ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if(element != null)
                        {
                            element.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
                        }
                    }
                }

                //前面一个SwapSegment以及后面所有MatchSegment逻辑处理完成, 看看是不是会有连锁
                foreach (var pp in patterns)
                {
                    // Each pattern gets its own match segment, queued after its cells were
                    // unblocked above.
                    _eraseFlow.timeline.InsertMatchSegment(_eraseFlow, pp);
                }
            }
            // Sent in both branches, so SwapFinish fires once for each ended swap, valid or not.
            Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.SwapFinish>.Create());
        }
    }
}
