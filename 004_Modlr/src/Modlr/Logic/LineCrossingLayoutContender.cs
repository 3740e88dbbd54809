/*
 * Lays out a diagram's nodes on an integer grid and scores each layout by a "pain" value built
 * from lines crossing lines, lines passing through nodes and long lines. Each node's grid position
 * lives in its Cookie as a PointNoUI, and _solutionMatrixColsWithRows, indexed [x][y], mirrors
 * those positions. PrepareLineBetween builds one LineBetween per linked pair, and
 * UpdateCrossingValuesInternal scores the current Cookies. LayoutDiagram then moves single nodes
 * to empty cells near their neighbours whenever that lowers the score. The shrink routines work in
 * rendered coordinates instead, pulling nodes toward a point while keeping crossing counts and box
 * overlaps from rising.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TelmeVan;

namespace Modlr.Logic
{
    public partial class LineCrossingLayoutContender : LayoutBase
    {
        /// <summary>
        /// AntiPain scores crossings, lines through nodes and long lines, and sends crossing pain
        /// to nodes. MaxSpace adds spacing pain per node instead, which only decides ties in
        /// TestOnePos.
        /// </summary>
        public enum StrategyEnum { AntiPain, MaxSpace }
        /// <summary>
        /// The enum default is AntiPain. The value stays as last set, so it shapes every later
        /// scoring call until OnceThroughNodes or OnceThroughNodesSpreadOut sets it again.
        /// </summary>
        StrategyEnum _strategy;
        /// <summary>
        /// Filled by RefreshSolutionMatrix with the truncated X and Y of every node.
        /// </summary>
        HashSet<int> _rowsExisting = new HashSet<int>();
        HashSet<int> _colsExisting = new HashSet<int>();
        /// <summary>
        /// Largest truncated Y and X seen by RefreshSolutionMatrix, which sizes the matrix from
        /// them.
        /// </summary>
        int _highrow;
        int _highcol;
        /// <summary>
        /// Pixel margin added to each node's width and height before box-crossing tests. Its half
        /// is the minimum distance a node's box keeps from the 0 edges during corner-based
        /// shrinking.
        /// </summary>
        public double MarginForShrink = 80;
        /// <summary>
        /// Outer index is the grid X and inner index the grid Y, and every inner list has the same
        /// length. Bounds checks read the height from column 0. Cells hold the node whose Cookie
        /// points there, or null.
        /// </summary>
        List<List<Node>> _solutionMatrixColsWithRows = new List<List<Node>>();

        //in this strategy we will move a node on:
        //=> first layer around
        int[] _xyposinorder = new[] { 0, -1, 0, 1, 1, 0, -1, 0, -1, -1, 1, -1, 1, 1, -1, 1 };
        /// <summary>
        /// Sixteen (dx, dy) pairs read as [2*j] and [2*j+1]. Together they cover every cell exactly
        /// two steps away from a centre cell: the full top and bottom rows from -2 to 2, then the
        /// left and right columns from -1 to 1.
        /// </summary>
        int[] _xyposinorderOneAway = new[] { -2, -2, -1, -2, 0, -2, 1, -2, 2, -2, -2, 2, -1, 2, 0, 2, 1, 2, 2, 2, -2, -1, -2, 0, -2, 1, 2, -1, 2, 0, 2, 1 };

        /// <summary>
        /// Largest height and width seen across PrepareLineBetween calls. These fields are never
        /// reset, so they only grow.
        /// </summary>
        double _maxheightnode;
        double _maxwidthnode;

        /// <summary>
        /// Keyed by LineBetweenId, so each unordered pair of linked nodes has at most one line.
        /// Rebuilt by PrepareLineBetween.
        /// </summary>
        Dictionary<string, LineBetween> _LinesDict = new Dictionary<string, LineBetween>();
        /// <summary>
        /// Cleared at the start of every scoring pass and then filled with, for each node, the
        /// lines that pass through its box.
        /// </summary>
        Dictionary<Node, List<LineBetween>> _nodesCrossedByLines = new Dictionary<Node, List<LineBetween>>();

        /// <summary>
        /// A straight segment between two linked nodes. P1 and P2 hold the skewed endpoint
        /// positions from the latest scoring pass.
        /// </summary>
        public class LineBetween
        {
            public Node N1;
            public Node N2;
            public PointNoUI P1;
            public PointNoUI P2;

            /// <summary>
            /// The smaller CreateIndex always comes first, so both directions of a link map to one
            /// key. For example, CreateIndex 12 and 5 give "5_12".
            /// </summary>
            public string LineBetweenId
            {
                get
                {
                    var r = N1.CreateIndex.ToString() + "_" + N2.CreateIndex.ToString();
                    if (N2.CreateIndex < N1.CreateIndex)
                        r = N2.CreateIndex.ToString() + "_" + N1.CreateIndex;
                    return r;
                }
            }
            /// <summary>
            /// LastLen keeps the Len of the previous scoring pass; Len is the current endpoint
            /// distance.
            /// </summary>
            internal double LastLen;
            internal double Len;
            public double LineLengthPain { get; internal set; }
            public int CrossesNode { get; internal set; }
            /// <summary>
            /// Every crossing partner is added from both sides on each visit. Pairs are visited in
            /// both orders, so each crossing appears twice here.
            /// </summary>
            public List<LineBetween> Crosses = new List<LineBetween>();
        }

        /// <summary>
        /// Splits the nodes into connected groups. Each outer pass starts a fresh DistinctGraph and
        /// fills it from the first unassigned node. It stops at the next unassigned node it finds,
        /// and that node starts the following graph.
        /// </summary>
        public LineCrossingLayoutContender(AbstractDiagram diagram)
            : base(diagram)
        {
            DistinctGraphs = new List<DistinctGraph>();
            // The loop ends only after a pass finds no node with a null BelongsToDistinctGraph
            // once the current graph is filled. FillFromThis therefore has to set it on the nodes
            // it takes. With no nodes at all, a single empty graph is added.
            bool again = true;
            while (again)
            {
                var g = new DistinctGraph();
                DistinctGraphs.Add(g);
                again = false;
                foreach (var n in _nodes)
                {
                    if (n.BelongsToDistinctGraph == null)
                    {
                        // The first unassigned node seeds this graph.
                        if (g.NodesInGraph.Count == 0)
                        {
                            g.FillFromThis(n);
                        }
                        else
                        {
                            // A second unassigned node means the filled graph did not reach it, so
                            // it needs a graph of its own.
                            again = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies caller-supplied cookies onto nodes by their DiagramPlaced key. Nodes without an
        /// entry keep the Cookie they already had.
        /// </summary>
        public LineCrossingLayoutContender(AbstractDiagram diagram, Dictionary<DiagramPlaced, object> addcookiesToNodes)
            : this(diagram)
        {
            foreach (var node in _nodes)
            {
                object cookie;
                // Dictionary lookup by node.DP. A missing key leaves the node untouched.
                if (addcookiesToNodes.TryGetValue(node.DP, out cookie))
                {
                    node.Cookie = cookie;
                }
            }
        }

        public List<DistinctGraph> DistinctGraphs { get; set; }

        /// <summary>
        /// Scores the diagram where it is drawn, using each node's rendered anchor and keeping real
        /// node sizes. Scoring reads _solutionMatrixColsWithRows as it stands: if that has no
        /// columns, the counts come back 0 and totalpain stays double.MaxValue.
        /// </summary>
        public void CalculatePainLevelsNoLayout(out int linecrosserpain, out int nodecrosserpain, out double linelenghtpain, out double totalpain)
        {
            foreach (var n in _nodes)
            {
                PointNoUI pos;
                // The anchor is DP.x and the vertical middle of the rendered box. For example,
                // y=100 with RenderedHeight 40 gives 120.
                pos = new PointNoUI(n.DP.x, n.DP.y + n.DP.RenderedHeight / 2);
                n.Cookie = pos;
            }
            // Passing false keeps each node's real Width and Height for the node-box test.
            PrepareLineBetween(false);
            UpdateCrossingValues(out linecrosserpain, out nodecrosserpain, out linelenghtpain, out totalpain);
        }

        public double TotalPainFromLastRun { get; set; }

        /// <summary>
        /// Runs grid moves until a sweep changes nothing or the score reaches 0, within a total
        /// budget of 8 seconds. After 4 seconds the grid is compacted once with DeflateGrid.
        /// </summary>
        public override void LayoutDiagram()
        {
            bool anythingchanged = true;
            DateTime start = DateTime.Now;
            double totalpain;
            bool grided = false;
            InitPriorToFirstLapThroughNodes(out totalpain);
            while (anythingchanged && totalpain > 0)
            {
                // The time check comes before each sweep, so a sweep that has already started can
                // still run past 8 seconds.
                if ((DateTime.Now - start).TotalSeconds > 8)
                    break;
                anythingchanged = OnceThroughNodes(ref totalpain);
                // The grided flag makes the compaction happen at most once per call.
                if ((DateTime.Now - start).TotalSeconds > 4 && !grided)
                {
                    DeflateGrid();
                    grided = true;
                }
            }
            // Keeps the score from the search loop. The UpdateCrossingValues call after it only
            // refreshes per-node and per-line values for the final positions.
            TotalPainFromLastRun = totalpain;
            int linecrosserpain;
            int nodecrosserpain;
            double linelenghtpain;
            double actualpain;
            UpdateCrossingValues(out linecrosserpain, out nodecrosserpain, out linelenghtpain, out actualpain);
        }

        /// <summary>
        /// Prepares a grid search. It builds the lines with 1x1 node boxes and spreads the grid,
        /// optionally prunes nodes, then takes the first score and a per-node pain snapshot.
        /// </summary>
        public void InitPriorToFirstLapThroughNodes(out double totalpain)
        {
            PrepareLineBetween(true);
            // Doubling the coordinates leaves an empty row and column between occupied ones, which
            // gives nodes free cells to move into.
            InflateGrid();
            int linecrosserpain1;
            int nodecrosserpain1;
            double linelenghtpain1;
            // Prunes repeatedly, because removing one leaf can turn its neighbour into a leaf or a
            // pass-through node. The lines are then rebuilt so no line still refers to a removed
            // node.
            if (ReduceGraphBasedOnSinglePseudoAndPasstrough)
            {
                bool changed = true;
                while (changed)
                    changed = ReduceGraphBasedOnSinglePseudoAndPasstroughPerform();
                PrepareLineBetween(true);
            }

            UpdateCrossingValues(out linecrosserpain1, out nodecrosserpain1, out linelenghtpain1, out totalpain);
            // PainWhenMinTotalPain is the baseline that OnceThroughNodesInternal and TestOnePos
            // compare each node against.
            foreach (var n in _nodes)
            {
                n.PainWhenMinTotalPain = n.Pain;
            }
        }

        /// <summary>
        /// Removes leaves and splices out nodes with exactly two distinct neighbours, updating both
        /// link lists of the neighbours as well as _nodes and Currentgraph. It returns true if any
        /// node went. It iterates over array copies because it edits _nodes while looping.
        /// </summary>
        private bool ReduceGraphBasedOnSinglePseudoAndPasstroughPerform()
        {
            bool anyremoved = false;
            //Single linked pseduo stubs
            foreach (var n in _nodes.ToArray())
            {
                if (n.ConnectionsDistinct.Count == 1)
                {
                    n.ConnectionsDistinct[0].Connections.Remove(n);
                    n.ConnectionsDistinct[0].ConnectionsDistinct.Remove(n);
                    _nodes.Remove(n);
                    Currentgraph.NodesInGraph.Remove(n);
                    anyremoved = true;
                }
            }
            //Pass through of pseudo nodes
            foreach (var n in _nodes.ToArray())
            {
                // Counts have already dropped in the leaf loop above, so a node left with two
                // neighbours after its leaf went is spliced in the same call.
                if (n.ConnectionsDistinct.Count == 2)
                {
                    var conn1 = n.ConnectionsDistinct[0];
                    var conn2 = n.ConnectionsDistinct[1];
                    conn1.Connections.Remove(n);
                    conn1.ConnectionsDistinct.Remove(n);
                    conn2.Connections.Remove(n);
                    conn2.ConnectionsDistinct.Remove(n);
                    // The neighbours are linked directly only if they are not linked already,
                    // which keeps ConnectionsDistinct free of repeats.
                    if (conn1.ConnectionsDistinct.IndexOf(conn2) == -1)
                    {
                        conn1.Connections.Add(conn2);
                        conn2.Connections.Add(conn1);
                        conn1.ConnectionsDistinct.Add(conn2);
                        conn2.ConnectionsDistinct.Add(conn1);
                    }
                    _nodes.Remove(n);
                    Currentgraph.NodesInGraph.Remove(n);
                    anyremoved = true;
                }
            }
            return anyremoved;
        }

        /// <summary>
        /// One grid sweep that uses MaxSpace scoring, so spacing pain can settle ties.
        /// </summary>
        public bool OnceThroughNodesSpreadOut(ref double totalpain)
        {
            _strategy = StrategyEnum.MaxSpace;
            return OnceThroughNodesInternal(ref totalpain);

        }
        public bool OnceThroughNodes(ref double totalpain)
        {
            _strategy = StrategyEnum.AntiPain;
            return OnceThroughNodesInternal(ref totalpain);

        }
        /// <summary>
        /// Tries every eligible node once in _nodes order, keeping any position that lowers the
        /// score. Nodes with zero pain in the snapshot, and nodes marked as single or pseudo-single
        /// links, are skipped. It returns whether any node moved.
        /// </summary>
        private bool OnceThroughNodesInternal(ref double totalpain)
        {
            bool anythingchanged = false;

            foreach (var n1 in _nodes)
            {
                // Skipped nodes are also left out of line-crossing counting, so moving them could
                // not change that part of the score.
                if (n1.PainWhenMinTotalPain>0 && !n1.IsSingleLink && !n1.IsPseudoSingleLink)
                {

                    bool aSomethingChanged = false;

                    TestNodeNodeOnAllEmptySpots(n1, ref aSomethingChanged, ref totalpain, 0);

                    if (_strategy == StrategyEnum.AntiPain)
                    {
                        // In AntiPain, a score of 0 cannot improve, so the rest of the sweep is
                        // dropped.
                        if (totalpain == 0)
                            break;
                    }

                    if (aSomethingChanged)
                    {
                        anythingchanged = true;
                    }

                }
            }

            // The last evaluation inside the sweep may have been for a candidate that was
            // rejected. Rescoring realigns Pain, the snapshot and totalpain with the positions
            // actually kept.
            if (anythingchanged)
            {
                int linecrosserpain;
                int nodecrosserpain;
                double linelenghtpain;
                double newpain;
                UpdateCrossingValues(out linecrosserpain, out nodecrosserpain, out linelenghtpain, out newpain);
                foreach (var n in _nodes)
                {
                    n.PainWhenMinTotalPain = n.Pain;
                }
                totalpain = newpain;
            }
            return anythingchanged;
        }

        /// <summary>
        /// Rebuilds the occupancy matrix from the Cookies. It is sized one cell beyond the largest
        /// X and Y. Coordinates are truncated to int and must not be negative. If two nodes share a
        /// cell, the later one in _nodes wins.
        /// </summary>
        public void RefreshSolutionMatrix()
        {
            _rowsExisting.Clear();
            _colsExisting.Clear();
            _highrow = 0;
            _highcol = 0;
            foreach (var n1 in _nodes)
            {
                var pos = n1.CookiePos;
                _colsExisting.Add((int)pos.X);
                _rowsExisting.Add((int)pos.Y);
                if (pos.X > _highcol)
                    _highcol = (int)pos.X;
                if (pos.Y > _highrow)
                    _highrow = (int)pos.Y;
            }

            //we have now _highrow and _highcol and we can create the matrix
            _solutionMatrixColsWithRows = new List<List<Node>>();
            // Sizes are _highcol + 2 by _highrow + 2. For example, nodes up to (4, 6) give a 6 by
            // 8 matrix.
            for (int width = 0; width <= _highcol + 1; width++)
            {
                _solutionMatrixColsWithRows.Add(new List<Node>());
                for (int height = 0; height <= _highrow + 1; height++)
                    _solutionMatrixColsWithRows[width].Add(null);
            }
            foreach (var n in _nodes)
            {
                var pos = (PointNoUI)n.Cookie;
                // This indexing reads Cookie directly, so every Cookie must hold a PointNoUI.
                _solutionMatrixColsWithRows[(int)pos.X][(int)pos.Y] = n;
            }
            if (Currentgraph != null)
            {
                Currentgraph.SolutionMatrixColsWithRows = _solutionMatrixColsWithRows;
            }
        }

        /// <summary>
        /// Maps each coordinate c to 2c+2. For example, (0,0) becomes (2,2) and (1,3) becomes
        /// (4,8). This gives a two-cell border and a free line between neighbours, and the matrix
        /// is then rebuilt.
        /// </summary>
        public void InflateGrid()
        {

            foreach (var n in _nodes)
            {
                var pos = n.CookiePos;
                // Position changes are stored by assigning pos back to Cookie.
                pos.X = pos.X * 2 + 2;
                pos.Y = pos.Y * 2 + 2;
                n.Cookie = (object)pos;
            }
            RefreshSolutionMatrix();
        }

        /// <summary>
        /// Compacts the grid. Empty columns and rows are dropped, and nodes are renumbered by their
        /// matrix index. For example, nodes at (2,2), (4,2) and (2,4) end at (0,0), (1,0) and
        /// (0,1).
        /// </summary>
        public void DeflateGrid()
        {
            //remove all cols with only nulls
            for (int cur = _solutionMatrixColsWithRows.Count - 1; cur >= 0; cur--)
            {
                bool anynotnull = false;
                foreach (var n1 in _solutionMatrixColsWithRows[cur])
                {
                    if (n1 != null)
                    {
                        anynotnull = true;
                        break;
                    }
                }
                if (!anynotnull)
                    _solutionMatrixColsWithRows.RemoveAt(cur);
            }


            //then remove rows with only nulls
            if (_solutionMatrixColsWithRows.Count > 0)
            {
                // Walks row indices from the end so that RemoveAt does not shift rows still to be
                // checked. Each empty row is removed from every column.
                for (int linetoremove = _solutionMatrixColsWithRows[0].Count - 1; linetoremove >= 0; linetoremove--)
                {
                    bool anynotnull = false;
                    foreach (var conn in _solutionMatrixColsWithRows)
                    {
                        if (conn[linetoremove] != null)
                        {
                            anynotnull = true;
                            break;
                        }
                    }
                    if (!anynotnull)
                    {
                        foreach (var conn in _solutionMatrixColsWithRows)
                        {
                            conn.RemoveAt(linetoremove);
                        }
                    }
                }
            }

            // The loop named rows walks the outer (X) index. Each node gets its new Cookie from
            // its matrix indices, and each empty cell is collected.
            HashSet<Node> nodesplaced = new HashSet<Node>();
            List<PointNoUI> emptycoords = new List<PointNoUI>();
            for (int rows = _solutionMatrixColsWithRows.Count - 1; rows >= 0; rows--)
            {
                for (int cols = _solutionMatrixColsWithRows[rows].Count - 1; cols >= 0; cols--)
                {
                    var n = _solutionMatrixColsWithRows[rows][cols];
                    if (n != null)
                    {
                        n.Cookie = new PointNoUI(rows, cols);
                        nodesplaced.Add(n);
                    }
                    else
                    {
                        emptycoords.Add(new PointNoUI(rows, cols));
                    }
                }
            }
            Random r = new Random();
            if (_solutionMatrixColsWithRows.Count > 0)
            {
                foreach (var n in _nodes)
                {
                    if (!nodesplaced.Contains(n))
                    {
                        if (emptycoords.Count > 0)
                        {
                            // The upper bound of Random.Next is exclusive, so this picks an index
                            // from 0 to Count-2. With one empty cell, Next(0,0) returns 0.
                            var randinemptypos = r.Next(0, emptycoords.Count - 1);
                            var point = emptycoords[randinemptypos];
                            _solutionMatrixColsWithRows[(int)point.X][(int)point.Y] = n;
                            n.Cookie = (object)point;
                            emptycoords.RemoveAt(randinemptypos);
                        }
                        else
                        {
                            //strange something went wrong
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pulls dangling nodes next to their hub. The first pass handles two-link nodes whose far
        /// end is a leaf and flags them IsPseudoSingleLink. The second pass handles direct leaves
        /// and flags them IsSingleLink. It inflates the grid if anything moved.
        /// </summary>
        public void BringSingleLinksClose()
        {
            bool anythingchanged = false;
            foreach (var n in _nodes)
            {
                if (n.ConnectionsDistinct.Count > 1)
                {
                    var singlelinked = new List<Node>();
                    foreach (var n1 in n.ConnectionsDistinct)
                    {
                        // For a two-neighbour node, the neighbour other than the hub n is the far
                        // end checked for being a leaf.
                        if (n1.ConnectionsDistinct.Count == 2)
                        {
                            var pseudonode = n1;
                            var other = pseudonode.ConnectionsDistinct[0];
                            if (other == n)
                                other = pseudonode.ConnectionsDistinct[1];
                            if (other.ConnectionsDistinct.Count == 1)
                            {
                                singlelinked.Add(pseudonode);
                                pseudonode.IsPseudoSingleLink = true;
                            }
                        }
                    }
                    if (singlelinked.Count > 0)
                        if (MoveTheseCloseToThis(singlelinked, n))
                            anythingchanged = true;
                }
            }
            // Only hubs with more than one distinct neighbour are considered, so a two-node pair
            // is left alone.
            foreach (var n in _nodes)
            {
                if (n.ConnectionsDistinct.Count > 1)
                {
                    var singlelinked = new List<Node>();
                    foreach (var n1 in n.ConnectionsDistinct)
                    {
                        if (n1.ConnectionsDistinct.Count == 1)
                        {
                            singlelinked.Add(n1);
                            n1.IsSingleLink = true;
                        }
                    }
                    if (singlelinked.Count > 0)
                        if (MoveTheseCloseToThis(singlelinked, n))
                            anythingchanged = true;
                }
            }
            if (anythingchanged)
                InflateGrid();

        }

        /// <summary>
        /// Places each node at the first empty cell among the 16 cells two steps from target, in
        /// _xyposinorderOneAway order. A node with no empty cell there stays put. It returns true
        /// if any node was placed.
        /// </summary>
        private bool MoveTheseCloseToThis(List<Node> singlellink, Node target)
        {
            bool hasmovedsomething = false;
            foreach (var m in singlellink)
            {
                // Each node stops at its first fit. The next node sees that cell as taken because
                // the matrix was updated.
                for (int j = 0; j < 16; j++)
                {
                    int xinc = _xyposinorderOneAway[2 * j];
                    int yinc = _xyposinorderOneAway[2 * j + 1];
                    int newx = (int)target.CookiePos.X + xinc;
                    int newy = (int)target.CookiePos.Y + yinc;

                    // Offsets can reach outside the matrix near its edges, so candidates beyond
                    // either bound are skipped.
                    if (newx >= 0 && newx < _solutionMatrixColsWithRows.Count)
                    {
                        if (newy >= 0 && newy < _solutionMatrixColsWithRows[0].Count)
                        {
                            if (_solutionMatrixColsWithRows[newx][newy] == null)
                            {
                                var oldpos = m.CookiePos;
                                m.Cookie = new PointNoUI(newx, newy);
                                _solutionMatrixColsWithRows[newx][newy] = m;
                                Trace.WriteLine("Singlelink closer " + m.DP.LastKnownName);
                                hasmovedsomething = true;
                                break;
                            }
                        }
                    }
                }
            }
            return hasmovedsomething;
        }
        /// <summary>
        /// Tries n1 on empty cells and keeps the best one in bestpos. AntiPain looks around each
        /// linked node, because short lines score better. MaxSpace looks around n1's own cell.
        /// dontlooptoomuch counts nested restarts.
        /// </summary>
        private void TestNodeNodeOnAllEmptySpots(Node n1, ref bool aSomethingChanged, ref double totalpain, int dontlooptoomuch)
        {
            int foundempty = 0;

            var bestpos = (PointNoUI)n1.Cookie;
            var orgpos = (PointNoUI)n1.Cookie;

            if (_strategy == StrategyEnum.AntiPain)
            {
                //Start by testing the node on free spots around any node it has a connection to, usually lines are short...
                foreach (var n2 in n1.Connections)
                {
                    // Counts free cells around this one neighbour, to tell whether the grid has
                    // become too crowded there.
                    int foundemptyOfThisConn = 0;
                    var pos2 = (PointNoUI)n2.Cookie;
                    for (int j = 0; j < 16; j++)
                    {
                        int xinc = _xyposinorderOneAway[2 * j];
                        int yinc = _xyposinorderOneAway[2 * j + 1];
                        int newx = (int)pos2.X + xinc;
                        int newy = (int)pos2.Y + yinc;

                        if (newx >= 0 && newx < _solutionMatrixColsWithRows.Count)
                        {
                            if (newy >= 0 && newy < _solutionMatrixColsWithRows[0].Count)
                            {
                                if (_solutionMatrixColsWithRows[newx][newy] == null)
                                {
                                    foundempty++;
                                    foundemptyOfThisConn++;
                                    TestOnePos(n1, ref aSomethingChanged, ref totalpain, ref bestpos, newx, newy);
                                }
                            }
                        }
                    }
                    // With fewer than 6 of the 16 ring cells free, n1 goes back to its start, and
                    // the grid is compacted and re-spread to open gaps. The search then restarts
                    // for n1, up to 10 levels deep. The early return leaves placing n1 to the
                    // nested call.
                    if (foundemptyOfThisConn < 6 && dontlooptoomuch < 10)
                    {
                        n1.Cookie = orgpos;
                        DeflateGrid();
                        InflateGrid();
                        TestNodeNodeOnAllEmptySpots(n1, ref aSomethingChanged, ref totalpain, dontlooptoomuch + 1);
                        return;
                    }
                }
            }
            else
            {
                // MaxSpace tries the ring around the node's own current cell.
                var pos2 = (PointNoUI)n1.Cookie;
                for (int j = 0; j < 16; j++)
                {
                    int xinc = _xyposinorderOneAway[2 * j];
                    int yinc = _xyposinorderOneAway[2 * j + 1];
                    int newx = (int)pos2.X + xinc;
                    int newy = (int)pos2.Y + yinc;

                    if (newx >= 0 && newx < _solutionMatrixColsWithRows.Count)
                    {
                        if (newy >= 0 && newy < _solutionMatrixColsWithRows[0].Count)
                        {
                            if (_solutionMatrixColsWithRows[newx][newy] == null)
                            {
                                TestOnePos(n1, ref aSomethingChanged, ref totalpain, ref bestpos, newx, newy);
                            }
                        }
                    }
                }
            }
            // TestOnePos leaves the last candidate in Cookie, so this puts the node back on the
            // best cell kept.
            n1.Cookie = bestpos;
        }

        /// <summary>
        /// Scores n1 at (x, y). A strictly lower total is kept and every node's snapshot is
        /// refreshed. An equal total is kept only if n1's own Pain fell below its snapshot. When
        /// kept, the matrix moves n1 from bestpos to the new cell.
        /// </summary>
        private void TestOnePos(Node n1, ref bool aSomethingChanged, ref double totalpain, ref PointNoUI bestpos, int x, int y)
        {
            n1.Cookie = new PointNoUI(x, y);

            int linecrosserpain3;
            int nodecrosserpain3;
            double linelenghtpain3;
            double uptotalpain3;

            UpdateCrossingValues(out linecrosserpain3, out nodecrosserpain3, out linelenghtpain3, out uptotalpain3);
            // A higher score keeps nothing. Cookie stays on the candidate until the caller
            // restores bestpos.
            if (uptotalpain3 > totalpain)
            {

            }
            else
                if (uptotalpain3 == totalpain)
                {
                    // In MaxSpace the total counts only crossings, so this tie branch is how
                    // spacing pain drives spreading.
                    if (n1.PainWhenMinTotalPain > n1.Pain)
                    {
                        n1.PainWhenMinTotalPain = n1.Pain;
                        _solutionMatrixColsWithRows[x][y] = n1;// add node in new pos
                         _solutionMatrixColsWithRows[(int)bestpos.X][(int)bestpos.Y] = null; //remove from old pos
                        bestpos = (PointNoUI)n1.Cookie;
                        aSomethingChanged = true;
                    }
                }
                else
                {
                    // Here (x, y) was empty and so differs from bestpos. Writing the new cell and
                    // then clearing the old one leaves n1 in exactly one cell.
                    _solutionMatrixColsWithRows[x][y] = n1;// add node in new pos
                    _solutionMatrixColsWithRows[(int)bestpos.X][(int)bestpos.Y] = null; //remove from old pos
                    bestpos = (PointNoUI)n1.Cookie;
                    totalpain = uptotalpain3;
                    aSomethingChanged = true;
                    // A new global minimum becomes the baseline for every node.
                    foreach (var n3 in _nodes)
                        n3.PainWhenMinTotalPain = n3.Pain;
                }
        }

        public Dictionary<string, LineBetween> LinesDictAcces { get { return _LinesDict; } }
        public bool ReduceGraphBasedOnSinglePseudoAndPasstrough { get; set; }

        /// <summary>
        /// Rebuilds the lines and ConnectionsDistinct for Currentgraph. If it is null, nothing
        /// changes. Self-links and links to nodes outside the graph are skipped. With
        /// normalizeWidthHeightToOne, every node box becomes 1x1 so the node-crossing test works in
        /// grid units.
        /// </summary>
        private void PrepareLineBetween(bool normalizeWidthHeightToOne)
        {
            if (Currentgraph == null)
                return;
            _LinesDict.Clear();
            foreach (var thisnode in Currentgraph.NodesInGraph)
                thisnode.ConnectionsDistinct.Clear();

            // The maximum size is read before normalizing, so it reflects real sizes on the first
            // call.
            foreach (var thisnode in Currentgraph.NodesInGraph)
            {
                if (_maxwidthnode < thisnode.Width)
                    _maxwidthnode = thisnode.Width;
                if (_maxheightnode < thisnode.Height)
                    _maxheightnode = thisnode.Height;

                foreach (var othernode in thisnode.Connections)
                {
                    if (thisnode == othernode)
                        continue;
                    if (Currentgraph.NodesInGraph.Contains(othernode))
                    {
                        // A temporary LineBetween is made only to compute the key. A reverse link
                        // yields the same key and adds nothing.
                        var tmp = new LineBetween() { N1 = thisnode, N2 = othernode };
                        if (!_LinesDict.ContainsKey(tmp.LineBetweenId))
                        {
                            thisnode.ConnectionsDistinct.Add(othernode);
                            othernode.ConnectionsDistinct.Add(thisnode);
                            _LinesDict.Add(tmp.LineBetweenId, tmp);
                        }
                    }
                }
            }
            // Normalizing comes after the whole line pass, so the size scan above has seen every
            // original size.
            foreach (var thisnode in Currentgraph.NodesInGraph)
            {
                if (normalizeWidthHeightToOne)
                {
                    thisnode.Width = 1;
                    thisnode.Height = 1;
                }

                // For these nodes, the direct line between Connections[0] and Connections[1] is
                // removed, so that link is not scored. The node must have at least three
                // Connections.
                if (thisnode.DP is PseudoClassLinkClassConnectViaPoint)
                {
                    var orgone = thisnode.Connections[0];
                    var ref1 = thisnode.Connections[1];
                    var ref2 = thisnode.Connections[2];
                    var tmp = new LineBetween() { N1 = orgone, N2 = ref1 };
                    if (_LinesDict.ContainsKey(tmp.LineBetweenId))
                        _LinesDict.Remove(tmp.LineBetweenId);
                }
            }
        }

        /// <summary>
        /// Scores with box-collision counting, where boxcrosserpain counts nodes whose enlarged box
        /// overlaps boxcrossNodeMover. With a null mover the count stays 0.
        /// </summary>
        public void UpdateCrossingValuesAlsoBoxCollide(out int linecrosserpain, out int nodecrosserpain, out double totallinelengthshrinkpain, out double boxcrosserpain, Node boxcrossNodeMover)
        {
            double totalpain1;
            double actuallinelength;

            UpdateCrossingValuesInternal(out linecrosserpain, out nodecrosserpain, out actuallinelength, out totalpain1, out totallinelengthshrinkpain, true, boxcrossNodeMover, out boxcrosserpain);
        }

        /// <summary>
        /// Scores without box-collision counting. Only line crossings, node crossings, line length
        /// and the total are returned.
        /// </summary>
        public void UpdateCrossingValues(out int linecrosserpain, out int nodecrosserpain, out double linelenghtpain, out double totalpain)
        {
            double boxcrosserpain;
            double totallinelengthshrinkpain;
            UpdateCrossingValuesInternal(out linecrosserpain, out nodecrosserpain, out linelenghtpain, out totalpain, out totallinelengthshrinkpain, false, null, out boxcrosserpain);
        }

        /// <summary>
        /// Resets all pains, then scores lines, then scores nodes, then combines the counts into
        /// totalpain. It reads node Cookies, _LinesDict, _strategy and _nodeCenter, and writes Pain
        /// values on nodes and lines. With an empty matrix it returns early and totalpain stays
        /// double.MaxValue.
        /// </summary>
        void UpdateCrossingValuesInternal(out int linecrosserpain, out int nodecrosserpain, out double linelenghtpain, out double totalpain, out double totallinelengthshrinkpain, bool alsodoboxcross, Node boxcrossNodeMover, out double boxcrosserpain)
        {
            linecrosserpain = 0;
            nodecrosserpain = 0;
            linelenghtpain = 0;
            totalpain = double.MaxValue;
            totallinelengthshrinkpain = 0;
            double painimsingletons = 0;
            boxcrosserpain = 0;
            this._nodesCrossedByLines.Clear();
            int width = _solutionMatrixColsWithRows.Count();
            if (width == 0)
                return;
            int height = _solutionMatrixColsWithRows[0].Count();
            int nodecount = _nodes.Count();

            int matrixcomp = nodecount / (width * height);
            // distmax is the matrix diagonal, for example sqrt(6*6 + 8*8) = 10. It scales MaxSpace
            // spacing pain.
            double distmax = Math.Sqrt(width * width + height * height);

            foreach (var n in _nodes)
            {
                n.Pain = 0;
                if (alsodoboxcross)
                {
                    n.UpdateBoxCrossBox(n.Width + MarginForShrink, n.Height + MarginForShrink);
                }
            }

            foreach (var linebetw in _LinesDict.Values)
            {
                linebetw.Crosses.Clear();
                linebetw.LineLengthPain = 0;
                linebetw.CrossesNode = 0;
                linebetw.LastLen = linebetw.Len;
            }

            foreach (var linebetw in _LinesDict.Values)
            {
                // Every comparison uses skewed positions, so a row or column of grid nodes no
                // longer lies on one exact line.
                linebetw.P1 = SkewCookieALittle(linebetw.N1);
                linebetw.P2 = SkewCookieALittle(linebetw.N2);


                linebetw.Len = Math.Sqrt(Math.Pow(linebetw.P1.X - linebetw.P2.X, 2) + Math.Pow(linebetw.P1.Y - linebetw.P2.Y, 2));
                double l1 = Math.Sqrt(Math.Pow(_nodeCenter.X - linebetw.P1.X, 2) + Math.Pow(_nodeCenter.Y - linebetw.P1.Y, 2));
                double l2 = Math.Sqrt(Math.Pow(_nodeCenter.X - linebetw.P2.X, 2) + Math.Pow(_nodeCenter.Y - linebetw.P2.Y, 2));
                double lmax = l1;
                if (lmax < l2)
                    lmax = l2;
                // Sums the square of each line's farther endpoint distance from _nodeCenter, which
                // only ShrinkIterate sets.
                totallinelengthshrinkpain = totallinelengthshrinkpain + lmax * lmax;

                if (_strategy == StrategyEnum.AntiPain)
                {
                    // Length pain in AntiPain. Len 4 adds 1 to linelenghtpain, and Len 6 adds 2.
                    // LineLengthPain rises by 1 for any Len above 3.
                    if (linebetw.Len>3)
                    {
                        linelenghtpain = linelenghtpain + 1;
                        if (linebetw.Len > 5)
                            linelenghtpain = linelenghtpain + 1;
                        linebetw.LineLengthPain += 1;

                    }
                }

                // Every ordered pair is visited, so each crossing is counted twice.
                foreach (var linebetw2 in _LinesDict.Values)
                {
                    if (linebetw == linebetw2)
                        continue;
                    linebetw2.P1 = SkewCookieALittle(linebetw2.N1);
                    linebetw2.P2 = SkewCookieALittle(linebetw2.N2);
                    // Lines that touch any single-link or pseudo-single-link node take no part in
                    // crossing counts.
                    if(linebetw.N1.IsPseudoSingleLink || linebetw.N1.IsSingleLink ||
                        linebetw.N2.IsPseudoSingleLink||linebetw.N2.IsSingleLink ||
                        linebetw2.N1.IsPseudoSingleLink|| linebetw2.N1.IsSingleLink ||
                        linebetw2.N2.IsPseudoSingleLink || linebetw2.N2.IsSingleLink)
                    {
                        continue;
                    }
                    PointNoUI temp;
                    // The false argument selects the line-versus-line test. Node boxes below pass
                    // true.
                    if(DiagramPlaced.GetSolutionPoint(linebetw.P1, linebetw.P2, linebetw2.P1, linebetw2.P2, out temp, false))
                    {
                        linebetw.Crosses.Add(linebetw2);
                        linebetw2.Crosses.Add(linebetw);
                        // Crossings weigh more between busy nodes. With four endpoints of 2
                        // Connections each, one crossing adds 8 per visit, 16 in all, and each
                        // endpoint gains 2 Pain in AntiPain.
                        linecrosserpain = linecrosserpain + linebetw.N1.Connections.Count();
                        linecrosserpain = linecrosserpain + linebetw.N2.Connections.Count();
                        linecrosserpain = linecrosserpain + linebetw2.N1.Connections.Count();
                        linecrosserpain = linecrosserpain + linebetw2.N2.Connections.Count();
                        if (_strategy == StrategyEnum.AntiPain)
                        {
                            linebetw.N1.Pain++;
                            linebetw.N2.Pain++;
                            linebetw2.N1.Pain++;
                            linebetw2.N2.Pain++;

                        }
                    }
                }
            }

            // Per-node pass: MaxSpace spacing pain, then lines through the node's box, then box
            // collisions with the mover.
            foreach (var thisnode in _nodes)
            {
                var pos1 = SkewCookieALittle(thisnode);
                if (_strategy == StrategyEnum.MaxSpace)
                //Nodes close = bad, nodes close and attracted=really bad, Nodes far = good (for each other) = many if not all other nodes close = bad
                {
                    foreach (var othernode in _nodes)
                    {
                        if (thisnode == othernode)
                            continue;
                        PointNoUI pos2 = SkewCookieALittle(othernode);
                        double len2 = Math.Sqrt(Math.Pow(pos1.X - pos2.X, 2) + Math.Pow(pos1.Y - pos2.Y, 2));
                        if (thisnode.Connections.IndexOf(othernode) == -1)
                        {//not connected
                            // Unlinked nodes score higher the closer they are. With distmax 10 at
                            // distance 2, this adds 5. The 0.0001 keeps distance 0 finite.
                            var tmpLen = distmax / (len2 + 0.0001);
                            thisnode.Pain += (int)tmpLen;
                        }
                        else
                        {
                            //connected
                            int tmpLen = 0;
                            // Linked nodes score by distance relative to the diagonal. With
                            // distmax 10: at 5 (ratio 0.5) they add 50, at 3 they add 0, and at 2
                            // they add 5. Middling distances cost nothing.
                            var ratio = len2 / distmax;

                            if (ratio > 0.4)
                                tmpLen = (int)(len2 * 10);
                            else if (ratio > 0.25)
                            {
                                tmpLen = 0;
                            }
                            else
                            {
                                tmpLen = (int)(distmax / (len2 + 0.0001));
                            }
                            thisnode.Pain += tmpLen;
                        }
                    }
                }
                // The line endpoints are the P1 and P2 stored by the line loop above in this same
                // pass.
                thisnode.PainFromThroughLines = 0;
                foreach (var linebetwthroughNode in _LinesDict.Values)
                {
                    if (linebetwthroughNode.N1 == thisnode)
                        continue;
                    if (linebetwthroughNode.N2 == thisnode)
                        continue;
                    PointNoUI interpoint;
                    var nodewidth = thisnode.Width;
                    var nodeheight = thisnode.Height;
                    // The box is Width x Height around the skewed centre. A line counts as passing
                    // through when it meets either diagonal of the box.
                    PointNoUI topleft = new PointNoUI(pos1.X - nodewidth / 2, pos1.Y - nodeheight / 2);
                    PointNoUI bottomright = new PointNoUI(pos1.X + nodewidth / 2, pos1.Y + nodeheight / 2);

                    bool nored = DiagramPlaced.GetSolutionPoint(linebetwthroughNode.P1, linebetwthroughNode.P2, topleft, bottomright, out interpoint, true);
                    bool backslash = false;
                    if (!nored)
                    {
                        PointNoUI topright = new PointNoUI(pos1.X + nodewidth / 2, pos1.Y - nodeheight / 2);
                        PointNoUI bottomleft = new PointNoUI(pos1.X - nodewidth / 2, pos1.Y + nodeheight / 2);
                        backslash = DiagramPlaced.GetSolutionPoint(linebetwthroughNode.P1, linebetwthroughNode.P2, topright, bottomleft, out interpoint, true);
                    }


                    // Each line through a node adds 1 plus that node's Connections count, so it
                    // weighs more for busier nodes.
                    if (nored || backslash)
                    {
                        nodecrosserpain = nodecrosserpain + 1;
                        nodecrosserpain = nodecrosserpain + thisnode.Connections.Count();

                        if (!_nodesCrossedByLines.ContainsKey(thisnode))
                            _nodesCrossedByLines.Add(thisnode, new List<LineBetween>());
                        _nodesCrossedByLines[thisnode].Add(linebetwthroughNode);

                        linebetwthroughNode.CrossesNode++;
                        thisnode.PainFromThroughLines++;

                        if (_strategy == StrategyEnum.AntiPain)
                        {
                            thisnode.Pain++;
                            linebetwthroughNode.N1.Pain++;
                            linebetwthroughNode.N2.Pain++;
                        }
                    }
                }
                // The mover itself is skipped. The continue is the last step of the loop, so it
                // only avoids testing the mover against itself.
                if (alsodoboxcross && boxcrossNodeMover != null)
                {
                    if (thisnode == boxcrossNodeMover)
                        continue;
                    bool boxcrosS = thisnode.BoxCrossing(boxcrossNodeMover);
                    if (boxcrosS)
                        boxcrosserpain = boxcrosserpain + 1;
                }
            }

            //lineweight, nodeweight, lengthweight, dispensyweight
            double c = 20.2;
            double term2 = 80.6;
            double term3 = 1.4;
            int squareterm = 0;
            // Cube root of the weighted sum of squares. For example, 1 node crossing alone gives
            // (80.6² × 1)^(1/3) ≈ 18.66. The singleton term is multiplied by 0.
            totalpain = Math.Pow(term2 * term2 * nodecrosserpain * nodecrosserpain + c * c * linecrosserpain * linecrosserpain + term3 * term3 * linelenghtpain * linelenghtpain + squareterm * squareterm * painimsingletons * painimsingletons, 1.0 / 3);
        }

        /// <summary>
        /// Moves X by 5% of Y, then Y by 5% of the new X. For example, (2,4) becomes X 2.2 and Y
        /// 4.11.
        /// </summary>
        PointNoUI SkewCookieALittle(Node node)
        {
            var res = (PointNoUI)node.Cookie;
            res.X = res.X + res.Y * 0.05;
            res.Y = res.Y + res.X * 0.05;
            return res;
        }

        /// <summary>
        /// The centre of the rendered bounding box, set by ShrinkIterate and used in
        /// totallinelengthshrinkpain.
        /// </summary>
        PointNoUI _nodeCenter;

        /// <summary>
        /// Pulls linked nodes toward their GetStrivePos target in rendered coordinates for up to 4
        /// seconds. Moves are kept only if crossings and box collisions do not rise. Afterwards the
        /// layout is shifted so its top-left matches the start.
        /// </summary>
        internal void ShrinkIterate()
        {
            bool somethingchanged = true;
            DateTime start = DateTime.Now;
            int linecrossed;
            int nodecrosssed;
            double changed;
            double boxcrosserpain;
            PointNoUI topleft = new PointNoUI(int.MaxValue, int.MaxValue);
            PointNoUI bottomright = new PointNoUI(-int.MaxValue, -int.MaxValue);

            foreach (var n1 in _nodes)
                {
                    PointNoUI pos;
                    pos = new PointNoUI(n1.DP.x, n1.DP.y + n1.DP.RenderedHeight / 2);
                    n1.Cookie = pos;
                    if (n1.DP.GetLeft() < topleft.X)
                        topleft.X = n1.DP.GetLeft();
                    if (n1.DP.y < topleft.Y)
                        topleft.Y = n1.DP.y;
                    if (pos.X > bottomright.X)
                    bottomright.X = pos.X;
                    if (n1.DP.y > bottomright.Y)
                        bottomright.Y = n1.DP.y;
                };
            // The centre of the box measured from DP left, DP y and the anchor X.
            _nodeCenter = new PointNoUI(topleft.X + (bottomright.X - topleft.X) / 2,
                topleft.Y + (bottomright.Y - topleft.Y) / 2);
            // Real node sizes are kept here because the boxes are in pixels.
            PrepareLineBetween(false);

            // The null mover makes the first box-collision baseline 0.
            UpdateCrossingValuesAlsoBoxCollide(out linecrossed, out nodecrosssed, out changed,out boxcrosserpain, null);

            // Only nodes that end at least one line are moved.
            HashSet<Node> nodes = new HashSet<Node>();
            foreach (var line in _LinesDict.Values)
            {
                nodes.Add(line.N1);
                nodes.Add(line.N2);
            }
            int howmanyubits = 3;

            // Each node steps by 1/howmanyubits of its gap to the target. After a pass with no
            // moves, the divisor goes 3, then 9, then 18. With a 90 px gap, the steps are 30, then
            // 10, then 5, and 5 falls below the 10 px cutoff.
            while (somethingchanged && (DateTime.Now - start).TotalSeconds < 4)
            {
                somethingchanged = false;
                foreach (var n1 in nodes)
                {
                    var posorg = (PointNoUI)n1.Cookie;
                    var centerpos = GetStrivePos(n1);
                    ShrinkXAndYForNode(ref somethingchanged, ref linecrossed, ref nodecrosssed, ref changed, ref boxcrosserpain, n1, ref posorg, centerpos, howmanyubits);

                }
                if (!somethingchanged)
                {
                    if (howmanyubits == 3)
                    {
                        somethingchanged = true;
                        howmanyubits = 9;
                    }
                    else
                        if (howmanyubits == 9)
                        {
                            somethingchanged = true;
                            howmanyubits = 18;
                        }
                }
            }
            // The smallest top-left over all rendered boxes after shrinking.
            PointNoUI newtopleft = new PointNoUI(int.MaxValue, int.MaxValue);
            foreach (var n in _nodes)
            {
                var pos = (PointNoUI)n.Cookie;
                double topleftleftval = (pos.X - n.DP.RenderedWidth / 2);
                if (topleftleftval < newtopleft.X)
                    newtopleft.X = topleftleftval;
                double topleftupval = (pos.Y - n.DP.RenderedHeight / 2);
                if (topleftupval < newtopleft.Y)
                    newtopleft.Y = topleftupval;
            }
            foreach (var n in _nodes)
            {
                var pos = (PointNoUI)n.Cookie;
                // Translates every node so the shrunk layout's top-left lands on the original
                // topleft.
                pos.X = pos.X - newtopleft.X + topleft.X;
                pos.Y = pos.Y - newtopleft.Y + topleft.Y;
                n.Cookie = (object)pos;
            }

            // Refreshes all scores for the final positions.
            UpdateCrossingValuesAlsoBoxCollide(out linecrossed, out nodecrosssed, out changed, out boxcrosserpain, null);

        }
        /// <summary>
        /// Shrinks the layout toward its top-left corner. It pins four corner nodes to the corners
        /// of the rendered bounding box, then steps the others toward the top-left node for up to 4
        /// seconds, or one lap if onlyonelap. topleft returns that node's final position, or a
        /// default PointNoUI if no lap ran.
        /// </summary>
        internal void ShrinkIterateCornerBased2023(bool onlyonelap, out PointNoUI topleft)
        {
            topleft =new PointNoUI();
            int linecrosserpain;
            int nodecrosserpain;
            double totallinelength;
            double boxcrosserpain;
            foreach (var n in _nodes)
            {
                var pos1 = new PointNoUI(n.DP.x, n.DP.y + n.DP.RenderedHeight / 2);
                n.Cookie = pos1;
            }
            PrepareLineBetween(false);
            UpdateCrossingValuesAlsoBoxCollide(out linecrosserpain, out nodecrosserpain, out totallinelength, out boxcrosserpain, null);
            bool somethingchanged = true;
            PointNoUI topleftinner = new PointNoUI(int.MaxValue, int.MaxValue);
            PointNoUI bottomrightinner = new PointNoUI(-int.MaxValue, -int.MaxValue);
            // The bounding box of all rendered node boxes around their anchors.
            foreach (var n1 in _nodes)
            {
                var pos1 = (PointNoUI)n1.Cookie;
                if (pos1.X - n1.DP.RenderedWidth / 2 < topleftinner.X)
                    topleftinner.X = pos1.X - n1.DP.RenderedWidth / 2;
                if (pos1.Y - n1.DP.RenderedHeight / 2 < topleftinner.Y)
                    topleftinner.Y = pos1.Y - n1.DP.RenderedHeight / 2;
                if (pos1.X + n1.DP.RenderedWidth / 2 > bottomrightinner.X)
                    bottomrightinner.X = pos1.X + n1.DP.RenderedWidth / 2;
                if (pos1.Y + n1.DP.RenderedHeight / 2 > bottomrightinner.Y)
                    bottomrightinner.Y = pos1.Y + n1.DP.RenderedHeight / 2;
            }
            Node nodetopleft = null;
            Node nodetopright = null;
            Node nodebottomleft = null;
            Node nodebottomright = null;
            double topleftlen = double.MaxValue;
            double toprightlen = double.MaxValue;
            double bottomleftlen = double.MaxValue;
            double bottomrightlen = double.MaxValue;
            // Each pass picks the node whose DP (x, y) is nearest one corner: top-left, top-right,
            // bottom-right, then bottom-left. Nodes already chosen are excluded, so four distinct
            // nodes are needed.
            for (int j = 0; j < 4; j++)
            {
                foreach (var n3 in _nodes)
                {
                    var pos3 = (PointNoUI)n3.Cookie;
                    if (j == 0)
                    {
                        var thislen = DiagramPlaced.LenBetweenPoints(n3.DP.x, n3.DP.y, topleftinner.X, topleftinner.Y);
                        if (thislen < topleftlen)
                        {
                            nodetopleft = n3;
                            topleftlen = thislen;
                        }
                    }
                    if (j == 1)
                        if (n3 != nodetopleft)
                        {
                            var thislen = DiagramPlaced.LenBetweenPoints(n3.DP.x, n3.DP.y, bottomrightinner.X, topleftinner.Y);
                            if (thislen < toprightlen)
                            {
                                nodetopright = n3;
                                toprightlen = thislen;
                            }
                        }
                    if (j == 2)
                        if (n3 != nodetopleft && n3 != nodetopright)
                        {
                            var thislen = DiagramPlaced.LenBetweenPoints(n3.DP.x, n3.DP.y, bottomrightinner.X, bottomrightinner.Y);
                            if (thislen < bottomrightlen)
                            {
                                nodebottomright = n3;
                                bottomrightlen = thislen;
                            }
                        }
                    if (j == 3)
                        if (n3 != nodetopleft && n3 != nodetopright && n3 != nodebottomright)
                        {
                            var thislen = DiagramPlaced.LenBetweenPoints(n3.DP.x, n3.DP.y, topleftinner.X, bottomrightinner.Y);
                            if (thislen < bottomleftlen)
                            {
                                nodebottomleft = n3;
                                bottomleftlen = thislen;
                            }
                        }
                }
            }
            // With fewer than four nodes, a corner stays null and no shrinking happens.
            if (nodetopleft != null && nodetopright != null && nodebottomleft != null && nodebottomright != null)
            {
                double maxwidth = nodetopleft.DP.RenderedWidth;
                if (maxwidth < nodetopright.DP.RenderedWidth)
                    maxwidth = nodetopright.DP.RenderedWidth;
                if (maxwidth < nodebottomleft.DP.RenderedWidth)
                    maxwidth = nodebottomleft.DP.RenderedWidth;
                if (maxwidth < nodebottomright.DP.RenderedWidth)
                    maxwidth = nodebottomright.DP.RenderedWidth;
                double maxheight = nodetopleft.DP.RenderedHeight;
                if (maxheight < nodetopright.DP.RenderedHeight)
                    maxheight = nodetopright.DP.RenderedHeight;
                if (maxheight < nodebottomleft.DP.RenderedHeight)
                    maxheight = nodebottomleft.DP.RenderedHeight;
                if (maxheight < nodebottomright.DP.RenderedHeight)
                    maxheight = nodebottomright.DP.RenderedHeight;
                // The box is at least twice the largest corner node in each direction, so the
                // pinned corner nodes cannot overlap.
                maxwidth *= 2;
                maxheight *= 2;

                if (bottomrightinner.X - topleftinner.X < maxwidth)
                    bottomrightinner.X = topleftinner.X + maxwidth;
                if (bottomrightinner.Y - topleftinner.Y < maxheight)
                    bottomrightinner.Y = topleftinner.Y + maxheight;
            
                // Each corner node sits flush inside its corner: its anchor is half its rendered
                // size in from both edges.
                nodetopleft.Cookie = new PointNoUI(topleftinner.X + nodetopleft.DP.RenderedWidth / 2,
                    topleftinner.Y + nodetopleft.DP.RenderedHeight / 2);
                nodetopright.Cookie = new PointNoUI(bottomrightinner.X - nodetopright.DP.RenderedWidth / 2,
                    topleftinner.Y + nodetopright.DP.RenderedHeight / 2);
                nodebottomleft.Cookie = new PointNoUI(topleftinner.X + nodebottomleft.DP.RenderedWidth / 2,
                    bottomrightinner.Y - nodebottomleft.DP.RenderedHeight / 2);
                nodebottomright.Cookie = new PointNoUI(bottomrightinner.X - nodebottomright.DP.RenderedWidth / 2,
                    bottomrightinner.Y - nodebottomright.DP.RenderedHeight / 2);

                // A leaf not hanging on the top-left node is registered on its neighbour's
                // MoveTheseAlongWhenYouMove and marked IsAMoveAlong. It then moves only together
                // with that neighbour.
                foreach (var n in _nodes)
                {
                    if(n.Connections.Count==1)
                        if (n.Connections[0] != nodetopleft)
                        {
                            if(n!= nodetopleft)
                            {
                                n.Connections[0].MoveTheseAlongWhenYouMove.Add(n);
                                n.IsAMoveAlong = true;
                            }
                        }
                }
              


                DateTime startt = DateTime.Now;

                int lap = 0;
                int stillmoving = 0;
                // stillmoving keeps the loop going for one more lap after nodes sat out because of
                // a two-link move.
                while ((somethingchanged || stillmoving>0) && (DateTime.Now - startt).TotalSeconds < 4)
                {
                    // Nodes nearest the top-left node are processed first, so space opened near
                    // the corner can be used by the nodes behind.
                    _nodes.Sort(delegate (Node n1, Node n2)
                                    {
                                        //fom topleft..
                                        return DiagramPlaced.LenBetweenPoints(nodetopleft.CookiePos,
                                            n1.CookiePos).CompareTo(DiagramPlaced.LenBetweenPoints(
                                            nodetopleft.CookiePos, n2.CookiePos));
                                    }
                        );

                    somethingchanged = false;
                    lap++;
                    stillmoving = 0;
                    Trace.WriteLine("======= lap " + lap+" "+(DateTime.Now-startt).TotalMilliseconds);

                    foreach (var n in _nodes)
                    {
                        if (n == nodetopleft)
                            continue;
                        // A node moved toward its neighbours' centre in the previous lap sits this
                        // lap out. Its mark is cleared and it counts as still moving.
                        if (lap>1)
                            if (n.MovedDueTo2CenterOfMass == lap-1)
                            {
                                n.MovedDueTo2CenterOfMass = 0;
                                stillmoving++;
                                continue;
                            }
                    
                        var posorg = (PointNoUI)n.Cookie;
                        var pos1 = (PointNoUI)nodetopleft.Cookie;
                        // Move-along nodes are moved only by their anchor node.
                        if (!n.IsAMoveAlong)
                            ShrinkXAndYForNodeCornerBased2023(ref somethingchanged, ref linecrosserpain, ref nodecrosserpain, ref totallinelength, ref boxcrosserpain, n, posorg, pos1, "main", lap);

                    }
                    // One lap is forced by clearing the flag.
                    if (onlyonelap)
                        somethingchanged = false;
                    // Updated every lap from the top-left node's Cookie.
                    topleft=(PointNoUI)nodetopleft.Cookie;

                }
            }
            UpdateCrossingValuesAlsoBoxCollide(out linecrosserpain , out nodecrosserpain, out totallinelength, out boxcrosserpain, null);
        }

        /// <summary>
        /// Steps n 25 px toward attractor. It tries the diagonal first, then X only, then Y only.
        /// It drags move-along nodes after a move, or pulls them toward n when n is stuck. A stuck
        /// two-link node is retried toward its neighbours' centre. It returns whether n itself
        /// moved.
        /// </summary>
        private bool ShrinkXAndYForNodeCornerBased2023(ref bool somethingchanged, ref int oldlinecrosserpain, ref int oldnodecrosserpain, ref double oldtotallinelength, ref double oldboxcrosserpain, Node n, PointNoUI orgpos, PointNoUI attractor, string purpose,int lap)
        {
            // With MarginForShrink 80, a node's box keeps 40 px from the 0 edges.
            double margin = MarginForShrink/2;

            double YDiv = (orgpos.Y - attractor.Y);
            double XDiv = (orgpos.X - attractor.X);
            // The step direction points from attractor to node, and it is subtracted. For example,
            // node (300,400) and attractor (100,100) give XInc ≈ 13.9 and YInc ≈ 20.8, so the node
            // moves to about (286.1, 379.2).
            double alfa = Math.Atan2(YDiv, XDiv);
            double YInc = Math.Sin(alfa) * 25;
            double XInc = Math.Cos(alfa) * 25;
            // A step that would pass the margin is cut so the box edge lands exactly on it. If the
            // node is already inside the margin, the step becomes negative.
            if (orgpos.Y - YInc < margin + n.DP.RenderedHeight / 2)
                YInc = orgpos.Y - margin - n.DP.RenderedHeight / 2;
            if (orgpos.X - XInc < margin + n.DP.RenderedWidth / 2)
                XInc = orgpos.X - margin - n.DP.RenderedWidth / 2;
            // Steps under 5 px are dropped, so near-aligned axes are not moved.
            if (Math.Abs(XInc) < 5)
                XInc = 0;
            if (Math.Abs(YInc) < 5)
                YInc = 0;


            bool somethingchangedNew = false;
            var newpos = new PointNoUI(orgpos.X - XInc, orgpos.Y - YInc);
            var tracestring = n.TraceString();
            if (XInc!=0 || YInc!=0)
                somethingchangedNew = IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, newpos, orgpos);
            // The single-axis tries run only while the shared somethingchanged is false. Once any
            // node in the lap has moved, later nodes try only the diagonal.
            if (!somethingchangedNew)
                if (!somethingchanged)
                    if (XInc != 0)
                    {
                        newpos = new PointNoUI(orgpos.X - XInc, orgpos.Y);
                        somethingchangedNew = IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, newpos, orgpos);
                    }
            if (!somethingchangedNew)
                if (!somethingchanged)
                    if (YInc != 0)
                    {
                        newpos = new PointNoUI(orgpos.X, orgpos.Y - YInc);
                        somethingchangedNew = IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, newpos, orgpos);
                    }

            // Move-along nodes follow toward the same attractor. Their own result is only traced.
            if (somethingchangedNew)
            {
                DoTrace(purpose + " Move:" + tracestring + "->", n);
                foreach (var n1 in n.MoveTheseAlongWhenYouMove)
                {
                    var tracestring1 = n1.TraceString();
                    var ok=ShrinkXAndYForNodeCornerBased2023(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n1, (PointNoUI)n1.Cookie, attractor, "move along ones",lap);
                    if (ok)
                        DoTrace(purpose + " MoveOnes along :" + tracestring1 + "->", n1);
                }
            }
            else
            {
                // When n is blocked, its move-along nodes are drawn toward n instead.
                if (n.MoveTheseAlongWhenYouMove.Count > 0)
                {
                    foreach (var n1 in n.MoveTheseAlongWhenYouMove)
                    {
                        var tracestring1 = n1.TraceString();
                        var ok = ShrinkXAndYForNodeCornerBased2023(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n1, (PointNoUI)n1.Cookie, (PointNoUI)n.Cookie, "move ones closer",lap);
                    }
                }
                else
                {
                    // Uses the centre of n and its two neighbours. It is tried only if that centre
                    // is more than 50 px from the attractor and nearer to it than n is.
                    if (n.Connections.Count == 2)
                    {
                        var n0 = (PointNoUI)n.Connections[0].Cookie;
                        var n1 = (PointNoUI)n.Connections[1].Cookie;
                        var centerpoint = new PointNoUI((n0.X + orgpos.X + n1.X) / 3,
                            (n0.Y + orgpos.Y + n1.Y) / 3);
                        double centerpointdistancefrominner = DiagramPlaced.LenBetweenPoints(attractor, centerpoint);
                        double selfdistancefrominner=DiagramPlaced.LenBetweenPoints(attractor, orgpos);
                        // In the nested call the centre is the attractor. If that call also fails,
                        // it computes the same centre, at distance 0, and stops without recursing
                        // again.
                        if (centerpointdistancefrominner > 50 && centerpointdistancefrominner < selfdistancefrominner)
                        {
                            var orgtrace = n.TraceString();
                            var res = ShrinkXAndYForNodeCornerBased2023(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, (PointNoUI)n.Cookie, centerpoint, "2links",lap);
                            // This mark makes the main loop skip n in the next lap.
                            if (res)
                                n.MovedDueTo2CenterOfMass = lap;
                        }
                    }
                }
            }
            return somethingchangedNew;
        }

        /// <summary>
        /// Writes the message followed by the node's TraceString to Trace.
        /// </summary>
        private void DoTrace(string v,Node n)
        {
            var p1 = (PointNoUI)n.Cookie;
            Trace.WriteLine(v+ " "+n.TraceString());
        }

        /// <summary>
        /// Steps n by 1/shrinkdividor of its offset from otherpos, diagonally and then per axis.
        /// Per-axis steps are tried only while the shared somethingchanged is false. orgpos is
        /// updated after the X try.
        /// </summary>
        private void ShrinkXAndYForNode(ref bool somethingchanged, ref int oldlinecrosserpain, ref int oldnodecrosserpain, ref double oldtotallinelength, ref double oldboxcrosserpain, Node n, ref PointNoUI orgpos, PointNoUI otherpos, int shrinkdividor)
        {
            // For example, an offset of 60 with a divisor of 3 gives a step of 20. Steps under 10
            // px become 0.
            double XInc = (orgpos.X - otherpos.X) / shrinkdividor;
            double YInc = (orgpos.Y - otherpos.Y) / shrinkdividor;
            if (Math.Abs(XInc) < 10)
                XInc = 0;
            if (Math.Abs(YInc) < 10)
                YInc = 0;
            // The diagonal needs movement on both axes.
            if (XInc != 0 && YInc != 0)
                IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, new PointNoUI(orgpos.X - XInc, orgpos.Y - YInc), orgpos);
            if (!somethingchanged)
            {
                if (XInc != 0)
                    IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, new PointNoUI(orgpos.X - XInc, orgpos.Y), orgpos);
                // After an accepted X step, the Y try starts from the new X.
                orgpos = (PointNoUI)n.Cookie;
                if (YInc != 0)
                    IsNewShrinkedPosOk(ref somethingchanged, ref oldlinecrosserpain, ref oldnodecrosserpain, ref oldtotallinelength, ref oldboxcrosserpain, n, new PointNoUI(orgpos.X, orgpos.Y - YInc), orgpos);

            }

        }
 
        /// <summary>
        /// Puts n at testpos and rescores with n as the box-collision mover. The position is kept
        /// only if line crossings, node crossings and box collisions each stay at or below the
        /// baselines and both coordinates are positive. Otherwise the Cookie is restored.
        /// </summary>
        private  bool IsNewShrinkedPosOk(ref bool somethingchanged, ref int oldlinecrosserpain, ref int oldnodecrosserpain, ref double oldtotallinelength, ref double oldboxcrosserpain, Node n, PointNoUI testpos, PointNoUI orgpos)
        {
            n.Cookie = testpos;
            int linecrossed;
            int nodecrosssed;
            double changed;
            double boxcrosserpain;
            UpdateCrossingValuesAlsoBoxCollide(out linecrossed, out nodecrosssed, out changed, out boxcrosserpain, n);
            // Line length is not compared, but it is still updated when a position is accepted.
            if (linecrossed <= oldlinecrosserpain && nodecrosssed <= oldnodecrosserpain && boxcrosserpain <= oldboxcrosserpain && testpos.X>0 && testpos.Y>0)
            {
                // Even a position that passes the score checks is rejected when
                // Ossicialetes(testpos) returns true.
                if (n.Ossicialetes(testpos))
                {
                    n.Cookie = orgpos;
                    return false;
                }
                // Accepted values become the new baselines for the rest of the pass.
                somethingchanged = true;
                oldlinecrosserpain = linecrossed;
                oldnodecrosserpain = nodecrosssed;
                oldtotallinelength = changed;
                oldboxcrosserpain = boxcrosserpain;
                return true;
            }
            // Restores the Cookie on rejection.
            n.Cookie = orgpos;
            return false;
        }

        /// <summary>
        /// Repeats MaxSpace sweeps until one changes nothing. There is no time limit. totalpain is
        /// a local copy that the sweeps update.
        /// </summary>
        internal void MakeNodesSpreadOutAsMuchAsPossible(double totalpain)
        {
            bool somethingchanged = true;
            foreach (var n in _nodes)
            {
                n.PainWhenMinTotalPain = n.Pain;
            }
            // Each sweep returns whether any node moved.
            while (somethingchanged)
            {
                somethingchanged = OnceThroughNodesSpreadOut(ref totalpain);
            }
        }

        /// <summary>
        /// Scores once under MaxSpace without moving anything. _strategy stays MaxSpace afterwards.
        /// </summary>
        internal void OneDryRunWithMaxSpaceToGetTotalPainInMaxSpaceSence()
        {
            _strategy = StrategyEnum.MaxSpace;
            int linecrosserpain;
            int nodecrosserpain;
            double linelenghtpain;
            double newpain;
            UpdateCrossingValues(out linecrosserpain, out nodecrosserpain, out linelenghtpain, out newpain);
            // Stores this score in place of the one from LayoutDiagram.
            TotalPainFromLastRun = newpain;
        }
    }
}
