/*
 * Collects the nodes reachable from a start node by following Connections, marks each one as
 * belonging to this graph, and holds size and solution values set from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Modlr.Logic
{
    public class DistinctGraph
    {
        public HashSet<Node> NodesInGraph = new HashSet<Node>();
        /// <summary>
        /// Depth-first recursion. The Contains check before each recursive call keeps cycles from
        /// repeating. Only outgoing Connections are followed, and the recursion depth grows with
        /// the longest chain of new nodes.
        /// </summary>
        public void FillFromThis(Node n)
        {
            if (!NodesInGraph.Contains(n))
            {
                n.BelongsToDistinctGraph = this;
                NodesInGraph.Add(n);
            }
            foreach (var c in n.Connections)
            {
                if (!NodesInGraph.Contains(c))
                {
                    c.BelongsToDistinctGraph = this;
                    NodesInGraph.Add(c);
                    FillFromThis(c);
                }
            }
        }

        public double MaxWidth { get; internal set; }
        public int SizeX { get; internal set; }
        public int SizeY { get; internal set; }
        public List<List<Node>> SolutionMatrixColsWithRows { get; internal set; }
    }
}
