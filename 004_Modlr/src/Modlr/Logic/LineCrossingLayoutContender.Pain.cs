using TelmeVan;

namespace Modlr.Logic
{
    public partial class LineCrossingLayoutContender
    {
        /// <summary>
        /// Makes the next lap test the node again (a node whose best pain is 0 is left where it is):
        /// used for a node the user moved since the last lap.
        /// </summary>
        public void SetPainOnThisSothatItIsIncludedInTest(Node n)
        {
            if (n.PainWhenMinTotalPain <= 0)
                n.PainWhenMinTotalPain = 1;
        }

        /// <summary>
        /// Where a node is pulled while shrinking: the middle of the nodes it is connected to, or
        /// the middle of the whole diagram for a node without connections.
        /// </summary>
        private PointNoUI GetStrivePos(Node n)
        {
            if (n.ConnectionsDistinct.Count == 0)
                return _nodeCenter;
            double x = 0, y = 0;
            foreach (var other in n.ConnectionsDistinct)
            {
                x += other.CookiePos.X;
                y += other.CookiePos.Y;
            }
            return new PointNoUI(x / n.ConnectionsDistinct.Count, y / n.ConnectionsDistinct.Count);
        }
    }
}
