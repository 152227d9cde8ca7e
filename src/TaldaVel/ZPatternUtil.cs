/*
 * Builds a grid of match colours with MatchColor, then finds patterns in passes: horizontal and
 * vertical runs of three or more, merging runs that share a cell into one group, classifying each
 * group by its longest run and its crossings, then 2x2 squares that can swallow plain threes.
 * Focus pieces only steer where centres go and which patterns survive at the end. Count and
 * isExploreBlocked are standalone helpers for counting along one line and for the reach of a
 * blast.
 */
using System;
using System.Collections.Generic;

namespace TaldaVel
{
    /// <summary>
    /// Finds the patterns standing on the board: lines of 3, 4 and 5, L, T and cross shapes, and
    /// 2x2 squares, made of normal pieces of one colour that are free to match.
    /// </summary>
    public static class ZPatternUtil
    {
        /// <summary>
        /// The colour a cell matches with, or 0: a normal centre piece whose colour shows, that is
        /// neither falling nor already matching, in a cell no segment holds.
        /// </summary>
        public static int MatchColor(ZEraseMap map, ZCoordinate co)
        {
            ZEraseCell cell = map.GetCell(co);
            // Missing, blocked or hidden cells never match.
            if (cell == null || cell.IsBlocked || cell.hideObject)
            {
                return 0;
            }
            ZEraseElement e = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
            // A colour of 0 or below is treated as no colour, so 0 means no match throughout this
            // class.
            if (e == null || e.group != ZElementGroup.NORMAL || e.color <= 0)
            {
                return 0;
            }
            // Pieces already matching or falling are left out, so they are not matched a second
            // time.
            if (e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0 ||
                e.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) != 0)
            {
                return 0;
            }
            return e.color;
        }

        /// <summary>
        /// How many cells in a row from co (not counted) in dir match color.
        /// </summary>
        public static int Count(ZEraseMap map, ZCoordinate co, ZDirection dir, int color)
        {
            int n = 0;
            ZCoordinate c = co + dir;
            // Stops at the first cell that does not match. A colour of 0 or less counts nothing,
            // so a 0 from MatchColor cannot chain over empty cells. With three matching cells and
            // then a different one in dir, the result is 3.
            while (color > 0 && MatchColor(map, c) == color)
            {
                n++;
                c = c + dir;
            }
            return n;
        }

        /// <summary>
        /// A maximal line of one colour, three or more long. group is the label used to merge
        /// crossing runs.
        /// </summary>
        private class Run
        {
            public bool horizontal;
            public List<ZCoordinate> cells = new List<ZCoordinate>();
            public int group;
        }

