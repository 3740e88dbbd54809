/*
 * Reroutes diagram lines that run straight between two rooted points so they bend around the
 * corners of other node boxes instead of crossing them. LayoutDiagram first resets leg drawing and
 * re-spreads line ends on every side of each node. It then builds a NodeBox of four corner points
 * per node and a RootedPointPlan per direct rooted-to-rooted link. Each plan is grown one corner
 * at a time by GetClosestPointToStartThatAvoidAllNodes and turned into a chain of FreeAirViaPoint
 * objects nudged off the corners by snap-grid steps. Finally the sides are re-spread against the
 * new lines. Corner objects are shared by every plan passing them, which is how the nudge keeps
 * parallel lines apart.
 */
using TelmeVan;
using System;
using System.Collections.Generic;
using ExtensionMethods;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class  LinesCleanupLayout : LayoutBase
    {

        /// <summary>
        /// Which box corner a route point sits on; rootorginal marks a line's own start or end
        /// position, which matches none of the nudge branches when via points are built.
        /// </summary>
        public enum TypeOfPoint {
            topleft,
            topright,
            bottomleft,
            bottomright,
            rootorginal        

        }
        /// <summary>
        /// One box per node, filled in LayoutDiagram and scanned by
        /// GetClosestPointToStartThatAvoidAllNodes as the set of obstacles.
        /// </summary>
        List<NodeBox> _NodeBoxes = new List<NodeBox>();

        /// <summary>
        /// The four corners of a node's rectangle; these same objects are returned as route points,
        /// so each plan routed past a corner adds itself to that corner's UsedByPlans.
        /// </summary>
        public class NodeBox {

            public Node Node;
            public PointToRouteVia TopLeft;
            public PointToRouteVia TopRight;
            public PointToRouteVia BottomLeft;
            public PointToRouteVia BottomRight;

        }

        /// <summary>
        /// One plan per line whose start RootedPoint links directly to its end RootedPoint.
        /// </summary>
        List<RootedPointPlan> _RootedPointPlans = new List<RootedPointPlan>();

        public class RootedPointPlan {

            public RootedPoint RPStart;
            public RootedPoint RPEnd;

            public Node Node;
            public Node OtherEndNode;

            /// <summary>
            /// Fixed points at the two ends' screen positions when the plan was made; they belong
            /// to this plan only and never enter any UsedByPlans.
            /// </summary>
            public PointToRouteVia StartPointToRouteVia;
            public PointToRouteVia EndPointToRouteVia;


            /// <summary>
            /// Corners in travel order from the start; the last one is where the next search leg
            /// begins.
            /// </summary>
            public List<PointToRouteVia> PointToRouteVias = new List<PointToRouteVia>();

        }

        public class PointToRouteVia {

            public PointNoUI Point;
            public TypeOfPoint TypeOfPoint;
            
            public Node Node;
            /// <summary>
            /// Plans routed through this point in the order they claimed it; a plan's index here
            /// sets how far its via point is pushed off the corner.
            /// </summary>
            public List<RootedPointPlan> UsedByPlans = new List<RootedPointPlan>();
        }

        public LinesCleanupLayout(AbstractDiagram diagram) : base(diagram)
        {
        }

        public override void LayoutDiagram()
        {

            // Only the first node is used to read the grid size; if that node has no generic
            // diagram the default of 5 stays.
            bool realizeGridSize = true;

            double gridSize = 5;

            foreach (Node n in _nodes) {
                
                foreach (RootedPoint item in n.RootedPoints)
                {
                    // Clears the leg draw kind along each existing line before anything is
                    // rerouted.
                    Unsquare(item);
                }

                if (realizeGridSize) {
                    realizeGridSize = false;
                    if (n.DP.AbstractDiagramGeneric != null)
                        gridSize = n.DP.AbstractDiagramGeneric.SnapGridSize;
                }
            }
            
            foreach (Node n in _nodes)
            {
                // Lines are moved off each node and all four sides re-spread before corners and
                // screen positions are read below, so plans start from the adjusted ends.
                n.DP.SolveMoveOfLinesGoingThruSelf();
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideBottom);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideUp);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideRight);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideLeft);
            }
             


            foreach (Node n in _nodes)
            {

                double top = n.DP.GetTop();
                double left = n.DP.GetLeft();
                double bottom = n.DP.GetBottom();
                double right = n.DP.GetRight();

                // Each corner carries its node so the search can tell when a route starts on the
                // same box or heads into the target box.
                PointToRouteVia pTopRight = new PointToRouteVia { TypeOfPoint = TypeOfPoint.topright, Point = new PointNoUI(right, top), Node = n };
                PointToRouteVia pTopLeft = new PointToRouteVia { TypeOfPoint = TypeOfPoint.topleft, Point = new PointNoUI(left, top), Node = n };
                PointToRouteVia pBottomRight = new PointToRouteVia { TypeOfPoint = TypeOfPoint.bottomright, Point = new PointNoUI(right, bottom), Node = n };
                PointToRouteVia pbooomLeft = new PointToRouteVia { TypeOfPoint = TypeOfPoint.bottomleft, Point = new PointNoUI(left, bottom), Node = n };

                _NodeBoxes.Add(new NodeBox { Node = n, TopLeft = pTopLeft, TopRight = pTopRight, BottomLeft = pbooomLeft, BottomRight = pBottomRight });
            }

            foreach (Node n in _nodes)
            {

                foreach (RootedPoint item in n.RootedPoints)
                {
                    // Only links with no via points in between become plans; lines already bent
                    // through other via points are left as they are.
                    if (item.next is RootedPoint) {

                        // The far end's node is found by resolving the end point's placed element
                        // and looking it up in _dictDPNode.
                        Node otherend = _dictDPNode[(item.next as RootedPoint).ResolvePlaced()];


                        RootedPoint _endPoint = item.next as RootedPoint;

                        RootedPointPlan plan = new RootedPointPlan
                        {
                            Node = n,
                            RPStart = item,
                            RPEnd = _endPoint,
                            OtherEndNode = otherend,
                        };
                        plan.StartPointToRouteVia = new PointToRouteVia { Point = item.GetScreenPos(), Node = plan.Node, TypeOfPoint = TypeOfPoint.rootorginal};
                        plan.EndPointToRouteVia = new PointToRouteVia { Point = _endPoint.GetScreenPos(), Node = otherend, TypeOfPoint = TypeOfPoint.rootorginal };
                        _RootedPointPlans.Add(plan);

                    }
                }          
            }

               
            foreach (var plan in _RootedPointPlans)
            {
                
                // Each pass routes from the last chosen corner, or from the start while none is
                // chosen, towards the fixed end; the loop ends when nothing blocks that leg or no
                // new corner was added.
                bool cont = true;
                while (cont)
                {
                    cont = false;
                    if (plan.Node != null && plan.OtherEndNode != null)
                    {
                        var start = plan.StartPointToRouteVia;
                        if( plan.PointToRouteVias.Count > 0)
                            start = plan.PointToRouteVias[plan.PointToRouteVias.Count - 1];
                        var end = plan.EndPointToRouteVia;
                        var c = GetClosestPointToStartThatAvoidAllNodes(start, end);
                        // A hit that lands exactly on the start's own position counts as no
                        // obstacle and ends the route.
                        if ( c != null &&  ( c.Point.X != start.Point.X || c.Point.Y != start.Point.Y))
                        {
                            // Checks the leg from start to the chosen corner itself; if a nearer
                            // box blocks it, that box's corner is taken first so the route goes
                            // round the closer obstacle. The corner's own box is skipped in this
                            // call since it is the end here.
                            var d = GetClosestPointToStartThatAvoidAllNodes(start, c);
                            if (d != null)
                                c = d;
                            else
                            { 
                            
                            }
                            // A corner already in this route is not added again and cont stays
                            // false, which stops the loop rather than cycling between the same
                            // corners.
                            if (plan.PointToRouteVias.IndexOf(c) != -1)
                            {
                                
                                
                            }
                            else {
                                plan.PointToRouteVias.Add(c);
                                c.UsedByPlans.Add(plan);
                                cont = true;
                            }
                        }
                    }
                }
            }

           
            // Turns each routed plan into real via points chained between RPStart and RPEnd; plans
            // with no corners keep their straight link.
            foreach (var plan in _RootedPointPlans)
            {
                if (plan.PointToRouteVias.Count > 0)
                {
                    // The new via points are created with the service provider of the start node's
                    // object.
                    IEcoServiceProvider svc = plan.Node.DP.AsIObject().ServiceProvider;
                    BaseViaPoint _prev = plan.RPStart;
                    foreach (var normp in plan.PointToRouteVias)
                    {
                        var newViaPoint = new FreeAirViaPoint(svc);
                        // Linking next and prev as each point is made replaces the old direct
                        // RPStart to RPEnd link with the new chain.
                        _prev.next = newViaPoint;
                        newViaPoint.prev = _prev;

                        newViaPoint.x = normp.Point.X;
                        newViaPoint.y = normp.Point.Y;

                        int nr = normp.UsedByPlans.IndexOf(plan);
                        // The first plan at a corner is pushed two grid steps out and each later
                        // one a step further, e.g. with gridSize 5 the plans get 10, 15, 20, so
                        // lines sharing a corner run side by side.
                        double nudge = (nr*gridSize + (2.0*gridSize));
                        // Left corners move to smaller x and right ones to larger x; bottom
                        // corners move to larger y and top ones to smaller y, all by the same
                        // nudge.
                        if (normp.TypeOfPoint == TypeOfPoint.bottomleft)
                        {
                            newViaPoint.x = newViaPoint.x - nudge;
                            newViaPoint.y = newViaPoint.y + nudge;
                        }
                        else
                            if (normp.TypeOfPoint == TypeOfPoint.bottomright)
                        {
                            newViaPoint.x = newViaPoint.x + nudge;
                            newViaPoint.y = newViaPoint.y + nudge;
                        }
                        else
                            if (normp.TypeOfPoint == TypeOfPoint.topleft)
                        {
                            newViaPoint.x = newViaPoint.x - nudge;
                            newViaPoint.y = newViaPoint.y - nudge;
                        }
                        else
                            if (normp.TypeOfPoint == TypeOfPoint.topright)
                        {
                            newViaPoint.x = newViaPoint.x + nudge;
                            newViaPoint.y = newViaPoint.y - nudge;
                        }
                        

                        _prev = newViaPoint;
                    
                    }
                    // Closing the chain onto RPEnd completes the line in both directions.
                    _prev.next = plan.RPEnd;
                    plan.RPEnd.prev = _prev;

                }
                else {
                }          
            }

            foreach (Node n in _nodes)
            {
                // Sides are re-spread once more, this time on the current lines, so line ends fit
                // the new routes.
                DiagramPlaced.ReThinkWholePlacedClassSideOnCurrentLines(n.DP, RootedPointSideEnum.sideBottom);
                DiagramPlaced.ReThinkWholePlacedClassSideOnCurrentLines(n.DP, RootedPointSideEnum.sideUp);
                DiagramPlaced.ReThinkWholePlacedClassSideOnCurrentLines(n.DP, RootedPointSideEnum.sideRight);
                DiagramPlaced.ReThinkWholePlacedClassSideOnCurrentLines(n.DP, RootedPointSideEnum.sideLeft);
            }

        }

        /// <summary>
        /// Finds which box edge the leg from start to end hits nearest to start and returns a
        /// corner of that edge, or null when no edge yields a solution point. The end's own box is
        /// skipped so the last leg into the target is never treated as blocked, while the start's
        /// box is tested.
        /// </summary>
        private PointToRouteVia GetClosestPointToStartThatAvoidAllNodes(PointToRouteVia start, PointToRouteVia end) {

            double minlen = double.MaxValue;
            PointToRouteVia best = null;
            foreach (NodeBox nb in _NodeBoxes)
            {
                if (end.Node == nb.Node)
                    continue;

                 PointNoUI p;
                // Top edge: when GetSolutionPoint succeeds, p is the hit, and this edge wins only
                // if p is nearer to start than every earlier hit.
                bool rc = DiagramPlaced.GetSolutionPoint(start.Point, end.Point, nb.TopLeft.Point, nb.TopRight.Point, out p, false);
                if (rc)
                {
                    double d = DiagramPlaced.LenBetweenPoints(start.Point, p);
                    if (d < minlen)
                    {
                        minlen = d;
                        // The corner nearer the hit is chosen: with TopLeft x 0, TopRight x 100
                        // and p.x 70, 70 > 30 gives TopRight.
                        if (p.X - nb.TopLeft.Point.X > nb.TopRight.Point.X - p.X)
                            best = nb.TopRight;
                        else
                            best = nb.TopLeft;
                        // When the route leaves from a corner of this same box, the corner on the
                        // start's own side is forced, so a route from the bottom left that hits
                        // the top edge goes to TopLeft and climbs the left side rather than
                        // crossing the box.
                        if (start.Node == nb.Node) {
                            if (start.TypeOfPoint == TypeOfPoint.bottomleft)
                                best = nb.TopLeft;
                            if (start.TypeOfPoint == TypeOfPoint.bottomright)
                                best = nb.TopRight;
                        }
                    }
                }

                // Right edge, same test by y; a start on this box's left corners is sent to the
                // right corner at the same height.
                rc = DiagramPlaced.GetSolutionPoint(start.Point, end.Point, nb.TopRight.Point, nb.BottomRight.Point, out p, false);
                if (rc)
                {
                    double d = DiagramPlaced.LenBetweenPoints(start.Point, p);
                    if (d < minlen)
                    {
                        minlen = d;
                        if (p.Y - nb.TopRight.Point.Y > nb.BottomRight.Point.Y - p.Y)
                            best = nb.BottomRight;
                        else
                            best = nb.TopRight;
                        if (start.Node == nb.Node)
                        {
                            if (start.TypeOfPoint == TypeOfPoint.topleft)
                                best = nb.TopRight;
                            if (start.TypeOfPoint == TypeOfPoint.bottomleft)
                                best = nb.BottomRight;
                        }
                    }
                }

                // Bottom edge; a start on a top corner of this box is sent to the bottom corner on
                // the same side.
                rc = DiagramPlaced.GetSolutionPoint(start.Point, end.Point, nb.BottomLeft.Point, nb.BottomRight.Point, out p, false);
                if (rc)
                { 
                    double d = DiagramPlaced.LenBetweenPoints(start.Point, p);
                    if (d < minlen)
                    {
                        minlen = d;
                        if (p.X - nb.BottomLeft.Point.X > nb.BottomRight.Point.X - p.X)
                            best = nb.BottomRight;
                        else
                            best = nb.BottomLeft;


                        if (start.Node == nb.Node)
                        {
                            if (start.TypeOfPoint == TypeOfPoint.topright)
                                best = nb.BottomRight;
                            if (start.TypeOfPoint == TypeOfPoint.topleft)
                                best = nb.BottomLeft;
                        }


                    }
                }

                // Left edge; a start on a right corner of this box is sent to the left corner at
                // the same height.
                rc = DiagramPlaced.GetSolutionPoint(start.Point, end.Point, nb.TopLeft.Point, nb.BottomLeft.Point, out p, false);
                if (rc)
                {
                    double d = DiagramPlaced.LenBetweenPoints(start.Point, p);
                    if (d < minlen)
                    {
                        minlen = d;
                        if (p.Y - nb.TopLeft.Point.Y > nb.BottomLeft.Point.Y - p.Y)
                            best = nb.BottomLeft;
                        else
                            best = nb.TopLeft;

                        if (start.Node == nb.Node)
                        {
                            if (start.TypeOfPoint == TypeOfPoint.topright)
                                best = nb.TopLeft;
                            if (start.TypeOfPoint == TypeOfPoint.bottomright)
                                best = nb.BottomLeft;
                        }

                    }
                }

            }

            

            // Null when no edge is hit, which ends the route search for the caller.
            return best;
        
        }

        /// <summary>
        /// Walks the line from rp through next until null and sets NextLegDrawKind to 0 on every
        /// via point, rp included.
        /// </summary>
        public static void Unsquare(RootedPoint rp) {

            for (BaseViaPoint vp = rp; vp != null; vp = vp.next)
            {
                vp.NextLegDrawKind = 0;
            }

        }


    }
}
