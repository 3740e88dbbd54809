/*
 * Lays out each connected graph, spreads its nodes out and then pushes overlapping node boxes
 * apart, before stacking graphs vertically and handing the rest to StackSinglesOnTheRight. The
 * write-back step grows every node's box by a margin in ten steps and, for each overlapping pair,
 * moves the node farther from the origin. It repeats at full size until nothing moves, then shifts
 * the graph so its top-left box corner lies at least margin from zero. Node cookie positions carry
 * the layout between these steps.
 */
using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;

using ExtensionMethods;
using System.Diagnostics;

using Eco.ModelLayer;
using Eco.ObjectRepresentation;



namespace Modlr.Logic
{
    public class NaturalLayoutAndSoftExpand : ComplexLayoutBase
    { 
        public NaturalLayoutAndSoftExpand(AbstractDiagram diagram) : base(diagram)
        {
        }

        
        /// <summary>
        /// One improvement pass over moved nodes; its write-back here also runs the box expansion.
        /// </summary>
        public override bool LayoutOneLapAndCallback(bool init)
        {
            LayoutOneLapAndCallback_TotalPain = int.MaxValue;

           bool worse;
            int sizex;
            int sizey;
            double cm;
            double ic;
            double uc;
            
            foreach (Node n in _nodes)
            {
                if (n.MemoryPoint.X != n.DP.x || n.MemoryPoint.Y != n.DP.y)
                {
                    LayoutOneLapAndCallback_LineCrossingLayoutContender.SetPainOnThisSothatItIsIncludedInTest(n);
                }
            }
            LayoutOneLapAndCallback_LineCrossingLayoutContender.RefreshSolutionMatrix();

            
            worse = LayoutOneLapAndCallback_LineCrossingLayoutContender.OnceThroughNodes(ref LayoutOneLapAndCallback_TotalPain);

            LayoutOneLapAndCallback_LineCrossingLayoutContender.UpdateCrossingValues(out sizex, out sizey, out ic, out cm);

            MoveBackTodDiagramBasedOnCookie(ref LayoutOneLapAndCallback_sizex, ref LayoutOneLapAndCallback_sizey, LayoutOneLapAndCallback_margin,  LayoutOneLapAndCallback_LineCrossingLayoutContender);

            return worse;
        }

        public override void LayoutDiagram()
        {
        
            int sizex;
            int sizey;
            double margin;
            Dictionary<DiagramPlaced, object> preserveselection;
            PrepareCookiesAndMessuresForLayout(out sizex, out sizey, out margin, out preserveselection);
            LineCrossingLayoutContender l = new LineCrossingLayoutContender(_diagram, preserveselection);


            // Set before the graph loop so every graph is reduced the same way during its layout.
            l.ReduceGraphBasedOnSinglePseudoAndPasstrough = true;
            double offset = 0;
            double rightMost = 0;


            foreach (var cag in l.DistinctGraphs)
            {

                if (cag.NodesInGraph.Count() < 2)
                    continue;
                
                l.ActOnThisOnly(cag);
                PrepareCookiesAndMessuresForLayout(out sizex, out sizey, out margin, out preserveselection);
                            
    
                
                l.RefreshSolutionMatrix();
                l.DeflateGrid();
                l.InflateGrid();
                l.LayoutDiagram();
                // The dry run's TotalPainFromLastRun is the value handed to
                // MakeNodesSpreadOutAsMuchAsPossible.
                l.OneDryRunWithMaxSpaceToGetTotalPainInMaxSpaceSence();

                l.MakeNodesSpreadOutAsMuchAsPossible(l.TotalPainFromLastRun);
                
                LayoutOneLapAndCallback_LineCrossingLayoutContender = l;
                MoveBackTodDiagramBasedOnCookie(ref sizex, ref sizey, margin, l);
                

                double ytop = 0;
                double xultimate = 0;
                foreach (var dn in l.NodeAccess)
                {

                    // Graph extents are read before the y shift; each graph starts 30 below the
                    // lowest edge of the previous ones.
                    if (ytop < dn.DP.y + dn.DP.RenderedHeight)
                        ytop = dn.DP.y + dn.DP.RenderedHeight;

                    if (xultimate < dn.DP.x + dn.DP.RenderedWidth/2)
                        xultimate = dn.DP.x + dn.DP.RenderedWidth/2;

                    dn.DP.y = dn.DP.y + offset;

                }
                
                offset = offset + ytop + 30;
                if (rightMost < xultimate)
                    rightMost = xultimate;


            }




            StackSinglesOnTheRight(l, rightMost);
            // After layout _nodes is replaced by the contender's node list.
            _nodes = l.NodeAccess; 

        }

