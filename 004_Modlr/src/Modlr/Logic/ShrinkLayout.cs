/*
 * Lays out each connected graph with the contender's corner-based shrink, maps the resulting
 * cookie points to node positions, and stacks the graphs vertically with a 100 gap. Single nodes
 * are then placed to the right and all lines re-routed. MoveBackTodDiagramBasedOnCookie does no
 * write-back here.
 */
using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;

using ExtensionMethods;

using Eco.ModelLayer;
using Eco.ObjectRepresentation;


namespace Modlr.Logic
{
    public class ShrinkLayout : ComplexLayoutBase
    { 
        public ShrinkLayout(AbstractDiagram diagram) : base(diagram)
        {
        }

        public override void LayoutDiagram()
        {

            List<Node> backup = _nodes;


            LineCrossingLayoutContender l = new LineCrossingLayoutContender(_diagram);


     
            double offset = 0;
            double rightMost = 0;
            foreach (var cag in l.DistinctGraphs)
            {

                if (cag.NodesInGraph.Count() < 2)
                    continue;


                
                l.ActOnThisOnly(cag);

                // _nodes is narrowed to the current graph and restored from backup after the loop.
                _nodes = cag.NodesInGraph.ToList();

                PointNoUI maxInOneDiraction;
                l.ShrinkIterateCornerBased2023(false, out maxInOneDiraction);
                
                double delta = 100;
                double ytop = 0;
                double xultimate = 0;
                double ybottom = double.MaxValue;
                double xleftmost = double.MaxValue;
                foreach (var dn in l.NodeAccess)
                {
                    PointNoUI trace = (PointNoUI)dn.Cookie;
                    dn.DP.x = trace.X + delta;
                    // Cookie y is taken as the node's vertical centre, so DP.y becomes its top
                    // edge.
                    dn.DP.y = trace.Y - dn.DP.RenderedHeight/2;

                    if (ytop < dn.DP.y + dn.DP.RenderedHeight )
                        ytop = dn.DP.y + dn.DP.RenderedHeight;

                    if (xultimate < dn.DP.x + dn.DP.RenderedWidth / 2)
                        xultimate = dn.DP.x + dn.DP.RenderedWidth / 2;

                    if (ybottom > dn.DP.y)
                        ybottom = dn.DP.y;

                    if (xleftmost > dn.DP.x - dn.DP.RenderedWidth/2)
                        xleftmost = dn.DP.x - dn.DP.RenderedWidth/2;

                   
                }

                // Shifts the graph so its leftmost edge sits at delta and its top at offset plus
                // delta.
                foreach (var dn in l.NodeAccess)
                {
                    dn.DP.y = dn.DP.y - ybottom + offset + delta;
                    dn.DP.x = dn.DP.x -  xleftmost  + delta;
                }

                // E.g. a graph spanning y 40 to 240 from offset 0 lands at 100 to 300, and the
                // next graph's top goes to 400.
                offset = offset + ytop - ybottom + 100;

                if (rightMost < xultimate - xleftmost + delta)
                    rightMost = xultimate - xleftmost + delta;
            }



            StackSinglesOnTheRight(l, rightMost);
            _nodes = backup;


            // Lines are re-routed after all graphs and single nodes are placed.
            RethinkAllLines();
            
        }

        protected override void MoveBackTodDiagramBasedOnCookie(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout)
        {
        }
    }
}
