/*
 * Lays the diagram's nodes out on a grid that is near square but wider than tall, then lets
 * LineCrossingLayoutContender rearrange them by grid cell. PrepareCookiesAndMessuresForLayout
 * places the nodes and gives each one a PointNoUI cookie holding its column and row.
 * MoveBackTodDiagramBasedOnCookie turns those cookies back into diagram positions. LayoutDiagram2
 * runs the whole rearrangement at once, while LayoutOneLapAndCallback does one pass per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelmeVan;

namespace Modlr.Logic
{
    public class SquareLayout : ComplexLayoutBase
    {
        public SquareLayout(AbstractDiagram diagram) : base(diagram)
        {
        }

        public override bool LayoutOneLapAndCallback(bool init)
        {
            // The first call must pass init true. It builds the grid and the contender, which
            // later calls reuse from the LayoutOneLapAndCallback_ fields.
            if (init)
            {
                PrepareCookiesAndMessuresForLayout(out LayoutOneLapAndCallback_sizex, out LayoutOneLapAndCallback_sizey, out LayoutOneLapAndCallback_margin, out var cookies);
                LayoutOneLapAndCallback_LineCrossingLayoutContender = new LineCrossingLayoutContender(_diagram, cookies);
                LayoutOneLapAndCallback_LineCrossingLayoutContender.InitPriorToFirstLapThroughNodes(out LayoutOneLapAndCallback_TotalPain);
            }
            LayoutOneLapAndCallback_TotalPain = LayoutOneLapAndCallback_LineCrossingLayoutContender.TotalPainFromLastRun;
            // goes through all nodes and repos one at a time
            bool canBeImproved = LayoutOneLapAndCallback_LineCrossingLayoutContender.OnceThroughNodes(ref LayoutOneLapAndCallback_TotalPain);
            // If a pass finds nothing better while pain remains, the grid is inflated and one more
            // pass is tried. The return value tells the caller whether another call may still
            // improve the layout.
            if (!canBeImproved && LayoutOneLapAndCallback_TotalPain > 0)
            {
                LayoutOneLapAndCallback_LineCrossingLayoutContender.InflateGrid();
                canBeImproved = LayoutOneLapAndCallback_LineCrossingLayoutContender.OnceThroughNodes(ref LayoutOneLapAndCallback_TotalPain);
            }

            // Crossing values are recomputed here; the counts it returns are not used.
            LayoutOneLapAndCallback_LineCrossingLayoutContender.UpdateCrossingValues(out int stackedLines, out int crossings, out double stackedLinesLen, out double crossPain);
            MoveBackTodDiagramBasedOnCookie(ref LayoutOneLapAndCallback_sizex, ref LayoutOneLapAndCallback_sizey, LayoutOneLapAndCallback_margin, LayoutOneLapAndCallback_LineCrossingLayoutContender);
            return canBeImproved;
        }

        public void LayoutDiagramBasedOnLineCrossing()
        {
            LayoutDiagram2();
        }

        public void LayoutDiagram2()
        {
            PrepareCookiesAndMessuresForLayout(out int sizex, out int sizey, out double margin, out var cookies);
            LineCrossingLayoutContender b = new LineCrossingLayoutContender(_diagram, cookies);
            b.LayoutDiagram();
            // Keeps the contender in the same field that the lap-by-lap calls use.
            LayoutOneLapAndCallback_LineCrossingLayoutContender = b;
            MoveBackTodDiagramBasedOnCookie(ref sizex, ref sizey, margin, b);
        }

        protected override void MoveBackTodDiagramBasedOnCookie(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout)
        {
            //Sizex = cols
            //sizey = rows
            TreatXYAsGridCoordsSizeBasedOnGridRowAndCols(ref sizex, ref sizey, margin, layout);
        }

        protected override void PrepareCookiesAndMessuresForLayout(out int sizex, out int sizey, out double margin, out Dictionary<DiagramPlaced, object> cookiesForNodes)
        {
            // Starts with the smallest square side that fits all nodes. For 10 nodes, round(3.16)
            // gives 3, and since 9 < 10 the side becomes 4.
            int r1 = (int)Math.Round(Math.Sqrt(_nodes.Count));
            if (r1 * r1 < _nodes.Count) r1++;

            sizex = r1;
            sizey = r1;

            // Trades rows for columns until width/height is at least 4/3, so 4×4 becomes 5×3
            // (ratio 1.67). The next loop adds columns if the trading left too few cells; 5×3
            // holds 15, which is enough for 10. With no nodes both sizes are 0, and the NaN ratio
            // skips the loop.
            while (((double)sizex) / sizey < 4 / 3.0)
            {
                if (sizey == 1)
                { break; }// don't shrink horisontally below 1 row

                sizex++;
                sizey--;
            }

            while (sizex * sizey < _nodes.Count)
                sizex++;

            margin = 5.0;
            if (_nodes.Count > 0)
                if (_nodes[0].DP != null)
                    if (_nodes[0].DP.AbstractDiagramGeneric != null)
                        margin = _nodes[0].DP.AbstractDiagramGeneric.SnapGridSize;

            double ml = 0;
            double mt = 0;

            // The cell size is the largest rendered width and height of any node, so every node
            // fits in every cell.
            foreach (Node n in _nodes)
            {
                if (n.DP.RenderedWidth > ml) ml = n.DP.RenderedWidth;
                if (n.DP.RenderedHeight > mt) mt = n.DP.RenderedHeight;
            }

            cookiesForNodes = new Dictionary<DiagramPlaced, object>();
            int i = 0;
            // Fills the grid column by column, top to bottom. With ml 100, column 2 gets x = 2*150
            // + 50 = 350. Add throws if two nodes share one DP.
            for (int c1 = 0; c1 < sizex; c1++)
            {
                for (int r = 0; r < sizey; r++)
                {
                    if (i < _nodes.Count)
                    {
                        Node n1 = _nodes[i];

                        //No need to Snap to grid. Will be done later
                        n1.DP.x = c1 * (ml+50) + ml / 2 ;//x is to center
                        n1.DP.y = r * (mt + 50) + 50;//y is top
                        n1.Cookie = new PointNoUI(c1, r);
                        cookiesForNodes.Add(n1.DP, n1.Cookie);

                        i++;
                    }
                }
            }
        }
    }

}
