/*
 * Turns a diagram's placed objects into layout Nodes and links them into a neighbor graph for
 * layout subclasses. The constructor chooses which objects become nodes by diagram kind, then adds
 * placed diagrams, notes and view models for every kind. Each node is indexed by its placed object
 * so that connection ends can be mapped back to nodes. Those ends are found by walking a via-point
 * chain to both of its ends. Link-class connections go through temporary pseudo nodes that only
 * add edges among the classes involved and are then dropped. ActOnThisOnly narrows the node list
 * to one DistinctGraph.
 */
using System.Collections.Generic;
using System.Linq;
using TelmeVan;

namespace Modlr.Logic
{
    public class LayoutBase
    {
        /// <summary>
        /// ActOnThisOnly can replace _nodes, but _dictDPNode keeps every node built in InitNodes,
        /// pseudo nodes included.
        /// </summary>
        protected List<Node> _nodes;
        protected Dictionary<TelmeVan.DiagramPlaced, Node> _dictDPNode;
        protected AbstractDiagram _diagram;

        public List<Node> NodeAccess { get { return _nodes; } }
        
        public LayoutBase(AbstractDiagram diagram)
        {
            _diagram = diagram;
            InitNodes();
        }

        private void InitNodes()
        {
            _nodes = new List<Node>();
            #region PlacedClass
            if (_diagram is TelmeVan.Diagram)
            {
                foreach (var p in (_diagram as TelmeVan.Diagram).PlacedClass)
                {
                    _nodes.Add(new Node() { DP = p, Width = p.RenderedWidth, Height = p.RenderedHeight });
                    if (p.AssociationConnection != null)
                    {
                        var f = p.AssociationConnection.FollowToOtherEnd();
                        // When a class's association connection leads to a link-class via point, a
                        // pseudo node is made at that point so UpdateConnections can link the
                        // classes it joins.
                        if (f is TelmeVan.LinkClassConnectViaPoint)
                        {

                            var pclcvp = new TelmeVan.PseudoClassLinkClassConnectViaPoint() { LinkClassConnectViaPoint = f as LinkClassConnectViaPoint };
                            // The pseudo Node gets X and Y but no Width or Height, so those stay
                            // 0. The fixed 100 by 100 size is set on the pseudo object, not the
                            // node.
                            _nodes.Add(new Node() { DP = pclcvp, X=(int)f.x, Y=(int)f.y });
                            pclcvp.RenderedHeight = 100;
                            pclcvp.RenderedWidth = 100;
                            pclcvp.x = f.x;
                            pclcvp.y = f.y;
                        }
                    }
                }
            }
            else if (_diagram is TelmeVan.AttributeStateDiagram)
            {
                foreach (var p in (_diagram as TelmeVan.AttributeStateDiagram).PlacedState)
                {
                    // States without a state attribute get no node and are absent from the
                    // dictionary, which is why the state branch of UpdateConnections checks
                    // ContainsKey.
                    if (p.Vertex.Container.StateAttribute != null)
                        _nodes.Add(new Node() { DP = p, Width = p.RenderedWidth, Height = p.RenderedHeight });
                }
            }
            else if (_diagram is TelmeVan.VACDiagram)
            {
                foreach (var p in (_diagram as TelmeVan.VACDiagram).PlacedVACs)
                {
                    _nodes.Add(new Node() { DP = p, Width = p.RenderedWidth, Height = p.RenderedHeight });
                }
                foreach (var p in (_diagram as TelmeVan.VACDiagram).PlacedVACSteps)
                {
                    _nodes.Add(new Node() { DP = p, Width = p.RenderedWidth, Height = p.RenderedHeight });
                }
            }
            foreach (var p in _diagram.PlacedDiagrams)
            {
                // Placed diagrams, notes and view models are sized by Width and Height, not by
                // rendered size.
                _nodes.Add(new Node() { DP = p, Width = p.Width, Height = p.Height });
            }
            foreach (var p in _diagram.PlacedNote)
            {
                _nodes.Add(new Node() { DP = p, Width = p.Width, Height = p.Height });
            }
            foreach (var p in _diagram.PlacedViewModels)
            {
                _nodes.Add(new Node() { DP = p, Width = p.Width, Height = p.Height });
            }
            #endregion

            int cindex = 0; // index in this creation cycle - create unique numbers
            _dictDPNode = new Dictionary<DiagramPlaced, Node>();
            // Dictionary.Add throws if a placed object appears twice, so each must be in _nodes
            // once. CreateIndex follows list order, pseudo nodes included, so the indices left
            // after they are removed can have gaps.
            foreach (var n in _nodes)
            {
                _dictDPNode.Add(n.DP, n);
                n.CreateIndex = cindex;
                cindex++;
            }

            // The dictionary must be complete before connections are built, since every other end
            // is looked up in it. Pseudo nodes are removed only after this loop, because removing
            // them inside the foreach would break the enumeration.
            var FirstBatch = new List<Node>();
            foreach (var n in _nodes)
            {
                UpdateConnections(_dictDPNode, n);
                if (n.DP is TelmeVan.PseudoClassLinkClassConnectViaPoint)
                    FirstBatch.Add(n);
            }
            foreach (var n in FirstBatch)
            {
                _nodes.Remove(n);
            }
        }

