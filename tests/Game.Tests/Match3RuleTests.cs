/*
 * Checks the match-three rules on small boards written as row strings, with the last string as row
 * y = 0 and x counting along each string. Each test calls Setup with a small number and then
 * builds its data with Map. Pattern shapes are read straight from a ZEraseMap. The other tests
 * build a controller with Start and call Settle after starting and after each move, then read
 * cells through At and the set of piece ids through Ids.
 */
using System.Linq;
using TaldaVel;
using UnityEngine;
using Xunit;
using static Game.Tests.Match3Play;

namespace Game.Tests
{
    public class Match3RuleTests
    {
        /// <summary>
        /// Each case gives the expected pattern name, the cell count and the rows. Because exactly
        /// one pattern must be found, the L of "A....", "A....", "AAA.." has to come back as one
        /// five-cell L_STYLE, not as a vertical three plus a horizontal three.
        /// </summary>
        [Theory]
        [InlineData(PatternName.THREE, 3, "AAA..")]
        [InlineData(PatternName.FOUR_ONE_LINE_H, 4, "AAAA.")]
        [InlineData(PatternName.FIVE_ONE_LINE, 5, "AAAAA")]
        [InlineData(PatternName.FOUR_ONE_LINE_V, 4, ".A...", ".A...", ".A...", ".A...")]
        [InlineData(PatternName.L_STYLE, 5, "A....", "A....", "AAA..")]
        [InlineData(PatternName.T_STYLE, 5, "AAA..", ".A...", ".A...")]
        [InlineData(PatternName.CROSS_STYLE, 5, ".A...", "AAA..", ".A...")]
        [InlineData(PatternName.SQUARE, 4, "AA...", "AA...")]
        public void PatternsAreFoundByShape(PatternName name, int cells, params string[] rows)
        {
            Setup(1);
            var map = new ZEraseMap(Map(rows), null);
            var patterns = ZPatternUtil.FindErasePatterns(map);
            Assert.Single(patterns);
            Assert.Equal(name, patterns[0].name);
            Assert.Equal(cells, patterns[0].elements.Length);
        }

        [Fact]
        public void DropPassesHolesAndFillsUnderAFrozenCellFromTheSide()
        {
            Setup(5);
            // Rows from the top: y = 4 "BCDEB", y = 3 "CDEBC", y = 2 "DEBC#", then two empty rows.
            // The ice at (2,2) freezes that B, and the # at (4,2) leaves a spot with no cell.
            var c = Start(Map(
                new[] { "BCDEB", "CDEBC", "DEBC#", ".....", "....." },
                ice: new[] { ".....", ".....", "..1..", ".....", "....." }));
            var map = c.eraseMap;
            var frozen = At(map, 2, 2);
            var overHole = At(map, 4, 3);
            Settle(c);

            Assert.True(c.isWaitingForInput);
            // The frozen piece keeps its cell and its ice, and the hole at (4,2) stays without a
            // cell. The spots (2,1) and (2,0) below the frozen piece can't be reached from above,
            // yet they must end up filled.
            Assert.Same(frozen, At(map, 2, 2));
            Assert.NotNull(map.GetElement(new ZCoordinate(2, 2), ZElementLayer.ICE));
            Assert.Null(map.GetCell(new ZCoordinate(4, 2)));
            Assert.NotNull(At(map, 2, 1));
            Assert.NotNull(At(map, 2, 0));
            // Every cell except the hole holds a piece: 24 on this five-by-five board.
            Assert.Equal(map.width * map.height - 1, Ids(map).Count);
            // The piece that started above the hole may have been erased. Only if it is still on
            // the board must it have fallen past y = 2.
            if (Ids(map).Contains(overHole.id))
                Assert.True(overHole.coordinate.y < 2);
        }

