/*
 * Improves a layout by swapping the positions of pairs of nodes when that shortens their
 * connection lines. Lengths are measured between the PointNoUI values held in each node's Cookie;
 * the second constructor copies these from a dictionary keyed by DiagramPlaced. Every node and
 * every connected node must hold such a value, or the casts fail. A swap exchanges x, y and Cookie
 * together. Passes repeat while any swap happens, stopping after four seconds.
 */
using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Modlr.Logic
{
    public class LineLengthLayout : LayoutBase
    {
        public LineLengthLayout(AbstractDiagram diagram) : base(diagram)
        {
        }
    
        public LineLengthLayout(AbstractDiagram diagram, Dictionary<DiagramPlaced, object> addcookiesToNodes ) : base(diagram)
        {
                // Nodes whose DP is absent from the dictionary keep the Cookie they already had.
                foreach (var n in _nodes)
                {
                    object o;
                    if (addcookiesToNodes.TryGetValue(n.DP, out o))
                    { n.Cookie = o; }

                }
        }

        public override void LayoutDiagram()
        {
            HashSet<RootedPoint> hs = new HashSet<RootedPoint>();
            HashSet<Node> hshChanged = new HashSet<Node>();
            HashSet<String> hsh = new HashSet<string>();
            bool bContinue = true;
            DateTime t1 = DateTime.Now;
            while (bContinue)
            {
                if ((DateTime.Now-t1).TotalSeconds > 4)
                    return;
                bContinue = false;
                foreach (Node n1 in _nodes)
                {
                    foreach (Node n2 in _nodes)
                    {
                        if (n1 == n2)
                        { continue; }
                        // Computes n1's length at its own point and at n2's point, each time
                        // ignoring n2, because the n1–n2 line keeps its length after a swap. The
                        // same is done for n2.
                        double dbInitial = GetTotalLengthDisregardMutual(n1, (PointNoUI)n1.Cookie, n2);
                        double dbShouldHaveBeen = GetTotalLengthDisregardMutual(n2, (PointNoUI)n2.Cookie, n1);

                        double dbAlt1 = GetTotalLengthDisregardMutual(n1, (PointNoUI)n2.Cookie, n2);
                        double dbAlt2 = GetTotalLengthDisregardMutual(n2, (PointNoUI)n1.Cookie, n1);

                        double dbSaving1 = dbInitial - dbAlt1;
                        double dbSaving2 = dbShouldHaveBeen - dbAlt2;

                        double dbSavingboth = dbSaving1 + dbSaving2;

                        // Swaps when both nodes gain, or when one node's gain beats 1.2 times the
                        // other's loss. Example: savings of 10 and -8 give 10 > 9.6, so they swap;
                        // 10 and -9 give 10 < 10.8, so they do not.
                        if ((dbSaving1 > 0 && dbSaving2 > 0) || (dbSaving1 > 0 && dbSaving1 > -1.2 * dbSaving2) || (dbSaving2 > 0 && dbSaving2 > -1.2 * dbSaving1))
                        {
                            // The key is n1's id plus n2's rounded position. A swap whose key was
                            // already seen is skipped, so no node moves twice to the same place
                            // and the number of swaps is bounded.
                            string s = n1.DP.id + "." + Math.Round(n2.DP.x) + " " + Math.Round(n2.DP.y);
                            if (!hsh.Contains(s))
                            {
                                hsh.Add(s);
                                double tx = n1.DP.x;
                                double ty = n1.DP.y;
                                object tc = n1.Cookie;
                                n1.DP.x = n2.DP.x;
                                n1.DP.y = n2.DP.y;
                                n1.Cookie = n2.Cookie;
                                n2.DP.x = tx;
                                n2.DP.y = ty;
                                n2.Cookie = tc;
                                bContinue = true;
                                hshChanged.Add(n1);
                                hshChanged.Add(n2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the distances from p to each connected node's cookie point, skipping disregardNode.
        /// Lengths count double when n is a PseudoClassLinkClassConnectViaPoint, and double again
        /// for a same-colour connection, so a length can count up to four times.
        /// </summary>
        private double GetTotalLengthDisregardMutual(Node n, PointNoUI p, Node disregardNode)
        {
            double r = 0;
            foreach (Node n2 in n.Connections)
            {
                if (n2 == disregardNode)
                    continue;
                PointNoUI pn2 = (PointNoUI)n2.Cookie;
                double db = DiagramPlaced.LenBetweenPoints(p.X, p.Y, pn2.X, pn2.Y);
                if (n.DP is PseudoClassLinkClassConnectViaPoint)
                    db *= 2;
                if (n.NodePartOfGeneralization.Contains(n2))
                    db *= 1;

                if (n.NodePartOfSameColorConnection.Contains(n2))
                    db *= 2;
                r += db;
            }
            return r;
        }
    }
}
