/*
 * Carries one diagram object through layout: its placed object, size, position, neighbor lists,
 * grouping sets, and values with internal setters. Cookie holds the node's center as a PointNoUI,
 * and CookiePos, TraceString and UpdateBoxCrossBox all cast it to that type. BoxCrossing compares
 * corners that UpdateBoxCrossBox computes, so both nodes need their boxes updated first.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using TelmeVan;

namespace Modlr.Logic
{
    public class Node
    {
        public int CreateIndex { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public DiagramPlaced DP { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public int PositionInList { get; set; }
        /// <summary>
        /// Connections is a List, so the same neighbor can appear more than once. The HashSet views
        /// hold each neighbor once.
        /// </summary>
        public List<Node> Connections { get { return _connections; } }
        public List<Node> ConnectionsDistinct { get { return _ConnectionsDistinct; } }
        public List<RootedPoint> RootedPoints { get { return _rootedPoints; } }
        public HashSet<Node> NodePartOfGeneralization { get { return _NodePartOfGeneralization; } }
        public HashSet<Node> NodePartOfSameColorConnection { get { return _NodePartOfSameColorConnection; } }
        public HashSet<Node> NodePartLinkClassConnection { get { return _NodePartLinkClassConnection; } }
        List<Node> _connections = new List<Node>();
        List<Node> _ConnectionsDistinct = new List<Node>();
        List<RootedPoint> _rootedPoints = new List<RootedPoint>();
        HashSet<Node> _NodePartOfGeneralization = new HashSet<Node>();
        HashSet<Node> _NodePartOfSameColorConnection = new HashSet<Node>();
        HashSet<Node> _NodePartLinkClassConnection = new HashSet<Node>();
        public object Cookie { get; internal set; }
        public PointNoUI CookiePos { get { return (PointNoUI)Cookie; } }
        public double WeightLength { get; internal set; }
        public int Pain { get; internal set; }
        public int PainWhenMinTotalPain { get; internal set; }
        public int PainFromThroughLines { get; internal set; }
        public PointNoUI MemoryPoint { get; internal set; }
        public PointNoUI BoxTopLeft { get; internal set; }
        public PointNoUI BoxBottomRight { get; internal set; }
        public PointNoUI BoxTopRight { get; internal set; }
        public PointNoUI BoxBottomLeft { get; internal set; }
        public object BelongsToDistinctGraph { get; internal set; }
        public List<Node> MoveTheseAlongWhenYouMove { get { return _MoveTheseAlongWhenYouMove; } }
        public int MovedDueTo2CenterOfMass { get; internal set; }
        public bool IsAMoveAlong { get; internal set; }
        public double Area { get; internal set; }
        public double DistanceFromOrigo { get; internal set; }
        public double XMemory { get; internal set; }
        public double YMemory { get; internal set; }
        public bool IsSingleLink { get; internal set; }
        public bool IsPseudoSingleLink { get; internal set; }
        List<Node> _MoveTheseAlongWhenYouMove = new List<Node>();

        /// <summary>
        /// Gives the rounded top-left corner from the center and rendered size, followed by the
        /// object's string. For example, center (50, 40) with size 100 by 30 gives "0, 25 " and
        /// then that string.
        /// </summary>
        internal string TraceString()
        {
            PointNoUI centerPos = (PointNoUI)Cookie;
            return Math.Round(centerPos.X - DP.RenderedWidth / 2.0).ToString() + ", " + Math.Round(centerPos.Y - DP.RenderedHeight / 2.0).ToString() + " " + DP.AsIObject().DefaultStringRepresentation;
        }
        List<PointNoUI> _ossicialte = new List<PointNoUI>();
        /// <summary>
        /// Returns true when this rounded position was tried before; otherwise it stores the
        /// position and returns false. For example, (3.4, 7.6) becomes (3, 8), and a later (2.6,
        /// 8.2) also gives (3, 8), so it returns true. Math.Round rounds halves to even, so 2.5
        /// becomes 2.
        /// </summary>
        internal bool Ossicialetes(PointNoUI testpos)
        {
            var asInt = new PointNoUI(Math.Round(testpos.X), Math.Round(testpos.Y));
            foreach (var pelem in _ossicialte)
            {
                if (pelem.Equals(asInt))
                {
                    Trace.WriteLine("Ossicialtes " + TraceString());
                    return true;
                }
            }
            _ossicialte.Add(asInt);
            return false;

        }

        /// <summary>
        /// Centers a box of the given size on CookiePos, with BoxTopLeft holding the smaller X and
        /// Y. For example, center (100, 50) and size 40 by 20 give corners (80, 40) and (120, 60).
        /// </summary>
        public void UpdateBoxCrossBox(double nwitdh, double nheight)
        {
            var c = CookiePos;
            PointNoUI Bottomlefttemp = new PointNoUI(c.X - nwitdh / 2.0, c.Y - nheight / 2.0);
            PointNoUI Uppertemp = new PointNoUI(c.X + nwitdh / 2.0, c.Y + nheight / 2.0); ;
            BoxTopLeft = Bottomlefttemp;
            BoxBottomRight = Uppertemp;
            BoxTopRight = new PointNoUI(BoxBottomRight.X, BoxTopLeft.Y);
            BoxBottomLeft = new PointNoUI(BoxTopLeft.X, BoxBottomRight.Y);

        }

        /// <summary>
        /// Returns true when the boxes overlap on both axes. The &lt;= and &gt;= comparisons count
        /// boxes that only touch, so X ranges 80..120 and 120..160 with overlapping Y ranges are a
        /// crossing.
        /// </summary>
        public bool BoxCrossing(Node boxcrossNodeMover)
        {
            bool Returvalue = false;
            //https://stackoverflow.com/questions/306316/determine-if-two-rectangles-overlap-each-other

            // Logic to test if rectangle intersect each other (on a flat image where Y + is down)
            // RectA.Left < RectB.Right && RectA.Right > RectB.Left && RectA.Top < RectB.Bottom && RectA.Bottom > RectB.Top
            if (BoxTopLeft.Y <= boxcrossNodeMover.BoxBottomLeft.Y && BoxBottomLeft.Y >= boxcrossNodeMover.BoxTopLeft.Y)  // INverted checks due to other axis
            {
                if (BoxTopLeft.X <= boxcrossNodeMover.BoxTopRight.X && BoxTopRight.X >= boxcrossNodeMover.BoxTopLeft.X)   // INverted checks due to other axis
                {
                    Returvalue = true;
                }
            }
            return Returvalue;
        }
    }
}
