/*
 * Reroutes connector lines so they bend around one placed diagram instead of cutting straight
 * across it. LayoutDiagram collects every segment between consecutive via points in each rooted
 * point's chain. It tests each segment against the four edges of a box drawn outside the placed
 * diagram and records where, and on which edges, the segment crosses. A segment that crosses
 * exactly two edges goes to MakeCorner when those edges are adjacent, or to MakeGoAround when they
 * are opposite. Both methods splice new free-air via points into the chain right after the
 * segment's starting via point.
 */
using System.Collections.Generic;
using Eco.ModelLayer;
using TelmeVan;

namespace Modlr.Logic
{
    public class BendCrossingLinesLayout : LayoutBase
    {
        public BendCrossingLinesLayout(AbstractDiagram diagram) : base(diagram)
        {
        }
        /// <summary>
        /// The placed diagram dp is the obstacle. Each segment becomes a LineNoUI that holds its
        /// chain's rooted point, the via point it starts from and the screen positions of both
        /// ends.
        /// </summary>
        public void LayoutDiagram(DiagramPlaced dp)
        {
            IList<LineNoUI> theLines = new List<LineNoUI>();
            foreach (Node node in _nodes)
            {
                foreach (RootedPoint rp in node.RootedPoints)
                {
                    // A rooted point with no next has no segment at all.
                    if (rp.next == null) continue;
                    {
                        for (
                            BaseViaPoint viaPoint = rp;
                            viaPoint != null;
                            viaPoint = viaPoint.next
                        )
                        {
                            // The last via point of a chain starts no segment, so it is skipped.
                            if (viaPoint.next == null)
                                continue;
                            LineNoUI ln = new LineNoUI
                            {
                                StartingRP = rp,
                                BVP = viaPoint,
                                p1 = viaPoint.GetScreenPos(),
                                p2 = viaPoint.next.GetScreenPos()
                            };
                            theLines.Add(ln);
                        }
                    }
                }
            }
            // The box sits this many units outside the diagram on every side, e.g. a diagram left
            // edge at 100 gives a box left edge at 92.
            int boxoffset = 8;
            PointNoUI topleft = new PointNoUI(dp.GetLeft() - boxoffset, dp.GetTop() - boxoffset);
            PointNoUI topright = new PointNoUI(dp.GetRight() + boxoffset, dp.GetTop() - boxoffset);
            PointNoUI bottomright = new PointNoUI(
                dp.GetRight() + boxoffset,
                dp.GetBottom() + boxoffset
            );
            PointNoUI bottomleft = new PointNoUI(dp.GetLeft() - boxoffset, dp.GetBottom() + boxoffset);
            // A set, so a segment that crosses several edges is collected only once.
            HashSet<LineNoUI> intersectinglines = new HashSet<LineNoUI>();
            foreach (LineNoUI ln in theLines)
            {
                // Segments whose chain starts on dp itself belong to the diagram's own connections
                // and are not rerouted.
                if (DiagramPlaced.ResolvePlacedFromRootedPoint(ln.StartingRP) == dp)
                    continue;
                // Edges are tested in the fixed order top, right, bottom, left. SolutionPointsSide
                // therefore lists crossed sides in that order, and the side-pair checks further
                // down rely on it.
                if (
                    DiagramPlaced.GetSolutionPoint(
                        topleft,
                        topright,
                        ln.p1,
                        ln.p2,
                        out PointNoUI sol1,
                        true
                    )
                )
                {
                    intersectinglines.Add(ln);
                    ln.SolutionPoints.Add(sol1);
                    ln.SolutionPointsSide.Add(RootedPointSideEnum.sideUp);
                }
                if (
                    DiagramPlaced.GetSolutionPoint(
                        topright,
                        bottomright,
                        ln.p1,
                        ln.p2,
                        out PointNoUI sol2,
                        true
                    )
                )
                {
                    intersectinglines.Add(ln);
                    ln.SolutionPoints.Add(sol2);
                    ln.SolutionPointsSide.Add(RootedPointSideEnum.sideRight);
                }
                if (
                    DiagramPlaced.GetSolutionPoint(
                        bottomright,
                        bottomleft,
                        ln.p1,
                        ln.p2,
                        out PointNoUI sol3,
                        true
                    )
                )
                {
                    intersectinglines.Add(ln);
                    ln.SolutionPoints.Add(sol3);
                    ln.SolutionPointsSide.Add(RootedPointSideEnum.sideBottom);
                }
                if (
                    DiagramPlaced.GetSolutionPoint(
                        topleft,
                        bottomleft,
                        ln.p1,
                        ln.p2,
                        out PointNoUI sol4,
                        true
                    )
                )
                {
                    intersectinglines.Add(ln);
                    ln.SolutionPoints.Add(sol4);
                    ln.SolutionPointsSide.Add(RootedPointSideEnum.sideLeft);
                }
                // Two crossings mean the segment passes through the box. The current box is stored
                // as the extent to route around, then the box grows by another offset per side.
                // Each later crossing segment is then tested against, and detoured around, a wider
                // box, which keeps parallel detours apart: a left edge of 92 becomes 84 after the
                // first such segment and 76 after the second.
                if (ln.SolutionPointsSide.Count == 2)
                {
                    ln.PSizeTopLeft = topleft;
                    ln.PSizeBottomRight = bottomright;
                    topleft.X -= boxoffset;
                    topleft.Y -= boxoffset;
                    topright.X += boxoffset;
                    topright.Y -= boxoffset;
                    bottomright.X += boxoffset;
                    bottomright.Y += boxoffset;
                    bottomleft.X -= boxoffset;
                    bottomleft.Y += boxoffset;
                }
            }
            foreach (LineNoUI ln in intersectinglines)
            {
                // Segments with one, three or four crossings are left unchanged.
                if (ln.SolutionPoints.Count == 2)
                {
                    RootedPointSideEnum sp1 = ln.SolutionPointsSide[0];
                    RootedPointSideEnum sp2 = ln.SolutionPointsSide[1];
                    // Adjacent edges. Given the fixed test order, the pairs that can occur here
                    // are up-right, up-left, right-bottom and bottom-left, and each is matched by
                    // this condition.
                    if (
                        (
                            (sp1 == RootedPointSideEnum.sideBottom && sp2 == RootedPointSideEnum.sideRight)
                            ||
                            (
                                sp1 == RootedPointSideEnum.sideUp
                                && sp2 == RootedPointSideEnum.sideRight
                            )
                            ||
                            (
                                sp1 == RootedPointSideEnum.sideUp
                                && sp2 == RootedPointSideEnum.sideLeft
                            )
                            ||
                            (
                                sp2 == RootedPointSideEnum.sideBottom
                                && sp1 == RootedPointSideEnum.sideRight
                            )
                            ||
                            (
                                sp1 == RootedPointSideEnum.sideBottom
                                && sp2 == RootedPointSideEnum.sideLeft
                            )
                        )
                    )
                    {
                        MakeCorner(
                            ln,
                            ln.SolutionPoints[0],
                            ln.SolutionPoints[1],
                            dp.GetMiddlePoint()
                        );
                    }
                    else if (
                        sp1 == RootedPointSideEnum.sideUp && sp2 == RootedPointSideEnum.sideBottom
                    )
                    {
                        // Top and bottom crossed: the segment runs vertically through the box, so
                        // the detour passes along its left or right side.
                        MakeGoAround(ln, ln.SolutionPoints[0], ln.SolutionPoints[1], true);
                    }
                    else if (
                        sp1 == RootedPointSideEnum.sideRight && sp2 == RootedPointSideEnum.sideLeft
                    )
                    {
                        // Right and left crossed: the segment runs horizontally through the box,
                        // so the detour passes along its top or bottom side.
                        MakeGoAround(ln, ln.SolutionPoints[0], ln.SolutionPoints[1], false);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the straight run through the box with four bends. The path goes from the first
        /// crossing sideways to the nearer box side, along that side, and back in to the second
        /// crossing. The box extent comes from PSizeTopLeft and PSizeBottomRight, which were
        /// recorded when the crossings were found.
        /// </summary>
        private void MakeGoAround(
            LineNoUI line,
            PointNoUI pointNoUI1,
            PointNoUI pointNoUI2,
            bool updown
        )
        {
            var sp = line.BVP.AsIObject().ServiceProvider;
            FreeAirViaPoint via1 = new FreeAirViaPoint(sp);
            FreeAirViaPoint via2 = new FreeAirViaPoint(sp);
            FreeAirViaPoint via3 = new FreeAirViaPoint(sp);
            FreeAirViaPoint via4 = new FreeAirViaPoint(sp);
            // This is never null here, because a segment is only created when its start has a
            // next.
            BaseViaPoint old = line.BVP.next;
            line.BVP.next = via1;
            via1.prev = line.BVP;
            via1.next = via2;
            via2.prev = via1;
            via2.next = via3;
            via3.prev = via2;
            via3.next = via4;
            via4.prev = via3;
            via4.next = old;
            // Both the next and prev links are rewired, so the chain stays walkable in both
            // directions from BVP through via1 to via4 and on to the old next.
            old.prev = via4;
            // korte veje er tegnet på korrekt - hold dem korte når de laves
            var dis1 = DiagramPlaced.LenBetweenPoints(line.BVP.GetScreenPos(), pointNoUI1);
            var dis2 = DiagramPlaced.LenBetweenPoints(line.BVP.GetScreenPos(), pointNoUI2);
            // Swapping puts pointNoUI1 at the crossing nearer the segment start, so via1 to via4
            // follow the direction of travel instead of doubling back.
            if (dis2 < dis1)
            {
                PointNoUI tmp = pointNoUI1;
                pointNoUI1 = pointNoUI2;
                pointNoUI2 = tmp;
            }
            via1.x = pointNoUI1.X;
            via1.y = pointNoUI1.Y;
            via4.x = pointNoUI2.X;
            via4.y = pointNoUI2.Y;
            if (updown)
            {
                // Picks the vertical side nearer the first crossing. With a box from X 92 to 208
                // and a crossing at X 170, 78 > 38, so the detour runs along X 208.
                if (pointNoUI1.X - line.PSizeTopLeft.X > line.PSizeBottomRight.X - pointNoUI1.X)
                {
                    via2.x = line.PSizeBottomRight.X;
                    via2.y = pointNoUI1.Y;
                    via3.x = line.PSizeBottomRight.X;
                    via3.y = pointNoUI2.Y;
                }
                else
                {
                    via2.x = line.PSizeTopLeft.X;
                    via2.y = pointNoUI1.Y;
                    via3.x = line.PSizeTopLeft.X;
                    via3.y = pointNoUI2.Y;
                }
            }
            else
            {
                // The same choice on the Y axis: the detour runs along the horizontal side nearer
                // the first crossing.
                if (pointNoUI1.Y - line.PSizeTopLeft.Y > line.PSizeBottomRight.Y - pointNoUI1.Y)
                {
                    via2.x = pointNoUI1.X;
                    via2.y = line.PSizeBottomRight.Y;
                    via3.x = pointNoUI2.X;
                    via3.y = line.PSizeBottomRight.Y;
                }
                else
                {
                    via2.x = pointNoUI1.X;
                    via2.y = line.PSizeTopLeft.Y;
                    via3.x = pointNoUI2.X;
                    via3.y = line.PSizeTopLeft.Y;
                }
            }
        }

        /// <summary>
        /// Cuts the box corner with three via points: the first crossing, one L-shaped bend point,
        /// and the second crossing.
        /// </summary>
        private void MakeCorner(
            LineNoUI line,
            PointNoUI pStart,
            PointNoUI pEnd,
            PointNoUI pMiddle
        )
        {
            var sp = line.BVP.AsIObject().ServiceProvider;
            FreeAirViaPoint via1 = new FreeAirViaPoint(sp);
            FreeAirViaPoint via2 = new FreeAirViaPoint(sp);
            FreeAirViaPoint via3 = new FreeAirViaPoint(sp);
            BaseViaPoint old = line.BVP.next;
            line.BVP.next = via1;
            via1.prev = line.BVP;
            via1.next = via2;
            via2.prev = via1;
            via2.next = via3;
            via3.prev = via2;
            via3.next = old;
            // Splices via1 to via3 between BVP and its old next, keeping both prev and next links
            // consistent.
            old.prev = via3;

            // korte veje er tegnet på korrekt - hold dem korte når de laves
            var dis1 = DiagramPlaced.LenBetweenPoints(line.BVP.GetScreenPos(), pStart);
            var dis2 = DiagramPlaced.LenBetweenPoints(line.BVP.GetScreenPos(), pEnd);
            // Swapping puts pStart at the crossing nearer the segment start, so via1 to via3
            // follow the direction of travel.
            if (dis2 < dis1)
            {
                PointNoUI tmp = pStart;
                pStart = pEnd;
                pEnd = tmp;
            }
            via1.x = pStart.X;
            via1.y = pStart.Y;
            via3.x = pEnd.X;
            via3.y = pEnd.Y;
            // These are the two possible L-bend points; whichever crossing comes first, both
            // points share one crossing's X and the other's Y.
            PointNoUI topRight = new PointNoUI(pStart.X, pEnd.Y);
            PointNoUI bottomLeft = new PointNoUI(pEnd.X, pStart.Y);
            // Takes the bend point farther from the diagram's middle, which keeps the bend outside
            // the box. For crossings at (150,92) and (208,130) with the middle at (150,150),
            // (150,130) is 20 away and (208,92) about 82, so (208,92) is chosen.
            if (
                DiagramPlaced.LenBetweenPoints(topRight, pMiddle)
                > DiagramPlaced.LenBetweenPoints(bottomLeft, pMiddle)
            )
            {
                via2.x = topRight.X;
                via2.y = topRight.Y;
            }
            else
            {
                via2.x = bottomLeft.X;
                via2.y = bottomLeft.Y;
            }
        }
    }
}