        protected override void MoveBackTodDiagramBasedOnCookie(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout)
        {

            layout.InflateGrid();



            // Area sets the ordering, and DistanceFromOrigo, taken from the cookie position,
            // decides which node of an overlapping pair moves.
            foreach (var n in layout.Currentgraph.NodesInGraph)
            {
                n.Area = n.DP.RenderedWidth * n.DP.RenderedHeight;
                n.DistanceFromOrigo = Math.Sqrt(n.CookiePos.X * n.CookiePos.X + n.CookiePos.Y * n.CookiePos.Y);
                n.XMemory = n.CookiePos.X;
                n.YMemory = n.CookiePos.Y;
            }

            // Ordered with the comparison b.Area - a.Area cast to int.
            IEnumerable<Node>  sortedArea = layout.Currentgraph.NodesInGraph.OrderBy((a, b) => (int)(b.Area - a.Area));
           

            int level = 10;
            
           
            // Boxes grow from 10% to 100% of rendered size plus margin, so overlaps are resolved
            // at small sizes first and then step by step.
            for (var testlevel = 1; testlevel <= level; testlevel++) {
                double percent = testlevel/(double)level;

                bool ck;
                Expand(sortedArea, percent, out ck);
            }

            // At full size Expand is repeated until a whole pass moves no node.
            bool somethingchanged = true;
            while (somethingchanged)
                Expand(sortedArea, 1.0, out somethingchanged);
            
            

            double minx = double.MaxValue;
            double miny = double.MaxValue;
             
            foreach (var n in layout.Currentgraph.NodesInGraph)
            {
                // Boxes are refreshed at plain rendered size, without the expansion margin, to
                // find the top-left extent.
                n.UpdateBoxCrossBox(n.DP.RenderedWidth, n.DP.RenderedHeight);

                if (minx > n.BoxTopLeft.X)
                    minx = n.BoxTopLeft.X;
                if (miny >  n.BoxTopLeft.Y)
                    miny = n.BoxTopLeft.Y;
            }
            // No shift when the extent already lies beyond margin; otherwise it moves up to
            // margin, e.g. margin 20 and minx -35 give a shift of 55.
            if (minx > margin)
                minx = 0;
            else
                minx = margin - minx; //size of offset to move box - based on its corner points
            if (miny > margin)
                miny = 0;
            else
                miny = margin - miny;

            foreach (var n in layout.Currentgraph.NodesInGraph)
            {
                // y comes from the shifted box top and x from the shifted cookie x.
                n.DP.y = n.BoxTopLeft.Y + miny;
                // The x position is the centre of the box while y is taken from the top.
                n.DP.x =  n.CookiePos.X + minx;
            }
            

            // Lines are re-routed once every node is at its final position.
            RethinkAllLines();
        }

        /// <summary>
        /// One pass over all pairs of boxes at the given scale; somethingchanged reports whether
        /// any node was moved.
        /// </summary>
        static private void Expand(IEnumerable<Node> nodesInAreaOrder, double percent, out bool somethingchanged) {
            somethingchanged = false;
             int deltamargin = 100;
            
            foreach (var n in nodesInAreaOrder)
            {
                // Each box is the rendered size plus 100 in each dimension, times percent.
                n.UpdateBoxCrossBox((n.DP.RenderedWidth + deltamargin) * percent, (n.DP.RenderedHeight + deltamargin) * percent);

                foreach (var other in nodesInAreaOrder)
                {
                    if (n == other)
                    {
                        continue;
                    }

                    other.UpdateBoxCrossBox((other.DP.RenderedWidth + deltamargin) * percent, (other.DP.RenderedHeight + deltamargin) * percent);

                    if (n.BoxCrossing(other))
                    {
                        Node n1 = n;
                        Node n2 = other;

                        // The node nearer the origin stays and the farther one is moved, so the
                        // graph expands outward.
                        if (n.DistanceFromOrigo > other.DistanceFromOrigo)
                        {
                            n1 = other;
                            n2 = n;
                        }

                        // x overlap is n1's right edge minus n2's left edge; y overlap is n1's
                        // bottom minus n2's top.
                        double moveleftx = n1.BoxTopRight.X - n2.BoxTopLeft.X;
                        double movedowny = n1.BoxBottomLeft.Y - n2.BoxTopRight.Y;

                        // Only when the x overlap is positive and smaller than the y overlap does
                        // n2 move to larger x, by the overlap plus 10*percent, e.g. 30 at percent
                        // 0.5 becomes 35; otherwise it moves to larger y.
                        if (moveleftx > 0 && moveleftx < movedowny )
                        {
                            //we favor x movments

                            moveleftx = moveleftx + 10 * percent;

                            n2.Cookie = new PointNoUI(n2.CookiePos.X + moveleftx, n2.CookiePos.Y);

                            somethingchanged = true;

                            Trace.WriteLine(percent + " " + n1.DP.LastKnownName + "->" + n2.DP.LastKnownName + " x:" + Math.Round(moveleftx).ToString());
                        }
                        else
                        {
                            movedowny = movedowny + 10 * percent;
                            n2.Cookie = new PointNoUI(n2.CookiePos.X, n2.CookiePos.Y + movedowny);
                            somethingchanged = true;
                            Trace.WriteLine(percent + " " + n1.DP.LastKnownName + "->" + n2.DP.LastKnownName + " y:" + Math.Round(movedowny).ToString());
                        }

                        // n2's box is refreshed so later comparisons in this pass see its new
                        // place.
                        n2.UpdateBoxCrossBox((n2.DP.RenderedWidth + deltamargin) *  percent, (n2.DP.RenderedHeight + deltamargin) * percent);
                    }

                }
            }

        }

    }
}
