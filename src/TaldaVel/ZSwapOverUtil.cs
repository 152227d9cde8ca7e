/*
 * Works out the result of swapping two board elements. GetActionName reads an action name from the
 * swap table, using the first element's group string as the row and the second's as the column.
 * DoSwap then finds that name in a name-to-delegate map and runs the matching handler. Each
 * handler fills the response it receives through chained calls. These calls set the swap kind, add
 * the ordinary match messages, and for combos add erases, extra erase or jam patterns, animations,
 * blocked cells and a score key. The square combos share SquareCombo, which picks target cells and
 * adds one fly animation and one pattern per target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public static class ZSwapOverUtil
    {
        /// <summary>
        /// Handlers return nothing; every effect of a swap is written into the rsp object passed
        /// in.
        /// </summary>
        public delegate void ZSwapAction(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse rsp);

        /// <summary>
        /// Fallback action name, used when the table has no row or an empty value; it is also the
        /// map key for the Default handler.
        /// </summary>
        public static readonly string DEFAULT_ACTION = "Default";
        /// <summary>
        /// Keys must equal the names stored in the swap table. "SquareColor" is served by
        /// SquareColor_Simulation. A name missing from this map makes DoSwap log an error and leave
        /// the response unchanged.
        /// </summary>
        private static Dictionary<string, ZSwapAction> _actionMap = new Dictionary<string, ZSwapAction>()
        {
            {
                DEFAULT_ACTION,
                Default
            },
            {
                "LineH",
                LineH
            },
            {
                "LineV",
                LineV
            },
            {
                "Bomb",
                Bomb
            },
            {
                "EraseColor",
                EraseColor
            },
            {
                "LineCross",
                LineCross
            },
            {
                "LineBomb",
                LineBomb
            },
            {
                "LineColor",
                LineColor
            },
            {
                "SuperBomb",
                SuperBomb
            },
            {
                "BombColor",
                BombColor
            },
            {
                "FullScreen",
                FullScreen
            },
            {
                "SquareBase",
                SquareBase
            },
            {
                "SquareLineH",
                SquareLineH
            },
            {
                "SquareLineV",
                SquareLineV
            },
            {
                "SquareBomb",
                SquareBomb
            },
            {
                "SquareColor",
                SquareColor_Simulation
            },
            {
                "SuperSquare",
                SuperSquare
            }
        };

        /// <summary>
        /// Returns DEFAULT_ACTION when no row exists for f, or when the value read with t is null
        /// or empty. For example, a group string with no table row yields "Default" whatever t is.
        /// </summary>
        public static string GetActionName(string f, string t)
        {
            var cell = ZTableManager.Instance.GetM3SwapByID(f);
            if (cell == null)
            {
                return DEFAULT_ACTION;
            }
            string actionName = cell.GetValue(t);
            if (string.IsNullOrEmpty(actionName))
            {
                actionName = DEFAULT_ACTION;
            }
            return actionName;
        }

        /// <summary>
        /// Argument order matters: from picks the table row and to picks the column, so the table
        /// alone decides whether swapping A onto B acts like B onto A. The same rsp instance is
        /// returned, whether or not a handler ran.
        /// </summary>
        public static ZEraseMsgResponse DoSwap(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse rsp)
        {
            string gf = from.GetGroupString();
            string gt = to.GetGroupString();
            string action = GetActionName(gf, gt);
            ZSwapAction func = null;
            _actionMap.TryGetValue(action, out func);
            if (func != null)
            {
                func(from, to, patterns, bundle, rsp);
            }
            else
            {
                Debug.LogError("No swap action: " + action);
            }
            return rsp;
        }

        /// <summary>
        /// With no match messages the response is set to SwapBack and nothing else is added.
        /// Otherwise the swap is marked reversible and the messages are appended.
        /// </summary>
        private static void Default(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            if (patterns.Length <= 0)
            {
                resp.SwapBack();
                return;
            }
            resp.SwapReversible().Pattern(patterns);
        }

        /// <summary>
        /// LineH, LineV and Bomb have the same body: a reversible swap, the ordinary matches, then
        /// the map's SwapPattern for the two elements appended after them.
        /// </summary>
        private static void LineH(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            resp.SwapReversible().Pattern(patterns).Pattern(bundle.eraseMap.SwapPattern(from, to));
        }

        private static void LineV(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            resp.SwapReversible().Pattern(patterns).Pattern(bundle.eraseMap.SwapPattern(from, to));
        }

        private static void Bomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            resp.SwapReversible().Pattern(patterns).Pattern(bundle.eraseMap.SwapPattern(from, to));
        }

        private static void EraseColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // If from is in the COLOR_ERASE group, it is the color piece and to is the target.
            // Otherwise to is taken as the color piece and from as the target, even when neither
            // is COLOR_ERASE.
            var colorErase = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            var target = (from.group != ZElementGroup.COLOR_ERASE) ? from : to;
            ZCoordinate[] tars;
            uint[] flyOffs, flyDelays;
            uint swapT;
            // The jam flag is computed once from both elements and passed to every erase call that
            // takes it.
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            // Chained calls and their arguments are evaluated left to right. So EraseColor fills
            // tars, flyOffs, flyDelays and swapT before BlockCell and MagicErase read them; moving
            // those calls ahead of the EraseColor pattern would pass unassigned values. swapT also
            // serves as the block duration for the color piece's cell.
            resp.SwapReversible().Pattern(patterns)
                .Erase(colorErase)
                .Pattern(bundle.eraseMap.EraseColor(colorErase, target, ignoreJam, out tars, out flyOffs, out flyDelays, out swapT))
                .BlockCell(colorErase.coordinate, (int)swapT)
                .Animate(bundle.prefinedAnim.MagicErase(colorErase, colorErase, tars, flyOffs, flyDelays, swapT))
                .AddScore("eraseMagic");
        }

        /// <summary>
        /// Same as LineH, except the SwapPattern is appended before the ordinary matches.
        /// </summary>
        private static void SquareBase(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            resp.SwapReversible().Pattern(bundle.eraseMap.SwapPattern(from, to)).Pattern(patterns);
        }

        /// <summary>
        /// Irreversible special swap. It erases to with a normal animation, then from, then a full
        /// row and column through from.coordinate. The out end points lh/rh and lv/rv feed the two
        /// line animations, so both erase patterns must come before those Animate calls.
        /// </summary>
        private static void LineCross(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            ZCoordinate lh, rh, lv, rv;
            resp.SwapIrreversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(to)
                .Animate(bundle.prefinedAnim.NormalErase(to, 0f, false))
                .Erase(from)
                .Pattern(bundle.eraseMap.EraseH(from.coordinate, out lh, out rh, ignoreJam, false))
                .Pattern(bundle.eraseMap.EraseV(from.coordinate, out lv, out rv, ignoreJam, true))
                .Animate(bundle.prefinedAnim.LineHErase(from, lh, rh, -1))
                .Animate(bundle.prefinedAnim.LineVErase(from, lv, rv, -1))
                .AddScore("stripeStripe");
        }

        /// <summary>
        /// EraseThreeLine fills bombT, which is only read later by GetThreeLineEdges for the
        /// animation. Both the erase and the jam pattern are centered on from.coordinate.
        /// </summary>
        private static void LineBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            List<ZCoordinate> bombT;
            resp.SwapIrreversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(to)
                .Erase(from)
                .Pattern(bundle.eraseMap.EraseThreeLine(from.coordinate, out bombT)) // here select line
                .Pattern(ZPatternHelper.CreateJamThreeLine(bundle.eraseMap, from.coordinate))
                .Animate(bundle.prefinedAnim.ThreeLineErase(from, to, ZMapPickeUtil.GetThreeLineEdges(bundle.eraseMap, bombT, from.coordinate)))
                .AddScore("stripeBomb");
        }

        /// <summary>
        /// Reversible special swap. MagicTurnSpecial runs with the "magic_turn_line" key and sets
        /// tars, flyOffs, flyDelays, swapT and effectType. effectType then becomes the block
        /// duration for both the color cell and the target cell. MagicTurnSpecial and MagicErase
        /// receive from, not colorErase, as their element argument.
        /// </summary>
        private static void LineColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var colorErase = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            var target = (from.group != ZElementGroup.COLOR_ERASE) ? from : to;
            ZCoordinate[] tars;
            uint[] flyOffs, flyDelays;
            uint swapT;
            uint effectType;
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            resp.SwapReversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(colorErase)
                .Erase(target)
                .Animate(bundle.prefinedAnim.NormalErase(target, 0f, false))
                .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_line", bundle.eraseMap, from, target, ignoreJam, out tars, out flyOffs, out flyDelays, out swapT, out effectType))
                .Animate(bundle.prefinedAnim.MagicErase(from, colorErase, tars, flyOffs, flyDelays, swapT))
                .BlockCell(colorErase.coordinate, (int)effectType)
                .BlockCell(target.coordinate, (int)effectType)
                .AddScore("stripeMagic");
        }

        /// <summary>
        /// Reversible special swap. Both elements are erased and the animation is queued before the
        /// EraseSuperBomb pattern, which is centered on from.coordinate.
        /// </summary>
        private static void SuperBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            resp.SwapReversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(from)
                .Erase(to)
                .Animate(bundle.prefinedAnim.SuperBombErase(from, to))
                .Pattern(bundle.eraseMap.EraseSuperBomb(from.coordinate, ignoreJam))
                .AddScore("bombBomb");
        }

        /// <summary>
        /// Same flow as LineColor but irreversible, with the "magic_turn_bomb" key; the out value
        /// erase sets how long both cells stay blocked.
        /// </summary>
        private static void BombColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var magic = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            var normal = (from.group != ZElementGroup.COLOR_ERASE) ? from : to;
            ZCoordinate[] tars;
            uint[] flyOffs, flyDelays;
            uint swapT;
            uint erase;
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            resp.SwapIrreversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(magic)
                .Erase(normal)
                .Animate(bundle.prefinedAnim.NormalErase(normal, 0f, false))
                .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_bomb", bundle.eraseMap, from, normal, ignoreJam, out tars, out flyOffs, out flyDelays, out swapT, out erase))
                .Animate(bundle.prefinedAnim.MagicErase(from, magic, tars, flyOffs, flyDelays, swapT))
                .BlockCell(magic.coordinate, (int)erase)
                .BlockCell(normal.coordinate, (int)erase)
                .AddScore("bombMagic");
        }

        /// <summary>
        /// The full-screen coordinate list is picked once, before the chain. Both the erase pattern
        /// and the jam pattern then use that same list, centered on from.coordinate.
        /// </summary>
        private static void FullScreen(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            List<ZCoordinate> tars = ZMapPickeUtil.FullScreen(bundle.eraseMap);
            resp.SwapReversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(from)
                .Erase(to)
                .Animate(bundle.prefinedAnim.FullScreenErase(from, to))
                .Pattern(ZPatternHelper.EraseFullScreen(tars, from.coordinate))
                .Pattern(ZPatternHelper.CreateJamFullScreen(tars, from.coordinate, ignoreJam))
                .AddScore("magicMagic");
        }

        /// <summary>
        /// Settings for SquareCombo: one target, the message "square_line_h", which also chooses
        /// the fly effect, and Square_Plane_Seg as the pattern delay. The score is added after
        /// SquareCombo, so it is the last entry.
        /// </summary>
        private static void SquareLineH(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var setting = new SquareCombErase() { flyCount = 1, msg = "square_line_h", delay = ZEraseConfig.segConfig.Square_Plane_Seg };
            SquareCombo(from, to, patterns, bundle, resp, setting);
            resp.AddScore("squareStripe");
        }

        /// <summary>
        /// Same as SquareLineH, with the message "square_line_v".
        /// </summary>
        private static void SquareLineV(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var setting = new SquareCombErase() { flyCount = 1, msg = "square_line_v", delay = ZEraseConfig.segConfig.Square_Plane_Seg };
            SquareCombo(from, to, patterns, bundle, resp, setting);
            resp.AddScore("squareStripe");
        }

        /// <summary>
        /// Same setup with the message "square_bomb"; this selects the bomb fly effect and the
        /// "squareBomb" score.
        /// </summary>
        private static void SquareBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var setting = new SquareCombErase() { flyCount = 1, msg = "square_bomb", delay = ZEraseConfig.segConfig.Square_Plane_Seg };
            SquareCombo(from, to, patterns, bundle, resp, setting);
            resp.AddScore("squareBomb");
        }

        /// <summary>
        /// Shared body of the three square combos. regular is whichever element has the
        /// SQUARE_ERASE name, and another is the other one; if neither has it, regular is to and
        /// another is from. EraseSquare fills comboCells, and both swapped coordinates are then
        /// added. So the set passed to target picking holds the square's cells plus both swap
        /// positions.
        /// </summary>
        private static void SquareCombo(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp, SquareCombErase comb)
        {
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            List<ZCoordinate> comboCells;
            var regular = (from.name == ZElementName.SQUARE_ERASE) ? from : to;
            var another = (from.name == ZElementName.SQUARE_ERASE) ? to : from;
            var eraseSquare = bundle.eraseMap.EraseSquare(from, out comboCells, 0, to);//square bloom
            comboCells.Add(from.coordinate);
            comboCells.Add(to.coordinate);
            var createJamArea = ZPatternHelper.CreateJamArea(bundle.eraseMap, from.coordinate, 0, comboCells, ignoreJam, from.coordinate);

            // ZCoordinate.zero sits in the constructor's comparer slot, so it serves as the
            // equality comparer for this set.
            var comboSet = new HashSet<ZCoordinate>(comboCells, ZCoordinate.zero);

            // The number of targets requested is comb.flyCount, which is 1 for all three square
            // combos.
            var targets = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, comb.flyCount, bundle, comboSet, ignoreJam);

            // Flags come first. Then both elements are erased with their animations, both cells
            // are blocked for Normal_Element_Erase_Seg, and the ordinary matches, the square erase
            // and the jam area are appended in that order.
            resp.SwapReversible().SpecialSwap();

            resp.Erase(from)
                .Animate(bundle.prefinedAnim.SmallCrossErase(from))
                .Animate(bundle.prefinedAnim.NoEffectErase(regular, targets.Count >= 0));

            resp.Erase(to)
                .Animate(bundle.prefinedAnim.NormalErase(another));

            resp.BlockCell(from.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
            resp.BlockCell(to.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
            resp.Pattern(patterns);
            resp.Pattern(eraseSquare);
            resp.Pattern(createJamArea);
            // "square_line_h" or "square_line_v" selects fx_cross_line, "square_bomb" selects
            // fx_cross_bomb, and any other message keeps fx_cross_extra.
            string effectName = "fx_cross_extra";
            if (comb.msg.Equals("square_line_v") || comb.msg.Equals("square_line_h"))
            {
                effectName = "fx_cross_line";
            }
            else if (comb.msg.Equals("square_bomb"))
            {
                effectName = "fx_cross_bomb";
            }

            // Each target gets one FlyPlane animation and a SquareCombPattern at comb.delay. When
            // a jam area message exists, a jam pattern is added one step earlier, at comb.delay -
            // 1. With delay D, the jam lands at D-1 and the combo erase at D.
            for (int i = 0; i < targets.Count; ++i)
            {
                ItemSpadeTarget it = targets[i];
                resp.Animate(bundle.prefinedAnim.FlyPlane(from, effectName, it.co, bundle));
                ZCoordinate[] targ = new ZCoordinate[] { it.co };
                if (createJamArea != null)
                {
                    resp.Pattern(ZPatternHelper.CreateJamPattern(targ, it.co, comb.delay - 1));
                }
                resp.Pattern(ZPatternHelper.SquareCombPattern(targ, it.co, comb.msg, comb.delay));
            }
        }

        /// <summary>
        /// Served by the "SquareColor" key. It is the BombColor flow with the "magic_turn_square"
        /// key and the "squareMagic" score.
        /// </summary>
        private static void SquareColor_Simulation(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            var magic = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            var normal = (from.group != ZElementGroup.COLOR_ERASE) ? from : to;
            ZCoordinate[] tars;
            uint[] flyOffs, flyDelays;
            uint swapT, erase;
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            resp.SwapIrreversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(magic)
                .Erase(normal)
                .Animate(bundle.prefinedAnim.NormalErase(normal, 0f, false))
                .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_square", bundle.eraseMap, from, normal, ignoreJam, out tars, out flyOffs, out flyDelays, out swapT, out erase))
                .Animate(bundle.prefinedAnim.MagicErase(from, magic, tars, flyOffs, flyDelays, swapT))
                .BlockCell(magic.coordinate, (int)erase)
                .BlockCell(normal.coordinate, (int)erase)
                .AddScore("squareMagic");
        }

        /// <summary>
        /// EraseSquareSquare fills comboSet. The jam area gets both swap coordinates, and target
        /// picking always asks for 3 cells. Unlike SquareCombo, each target's jam pattern uses the
        /// same delay as its erase, not delay - 1. The score is added only after the loop.
        /// </summary>
        private static void SuperSquare(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            bool ignoreJam = bundle.eraseMap.HasJamsInElements(from, to);
            var delay = ZEraseConfig.segConfig.Square_Plane_Seg;
            List<ZCoordinate> comboSet;
            ZEraseMsg eraseSquare = bundle.eraseMap.EraseSquareSquare(from, out comboSet);
            ZEraseMsg createJamArea = ZPatternHelper.CreateJamArea(bundle.eraseMap, from.coordinate, 0, comboSet, ignoreJam, from.coordinate, to.coordinate);
            HashSet<ZCoordinate> set = new HashSet<ZCoordinate>(comboSet, ZCoordinate.zero);
            var targets = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, 3, bundle, set, ignoreJam);

            resp.SwapReversible().SpecialSwap()
                .Pattern(patterns)
                .Erase(from)
                .Animate(bundle.prefinedAnim.Square3x3Erase(from))
                .Animate(bundle.prefinedAnim.NoEffectErase(from, targets.Count >= 0))
                .Erase(to)
                .Animate(bundle.prefinedAnim.NoEffectErase(to, targets.Count >= 0))
                .Pattern(eraseSquare)
                .Pattern(createJamArea);

            for (int i = 0; i < targets.Count; ++i)
            {
                ItemSpadeTarget it = targets[i];
                resp.Animate(bundle.prefinedAnim.FlyPlane(from, "fx_cross_extra", it.co, bundle));
                resp.Pattern(ZPatternHelper.EraseSquareSquare_SingleCell(bundle.eraseMap, it.co, delay));
                if (createJamArea != null)
                {
                    resp.Pattern(ZPatternHelper.CreateJamPattern(new ZCoordinate[] { it.co }, it.co, delay));
                }
            }
            resp.AddScore("squareSquare");
        }
    }
}