        /// <summary>
        /// Adds each neighbor to n.Connections and the matching connection to n.RootedPoints.
        /// Self-connections and ends that resolve to null are skipped.
        /// </summary>
        private void UpdateConnections(Dictionary<DiagramPlaced, Node> dict, Node n)
        {
            if (n.DP is PlacedState)
            {
                var dp = n.DP as PlacedState;

                // A transition from A to B is in A's sources and B's targets, so A gets neighbor B
                // and B gets neighbor A.
                foreach (var oc in dp.TransitionSource)
                {
                    var aOtherEnd = GetOtherEnd(dp, oc);
                    if ((aOtherEnd != dp) && (aOtherEnd != null) && dict.ContainsKey(aOtherEnd))
                    {
                        n.Connections.Add(dict[aOtherEnd]);
                        n.RootedPoints.Add(oc);
                    }
                }

                foreach (var ic in dp.TransitionTarget)
                {
                    var aOtherEnd = GetOtherEnd(dp, ic);
                    if ((aOtherEnd != dp) && (aOtherEnd != null) && dict.ContainsKey(aOtherEnd))
                    {
                        n.Connections.Add(dict[aOtherEnd]);
                        n.RootedPoints.Add(ic);
                    }
                }
            }// end of PlacedState general conns
            else if (n.DP is PseudoClassLinkClassConnectViaPoint)
            {
                // Each guard returns with no edges added when a step of the chain is missing or of
                // another type. Otherwise the two association-end classes and the link class get
                // edges among themselves, while the pseudo node itself gets no Connections.
                var assEndConn = (n.DP as PseudoClassLinkClassConnectViaPoint).LinkClassConnectViaPoint.AssociationEndConnection;
                if (assEndConn == null) return;
                var OtherEndAssEndConn = (assEndConn.FollowToOtherEnd() as AssociationEndConnection);
                if (OtherEndAssEndConn == null) return;
                var ac = ((n.DP as PseudoClassLinkClassConnectViaPoint).LinkClassConnectViaPoint.FollowToOtherEnd() as AssociationConnection);
                if (ac == null) return;
                dict[assEndConn.PlacedClass].Connections.Add(dict[ac.PlacedClass]);
                dict[assEndConn.PlacedClass].Connections.Add(dict[OtherEndAssEndConn.PlacedClass]);
                dict[OtherEndAssEndConn.PlacedClass].Connections.Add(dict[ac.PlacedClass]);
                dict[OtherEndAssEndConn.PlacedClass].Connections.Add(dict[assEndConn.PlacedClass]);
                dict[ac.PlacedClass].Connections.Add(dict[assEndConn.PlacedClass]);
                dict[ac.PlacedClass].Connections.Add(dict[assEndConn.PlacedClass]);
            }
            else if (n.DP is PlacedClass)  // END PLACED STATE
            {
                var dp = n.DP as PlacedClass;
                // There is no ContainsKey check here, so the other end must have a node or the
                // lookup throws. Two associations to the same class add it to Connections twice
                // but to the same-color set once.
                foreach (var ac in dp.AssociationEndConnection)
                {
                    var aOtherEnd = GetOtherEnd(dp, ac);
                    if ((aOtherEnd != dp) && (aOtherEnd != null))
                    {
                        n.Connections.Add(dict[aOtherEnd]);
                        n.RootedPoints.Add(ac);
                        if (aOtherEnd.GetEffectiveColor() == dp.GetEffectiveColor())
                            n.NodePartOfSameColorConnection.Add(dict[aOtherEnd]);
                    }
                }
                // Generalization and specialization both fill NodePartOfGeneralization, so that
                // set doesn't record direction.
                foreach (var ac in dp.GeneralizationConnection)
                {
                    var aOtherEnd = GetOtherEnd(dp, ac);
                    if ((aOtherEnd != dp) && (aOtherEnd != null))
                    {
                        n.Connections.Add(dict[aOtherEnd]);
                        n.RootedPoints.Add(ac);
                        n.NodePartOfGeneralization.Add(dict[aOtherEnd]);
                    }
                }
                foreach (var ac in dp.SpecializationConnection)
                {
                    var aOtherEnd = GetOtherEnd(dp, ac);
                    if ((aOtherEnd != dp) && (aOtherEnd != null))
                    {
                        n.Connections.Add(dict[aOtherEnd]);
                        n.RootedPoints.Add(ac);
                        n.NodePartOfGeneralization.Add(dict[aOtherEnd]);
                    }
                }
            }
        }

