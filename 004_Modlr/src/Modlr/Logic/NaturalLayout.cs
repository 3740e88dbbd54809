/*
 * Lays out each connected graph of the diagram on its own with one LineCrossingLayoutContender,
 * then stacks the finished graphs top to bottom and passes the widest right extent to
 * StackSinglesOnTheRight. LayoutOneLapAndCallback runs one further improvement pass on the
 * contender kept from the last graph laid out.
 */
using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;

using ExtensionMethods;

using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Modlr.Logic;



namespace Modlr.Logic
{
    public class NaturalLayout : ComplexLayoutBase
    { 
        public NaturalLayout(AbstractDiagram diagram) : base(diagram)
        {
        }

        
        /// <summary>
        /// Only nodes whose MemoryPoint differs from their current position are marked for testing;
        /// then the matrix is refreshed, one pass is made over the nodes and positions are written
        /// back. The result of OnceThroughNodes is returned.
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
            // _nodes is narrowed to each graph below so the measuring call works on that graph
            // alone, and is restored from this backup at the end.
            List<Node> backup = _nodes;


            LineCrossingLayoutContender l = new LineCrossingLayoutContender(_diagram, preserveselection);

          
            
         
            double offset = 0;
            double rightMost = 0;

            foreach (var cag in l.DistinctGraphs)
            {

                // Graphs of fewer than two nodes are not laid out here.
                if (cag.NodesInGraph.Count() < 2)
                    continue;

    
                l.ActOnThisOnly(cag);
         
          

                _nodes = cag.NodesInGraph.ToList();


                
                PrepareCookiesAndMessuresForLayout(out sizex, out sizey, out margin, out preserveselection);
                
               
                l.RefreshSolutionMatrix();
                l.DeflateGrid();
                l.InflateGrid();
                l.LayoutDiagram();
            

       
                // Kept for later LayoutOneLapAndCallback passes; after the loop it holds the last
                // graph processed.
                LayoutOneLapAndCallback_LineCrossingLayoutContender = l;
                MoveBackTodDiagramBasedOnCookie(ref sizex, ref sizey, margin, l);
                

                double ytop = 0;
                double xultimate = 0;
                foreach (var dn in l.NodeAccess)
                {

                    // Extents are read before the shift below, so ytop is the graph's own lowest
                    // edge; e.g. a first graph reaching y 400 puts the next one at offset 430.
                    if (ytop < dn.DP.y + dn.DP.RenderedHeight)
                        ytop = dn.DP.y + dn.DP.RenderedHeight;

                    // The largest x plus half width over all graphs becomes rightMost.
                    if (xultimate < dn.DP.x + dn.DP.RenderedWidth / 2)
                        xultimate = dn.DP.x + dn.DP.RenderedWidth / 2;

                    dn.DP.y = dn.DP.y + offset;

                }

                offset = offset + ytop +30;
                if (rightMost < xultimate)
                    rightMost = xultimate;
            }



            StackSinglesOnTheRight(l, rightMost);
            _nodes = backup; 
        }

        protected override void MoveBackTodDiagramBasedOnCookie(ref int sizex, ref int sizey, double margin, LineCrossingLayoutContender layout)
        {

           
            // Positions are written back only through
            // TreatXYAsGridCoordsSizeBasedOnGridRowAndCols.
            TreatXYAsGridCoordsSizeBasedOnGridRowAndCols(ref sizex, ref sizey, margin, layout);
       
        }
    }
}
