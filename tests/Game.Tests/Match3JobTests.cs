/*
 * Plays match-3 headless through the Match3Play helpers: seed the random generator, load or build
 * a map, start a controller and Settle it until it waits for input. Element ids taken before and
 * after a move show what was erased, kept or newly filled. The tests check a full, match-free
 * start, one ordinary three-match, a crossing of two line pieces, and that the bot gives the same
 * result on the same seed.
 */
using System.Linq;
using TaldaVel;
using Xunit;
using static Game.Tests.Match3Play;

namespace Game.Tests
{
    public class Match3JobTests
    {
        /// <summary>
        /// Right and up are enough, since every neighbouring pair is tried from its lower or left
        /// cell.
        /// </summary>
        static readonly ZDirection[] Dirs = { ZDirection.RIGHT, ZDirection.TOP };

        /// <summary>A swap of two cells and the patterns it makes, tried on the board and undone.</summary>
        static System.Collections.Generic.List<ZErasePattern> Try(ZEraseMap map, ZCoordinate a, ZCoordinate b)
        {
            var ea = map.GetElement(a, ZElementLayer.OBJECT);
            var eb = map.GetElement(b, ZElementLayer.OBJECT);
            map.SwapElement(a, b);
            var patterns = ZPatternUtil.FindErasePatterns(map, ea, eb);
            // The swap is undone, so the map is unchanged; ea and eb are read before the swap, so
            // they are the moving pieces.
            map.SwapElement(a, b);
            return patterns;
        }

        [Fact]
        public void Level1LoadsFullWithoutReadyMatch()
        {
            Setup(7);
            var data = LoadLevel(1);
            var c = Start(data);
            var map = c.eraseMap;
            Assert.Equal(data.width, map.width);
            Assert.Equal(data.height, map.height);
            // Every cell holds an object piece.
            Assert.Equal(data.width * data.height, Ids(map).Count);
            Assert.Empty(ZPatternUtil.FindErasePatterns(map));
            Assert.True(map.HasPossibleMove());
            Settle(c);
            Assert.True(c.isWaitingForInput);
            Assert.Equal(data.limit, c.eraseRuntime.moveLeft);
        }

        [Fact]
        public void LegalSwapErasesDropsFillsAndCountsAMove()
        {
            Setup(7);
            var c = Start(LoadLevel(1));
            Settle(c);
            var map = c.eraseMap;
            var runtime = c.eraseRuntime;

            ZCoordinate from = default, to = default;
            ZErasePattern three = null;
            for (int x = 0; x < map.width && three == null; x++)
                for (int y = 0; y < map.height && three == null; y++)
                    foreach (var d in Dirs)
                    {
                        var a = new ZCoordinate(x, y);
                        if (!map.CanSwap(a, a + d)) continue;
                        var p = Try(map, a, a + d);
                        var color = p.Count == 1 ? At(map, a.x, a.y).color : 0;
                        // The piece read at a is the one moving to a + d, so this finds a swap
                        // making exactly one THREE centred where that piece lands.
                        if (p.Count == 1 && p[0].name == PatternName.THREE && p[0].center == a + d && (color == 1 || color == 2))
                        {
                            from = a; to = a + d; three = p[0];
                            // The break leaves only the foreach loop; the three == null conditions
                            // stop the outer loops.
                            break;
                        }
                    }
            Assert.NotNull(three);

            var target = At(map, from.x, from.y).name;
            var goal = runtime.goal.targets.First(t => t.target.ToString() == target.ToString());
            int goalBefore = goal.current, movesBefore = runtime.moveLeft, scoreBefore = runtime.levelScore;
            var idsBefore = Ids(map);
            // The swap is done only to read the ids of the pattern's pieces and of the piece above
            // its top cell, then undone before DragElement.
            map.SwapElement(from, to);
            var erased = three.elements.Select(co => At(map, co.x, co.y).id).ToList();
            var top = three.elements.OrderByDescending(co => co.y).First();
            var above = top.y + 1 < map.height ? At(map, top.x, top.y + 1) : null;
            map.SwapElement(from, to);

            Assert.True(c.DragElement(from, to.x > from.x ? ZDirection.RIGHT : ZDirection.TOP));
            Settle(c);

            Assert.Equal(movesBefore - 1, runtime.moveLeft);
            Assert.True(runtime.levelScore > scoreBefore);
            Assert.True(goal.current >= goalBefore + 3);
            var idsAfter = Ids(map);
            Assert.Equal(map.width * map.height, idsAfter.Count);
            Assert.All(erased, id => Assert.DoesNotContain(id, idsAfter));
            Assert.True(idsAfter.Count(id => !idsBefore.Contains(id)) >= 3);
            // If the piece above survives the erase, it must have fallen below its old row.
            if (above != null && idsAfter.Contains(above.id))
                Assert.True(above.coordinate.y < top.y + 1);
            Assert.Empty(ZPatternUtil.FindErasePatterns(map));
        }

        [Fact]
        public void TwoMadeSpecialsSwappedTogetherDoTheirTableCombination()
        {
            Setup(3);
            var c = Start(Map(new[]
            {
                "AEDDEAA",
                "DBBCAEB",
                "ADCACDD",
                "ECADACD",
                "BAADDBE",
                "BABBCDD",
                "ACACCDE",
            }));
            Settle(c);
            var map = c.eraseMap;

            // A column of four made by the swap leaves a vertical line piece, which falls one cell.
            c.DragElement(new ZCoordinate(1, 1), ZDirection.RIGHT);
            Settle(c);
            Assert.Equal(ZElementName.LINE_V, At(map, 2, 0).name);

            // A row of four leaves a horizontal line piece right above it.
            c.DragElement(new ZCoordinate(2, 1), ZDirection.TOP);
            Settle(c);
            Assert.Equal(ZElementName.LINE_H, At(map, 2, 1).name);

            Assert.Equal("LineCross", ZSwapOverUtil.GetActionName("line_v", "line_h"));
            // The row and column ids through the two line pieces, which their crossing must clear.
            var row = Enumerable.Range(0, map.width).Select(x => At(map, x, 1).id).ToList();
            var column = Enumerable.Range(0, map.height).Select(y => At(map, 2, y).id).ToList();
            int score = c.eraseRuntime.levelScore;

            c.DragElement(new ZCoordinate(2, 0), ZDirection.TOP);
            Settle(c);

            var ids = Ids(map);
            Assert.All(row.Concat(column), id => Assert.DoesNotContain(id, ids));
            Assert.True(c.eraseRuntime.levelScore >= score + ZTableManager.Instance.GetM3ScoreByID("stripeStripe").Score);
        }

        [Fact]
        public void BotPlaysLevel1ToAnEndAndTheSameSeedGivesTheSameResult()
        {
            Setup(11);
            var first = new ZBotTask(LoadLevel(1), new string[0]);
            first.Run();
            // The seed is set again, so both runs draw the same random sequence.
            Setup(11);
            var second = new ZBotTask(LoadLevel(1), new string[0]);
            second.Run();

            Assert.True(first.score > 0);
            Assert.Equal(first.isSuccess, second.isSuccess);
            Assert.Equal(first.score, second.score);
            Assert.Equal(first.leftMoveOrTime, second.leftMoveOrTime);
        }
    }
}