        /// <summary>
        /// All patterns on the board, or with focus pieces given only those that contain one of
        /// them. A pattern's centre, where its special piece appears, is a focus piece when one is
        /// in it, else the crossing of an L/T/cross, the middle of a line or the lower-left cell of
        /// a square.
        /// </summary>
        public static List<ZErasePattern> FindErasePatterns(ZEraseMap map, params ZEraseElement[] focus)
        {
            int w = map.width;
            int h = map.height;
            // Colours are computed once, so every later pass reads the same picture of the board.
            var colors = new int[w, h];
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    colors[i, j] = MatchColor(map, new ZCoordinate(i, j));
                }
            }

            var focusCos = new List<ZCoordinate>();
            if (focus != null)
            {
                foreach (var f in focus)
                {
                    if (f != null)
                    {
                        // Only focus coordinates are kept, and null focus entries are skipped.
                        focusCos.Add(f.coordinate);
                    }
                }
            }

            // 1. runs of three or more
            var runs = new List<Run>();
            // Each cell maps to the run through it in each direction. A cell lies in at most one
            // horizontal and one vertical run.
            var hRunAt = new Run[w, h];
            var vRunAt = new Run[w, h];
            for (int j = 0; j < h; j++)
            {
                int i = 0;
                while (i < w)
                {
                    int c = colors[i, j];
                    int e = i + 1;
                    // e ends on the first cell of another colour: colours 2,2,2,1 starting at i =
                    // 0 give e = 3, a run of three.
                    while (c > 0 && e < w && colors[e, j] == c)
                    {
                        e++;
                    }
                    if (c > 0 && e - i >= 3)
                    {
                        var run = new Run { horizontal = true };
                        for (int k = i; k < e; k++)
                        {
                            run.cells.Add(new ZCoordinate(k, j));
                            hRunAt[k, j] = run;
                        }
                        runs.Add(run);
                    }
                    // Jumps past the whole stretch, so each run is recorded once and stretches
                    // shorter than three are skipped.
                    i = e;
                }
            }
            // Same scan for columns, filling vRunAt.
            for (int i = 0; i < w; i++)
            {
                int j = 0;
                while (j < h)
                {
                    int c = colors[i, j];
                    int e = j + 1;
                    while (c > 0 && e < h && colors[i, e] == c)
                    {
                        e++;
                    }
                    if (c > 0 && e - j >= 3)
                    {
                        var run = new Run { horizontal = false };
                        for (int k = j; k < e; k++)
                        {
                            run.cells.Add(new ZCoordinate(i, k));
                            vRunAt[i, k] = run;
                        }
                        runs.Add(run);
                    }
                    j = e;
                }
            }

            // 2. runs crossing each other form one group
            for (int r = 0; r < runs.Count; r++)
            {
                // Each run starts as its own group, labelled by its index.
                runs[r].group = r;
            }
            // Repeats until a pass merges nothing, always relabelling to the smaller label, so a
            // chain of crossings ends under one label. For example, horizontal run 0 crosses
            // vertical run 3, which crosses horizontal run 5: all three end as group 0.
            bool merged = true;
            while (merged)
            {
                merged = false;
                foreach (var run in runs)
                {
                    foreach (var co in run.cells)
                    {
                        // A horizontal run checks only the vertical run at each of its cells, and
                        // the reverse. Two runs in the same direction never share a cell.
                        Run other = run.horizontal ? vRunAt[co.x, co.y] : hRunAt[co.x, co.y];
                        if (other != null && other.group != run.group)
                        {
                            int g = Math.Min(other.group, run.group);
                            int old = Math.Max(other.group, run.group);
                            foreach (var rr in runs)
                            {
                                if (rr.group == old)
                                {
                                    rr.group = g;
                                }
                            }
                            merged = true;
                        }
                    }
                }
            }

            // 3. one pattern per group
            var patterns = new List<ZErasePattern>();
            var patternAt = new Dictionary<ZCoordinate, ZErasePattern>();
            // Labels are run indices, so counting g up to the number of runs reaches every label;
            // labels merged away are empty and skipped.
            for (int g = 0; g < runs.Count; g++)
            {
                var groupRuns = runs.FindAll(r => r.group == g);
                if (groupRuns.Count == 0)
                {
                    continue;
                }
                ZErasePattern pt = ClassifyGroup(groupRuns, hRunAt, vRunAt, focusCos);
                patterns.Add(pt);
                foreach (var co in pt.elements)
                {
                    // patternAt records each cell's pattern for the square pass.
                    patternAt[co] = pt;
                }
            }

            // 4. squares, which take in a plain three they touch
            var inSquare = new HashSet<ZCoordinate>();
            for (int i = 0; i + 1 < w; i++)
            {
                for (int j = 0; j + 1 < h; j++)
                {
                    int c = colors[i, j];
                    if (c <= 0 || colors[i + 1, j] != c || colors[i, j + 1] != c || colors[i + 1, j + 1] != c)
                    {
                        continue;
                    }
                    var square = new ZCoordinate[]
                    {
                        new ZCoordinate(i, j), new ZCoordinate(i + 1, j),
                        new ZCoordinate(i, j + 1), new ZCoordinate(i + 1, j + 1),
                    };
                    bool free = true;
                    foreach (var co in square)
                    {
                        ZErasePattern owner;
                        // A square is skipped if any of its cells is already in a square or in a
                        // pattern other than a plain THREE, so lines and shapes win over squares.
                        // Squares overlapping each other go to the first one scanned.
                        if (inSquare.Contains(co) || (patternAt.TryGetValue(co, out owner) && owner.name != PatternName.THREE))
                        {
                            free = false;
                        }
                    }
                    if (!free)
                    {
                        continue;
                    }

                    var cells = new List<ZCoordinate>(square);
                    foreach (var co in square)
                    {
                        ZErasePattern three;
                        // Remove succeeds only the first time, so a three touching two square
                        // cells is merged once. A square at (0,0)-(1,1) with a three along
                        // (0,0),(1,0),(2,0) becomes five cells, adding (2,0).
                        if (patternAt.TryGetValue(co, out three) && patterns.Remove(three))
                        {
                            foreach (var tc in three.elements)
                            {
                                if (!cells.Contains(tc))
                                {
                                    cells.Add(tc);
                                }
                            }
                        }
                    }
                    var pt = new ZErasePattern();
                    pt.name = PatternName.SQUARE;
                    pt.elements = cells.ToArray();
                    // The centre is a focus cell among the square's four, else (i, j), the corner
                    // with the smallest x and y.
                    pt.center = PickFocus(square, focusCos, square[0]);
                    patterns.Add(pt);
                    foreach (var co in cells)
                    {
                        inSquare.Add(co);
                        patternAt[co] = pt;
                    }
                }
            }

            if (focusCos.Count > 0)
            {
                // Patterns are built for the whole board first, because squares may swallow
                // threes. Only then are those holding no focus cell dropped.
                patterns.RemoveAll(p => Array.FindIndex(p.elements, co => focusCos.Contains(co)) < 0);
            }
            return patterns;
        }

        /// <summary>
        /// Returns the first focus coordinate, in focus order, that lies in cells, else the
        /// fallback.
        /// </summary>
        private static ZCoordinate PickFocus(IList<ZCoordinate> cells, List<ZCoordinate> focusCos, ZCoordinate fallback)
        {
            foreach (var f in focusCos)
            {
                if (cells.Contains(f))
                {
                    return f;
                }
            }
            return fallback;
        }

        private static ZErasePattern ClassifyGroup(List<Run> groupRuns, Run[,] hRunAt, Run[,] vRunAt, List<ZCoordinate> focusCos)
        {
            var cells = new List<ZCoordinate>();
            // On equal lengths the earlier run in the group stays the longest.
            Run longest = groupRuns[0];
            foreach (var run in groupRuns)
            {
                if (run.cells.Count > longest.cells.Count)
                {
                    longest = run;
                }
                foreach (var co in run.cells)
                {
                    if (!cells.Contains(co))
                    {
                        cells.Add(co);
                    }
                }
            }

            var pt = new ZErasePattern();
            pt.elements = cells.ToArray();
            // Index Count / 2: a run of 3 gives its second cell, a run of 4 its third.
            ZCoordinate middle = longest.cells[longest.cells.Count / 2];

            // A line of five or more takes precedence even when the group also has crossings.
            if (longest.cells.Count >= 5)
            {
                pt.name = PatternName.FIVE_ONE_LINE;
                pt.center = PickFocus(longest.cells, focusCos, middle);
                return pt;
            }

            // Crossings of a row and a column; a focus crossing is preferred.
            var crossings = new List<ZCoordinate>();
            foreach (var co in cells)
            {
                if (hRunAt[co.x, co.y] != null && vRunAt[co.x, co.y] != null)
                {
                    crossings.Add(co);
                }
            }
            if (crossings.Count > 0)
            {
                // With several crossings, a focus crossing is used if there is one, else the first
                // crossing in cell order.
                ZCoordinate cross = PickFocus(crossings, focusCos, crossings[0]);
                bool hEnd = IsEnd(hRunAt[cross.x, cross.y], cross);
                bool vEnd = IsEnd(vRunAt[cross.x, cross.y], cross);
                // At the end of both runs it is an L, at the end of one a T, and in the middle of
                // both a cross. Rows (0,0)-(2,0) and columns (0,0)-(0,2) meet at (0,0), an end of
                // each, giving an L.
                if (hEnd && vEnd)
                {
                    pt.name = PatternName.L_STYLE;
                }
                else if (hEnd || vEnd)
                {
                    pt.name = PatternName.T_STYLE;
                }
                else
                {
                    pt.name = PatternName.CROSS_STYLE;
                }
                pt.center = cross;
                return pt;
            }

            // With no crossing and no five, the direction of a four comes from its longest run.
            if (longest.cells.Count == 4)
            {
                pt.name = longest.horizontal ? PatternName.FOUR_ONE_LINE_H : PatternName.FOUR_ONE_LINE_V;
            }
            else
            {
                pt.name = PatternName.THREE;
            }
            pt.center = PickFocus(longest.cells, focusCos, middle);
            return pt;
        }

        private static bool IsEnd(Run run, ZCoordinate co)
        {
            return run.cells[0] == co || run.cells[run.cells.Count - 1] == co;
        }

        /// <summary>
        /// Whether a cell that stops effects lies on the way from one cell to another (both ends
        /// excluded), so a blast from `from` does not reach `to`.
        /// </summary>
        public static bool isExploreBlocked(ZCoordinate from, ZCoordinate to, ZEraseMap map)
        {
            int dx = to.x - from.x;
            int dy = to.y - from.y;
            // Steps is the larger of the two distances, and k walks the cells strictly between the
            // ends, rounding halves away from zero. From (0,0) to (4,2) it checks (1,1), (2,1) and
            // (3,2). Neighbouring or identical cells check nothing and return false.
            int steps = Math.Max(Math.Abs(dx), Math.Abs(dy));
            for (int k = 1; k < steps; k++)
            {
                var c = new ZCoordinate(from.x + (int)Math.Round((double)dx * k / steps, MidpointRounding.AwayFromZero),
                    from.y + (int)Math.Round((double)dy * k / steps, MidpointRounding.AwayFromZero));
                if (c == from || c == to)
                {
                    continue;
                }
                ZEraseCell cell = map.GetCell(c);
                // Missing cells do not block.
                if (cell != null && cell.canBlock)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
