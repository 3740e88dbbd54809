using System;
using System.Collections.Generic;
using System.Linq;
using TelmeVan;

namespace Modlr.Logic
{
    /// <summary>
    /// Base of the layouts that place the nodes on a grid of cells (the cookies: a PointNoUI of
    /// column and row per node), let a LineCrossingLayoutContender move them to fewer line
    /// crossings, and map the cells back to diagram coordinates. LayoutOneLapAndCallback runs one
    /// lap at a time for a caller that shows each step.
    /// </summary>
    public abstract class ComplexLayoutBase : LayoutBase
    {
        protected int LayoutOneLapAndCallback_sizex;
        protected int LayoutOneLapAndCallback_sizey;
        protected double LayoutOneLapAndCallback_margin;
        protected double LayoutOneLapAndCallback_TotalPain;
        protected LineCrossingLayoutContender LayoutOneLapAndCallback_LineCrossingLayoutContender;

        protected ComplexLayoutBase(AbstractDiagram diagram) : base(diagram)
        {
        }

        /// <summary>
        /// One lap of improvement; true while a further lap can improve the layout.
        /// </summary>
        public virtual bool LayoutOneLapAndCallback(bool init)
        {
            return false;
        }

        /// <summary>
        /// Runs laps (the first one sets up the grid) until a lap finds nothing better, for at most
        /// 8 seconds, as the contender's own layout does.
        /// </summary>
        public override void LayoutDiagram()
        {
            DateTime start = DateTime.Now;
            bool again = LayoutOneLapAndCallback(true);
            while (again && (DateTime.Now - start).TotalSeconds < 8)
                again = LayoutOneLapAndCallback(false);
        }

        /// <summary>
        /// Gives each node the cell of its current place: the nodes' distinct x positions, in order,
        /// are the columns and their distinct y positions the rows, so the grid starts from the
        /// arrangement the user made (elements on one spot are put side by side). The margin is the diagram's snap grid size.
        /// </summary>
        protected virtual void PrepareCookiesAndMessuresForLayout(out int sizex, out int sizey, out double margin, out Dictionary<DiagramPlaced, object> cookiesForNodes)
        {
            var cols = _nodes.Select(n => n.DP.x).Distinct().OrderBy(x => x).ToList();
            var rows = _nodes.Select(n => n.DP.y).Distinct().OrderBy(y => y).ToList();
            sizex = cols.Count;
            sizey = rows.Count;
            margin = 5.0;
            if (_nodes.Count > 0 && _nodes[0].DP != null && _nodes[0].DP.AbstractDiagramGeneric != null)
                margin = _nodes[0].DP.AbstractDiagramGeneric.SnapGridSize;
            cookiesForNodes = new Dictionary<DiagramPlaced, object>();
            var taken = new HashSet<PointNoUI>();
            foreach (Node n in _nodes)
            {
                // elements on the same spot take the next free cells of their row
                var cell = new PointNoUI(cols.IndexOf(n.DP.x), rows.IndexOf(n.DP.y));
                while (!taken.Add(cell))
                    cell.X++;
                sizex = Math.Max(sizex, (int)cell.X + 1);
                n.Cookie = cell;
                cookiesForNodes[n.DP] = n.Cookie;
            }
        }

        /// <summary>
        /// Moves the placed elements to where the layout's cookies put them.
        /// </summary>
        protected abstract void MoveBackTodDiagramBasedOnCookie(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout);

        /// <summary>
        /// Reads the cookies as grid cells: every used column is as wide as its widest element and
        /// every used row as high as its highest, plus the margin and a gap of 50 between cells (empty
        /// cells take no room). x is the centre of the element, y its top. sizex and sizey become
        /// the number of used columns and rows.
        /// </summary>
        protected void TreatXYAsGridCoordsSizeBasedOnGridRowAndCols(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout)
        {
            var nodes = layout.NodeAccess;
            var cols = nodes.Select(n => n.CookiePos.X).Distinct().OrderBy(x => x).ToList();
            var rows = nodes.Select(n => n.CookiePos.Y).Distinct().OrderBy(y => y).ToList();
            var colLeft = new Dictionary<double, double>();
            var rowTop = new Dictionary<double, double>();
            var colWidth = new Dictionary<double, double>();
            double left = margin;
            foreach (var c in cols)
            {
                colWidth[c] = nodes.Where(n => n.CookiePos.X == c).Max(n => n.DP.RenderedWidth);
                colLeft[c] = left;
                left += colWidth[c] + margin + 50;
            }
            double top = margin;
            foreach (var r in rows)
            {
                rowTop[r] = top;
                top += nodes.Where(n => n.CookiePos.Y == r).Max(n => n.DP.RenderedHeight) + margin + 50;
            }
            foreach (var n in nodes)
            {
                n.DP.x = colLeft[n.CookiePos.X] + colWidth[n.CookiePos.X] / 2;
                n.DP.y = rowTop[n.CookiePos.Y];
            }
            sizex = cols.Count;
            sizey = rows.Count;
        }

        /// <summary>
        /// The elements that are connected to no other one (graphs of one node) go in a column to the
        /// right of the laid out groups, one under the other.
        /// </summary>
        protected void StackSinglesOnTheRight(LineCrossingLayoutContender layout, double rightMost)
        {
            var singles = layout.DistinctGraphs.Where(g => g.NodesInGraph.Count() == 1).SelectMany(g => g.NodesInGraph).ToList();
            if (singles.Count == 0)
                return;
            double width = singles.Max(n => n.DP.RenderedWidth);
            double y = 30;
            foreach (var n in singles)
            {
                n.DP.x = rightMost + 50 + width / 2;
                n.DP.y = y;
                y += n.DP.RenderedHeight + 30;
            }
        }

        /// <summary>
        /// After the elements moved, the lines between them are routed again from scratch: via points
        /// in the free air are dropped and the ends choose their side anew.
        /// </summary>
        protected void RethinkAllLines()
        {
            new LinesCleanupLayout(_diagram).LayoutDiagram();
        }
    }
}