        public virtual void LayoutDiagram()
        {
        }

        public DistinctGraph Currentgraph { get; private set; }
        /// <summary>
        /// Node order then comes from the HashSet and is not specified. Call this before
        /// LayoutDiagram to lay out one component.
        /// </summary>
        public void ActOnThisOnly(DistinctGraph graph)
        {
            _nodes = graph.NodesInGraph.ToList();
            Currentgraph = graph;
        }

        /// <summary>
        /// Returns the end that isn't dp. If dp matches neither end, dp1, the end reached through
        /// next, is returned. The result is null when that end is not a RootedPoint.
        /// </summary>
        private DiagramPlaced GetOtherEnd(DiagramPlaced dp, BaseViaPoint bvpinput)
        {
            DiagramPlaced dp1, dp2;
            GetBothEnds(bvpinput, out dp1, out dp2);
            if (dp == dp1)
                return dp2;
            else
                return dp1;
        }

        /// <summary>
        /// Follows next to the last via point and prev to the first. An end that isn't a
        /// RootedPoint leaves its output null.
        /// </summary>
        private void GetBothEnds(BaseViaPoint bvpinput, out DiagramPlaced dp1, out DiagramPlaced dp2)
        {
            dp1 = null;
            dp2 = null;
            var next = bvpinput;
            for (; next.next != null; next = next.next) { }
            if (next is TelmeVan.RootedPoint)
            {
                dp1 = (next as TelmeVan.RootedPoint).ResolvePlaced();
            }

            next = bvpinput;
            for (; next.prev != null; next = next.prev) { }
            if (next is TelmeVan.RootedPoint)
            {
                dp2 = (next as TelmeVan.RootedPoint).ResolvePlaced();
            }
        }
    }
    public class LineNoUI
    {
        public PointNoUI p1;
        public PointNoUI p2;
        public BaseViaPoint BVP;
        public RootedPoint StartingRP;
        public PointNoUI PSizeTopLeft;
        public PointNoUI PSizeBottomRight;
        public List<PointNoUI> SolutionPoints = new List<PointNoUI>();
        public List<TelmeVan.RootedPointSideEnum> SolutionPointsSide = new List<RootedPointSideEnum>();
    }
}