        [Fact]
        public void MatchedPiecesCountTowardTheGoalAndAFinishedGoalWins()
        {
            Setup(2);
            // Dragging (0,0) right turns the bottom row "ABAAC" into "BAAAC". The three A pieces
            // at x = 1..3 meet the goal of 3 A's.
            var c = Start(Map(new[] { "BCDEB", "CDEBC", "ABAAC" }, limit: 5, goal: 'A', need: 3));
            bool? won = null;
            ZEventManager.Instance.Listen<GameEvents.EraseGameFinish>(e => won = e.success);
            Settle(c);

            c.DragElement(new ZCoordinate(0, 0), ZDirection.RIGHT);
            Settle(c);

            var goal = c.eraseRuntime.goal;
            Assert.True(goal.targets[0].current >= 3);
            Assert.True(goal.IsTargetFinished());
            // won stays null unless EraseGameFinish is sent, so this also proves the event fired.
            // 4 is the limit of 5 less the one drag.
            Assert.True(won);
            Assert.Equal(4, c.eraseRuntime.successMoveLeft);
        }

        [Fact]
        public void LastMoveWithTheGoalOpenLoses()
        {
            Setup(2);
            // The same swap uses the only allowed move while the goal of 50 E pieces stays open.
            // The finish event must then report success false.
            var c = Start(Map(new[] { "BCDEB", "CDEBC", "ABAAC" }, limit: 1, goal: 'E', need: 50));
            bool? won = null;
            ZEventManager.Instance.Listen<GameEvents.EraseGameFinish>(e => won = e.success);
            Settle(c);

            c.DragElement(new ZCoordinate(0, 0), ZDirection.RIGHT);
            Settle(c);

            Assert.Equal(0, c.eraseRuntime.moveLeft);
            Assert.False(won);
        }

        [Fact]
        public void AnErasedSquarePieceRecordsItsPlanesTargetSoAnotherPlaneAimsElsewhere()
        {
            Setup(1);
            var data = Map(new[] { "BCDEB", "CDEBC", "DEBCD", "EBCDE", "BCDEB" });
            // Index 2 * 5 + 2 is the middle element of the five-wide layer, so the special piece
            // sits at (2,2) on a board with no standing match.
            data.layers[0].elements[2 * 5 + 2] = "SQUARE_ERASE";
            var c = Start(data);
            Settle(c);

            ZMsgUtil.SendMsg(At(c.eraseMap, 2, 2), ZPatternHelper.DoubleTapPattern(new ZCoordinate(2, 2)), c.eraseFlow, new ZEraseMsgResponse());
            // Exactly one target must be recorded. Its x plus y distance from (2,2) must exceed 1,
            // so it is neither the piece's own cell nor one of its four neighbours.
            var target = Assert.Single(c.eraseFlow.spadeTarget);
            Assert.True(System.Math.Abs(target.x - 2) + System.Math.Abs(target.y - 2) > 1);
        }

        [Fact]
        public void BoardWithoutMovesIsShuffled()
        {
            Setup(4);
            // This layout has no possible move, which the assertion below checks before anything
            // is settled.
            var rows = new[] { "CDCBD", "BBCAC", "DDAAB", "ABBDC", "CACDB" };
            var c = Start(Map(rows));
            var map = c.eraseMap;
            Assert.False(map.HasPossibleMove());
            // Ids sorted as a multiset and ids listed by position (index i gives x = i % 5, y = i
            // / 5) are kept so the result can be compared both ways.
            var before = Ids(map).Select(id => id).OrderBy(id => id).ToList();
            var layout = Enumerable.Range(0, 25).Select(i => At(map, i % 5, i / 5).id).ToList();

            Settle(c);

            Assert.True(c.isWaitingForInput);
            Assert.True(map.HasPossibleMove());
            Assert.Empty(ZPatternUtil.FindErasePatterns(map));
            // The same pieces must remain, none replaced or removed. They must stand in a new
            // order that has a move and no ready-made match.
            Assert.Equal(before, Ids(map).OrderBy(id => id).ToList());
            Assert.NotEqual(layout, Enumerable.Range(0, 25).Select(i => At(map, i % 5, i / 5).id).ToList());
        }
    }
}
