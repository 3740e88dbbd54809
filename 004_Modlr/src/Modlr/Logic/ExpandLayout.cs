/*
 * Pushes overlapping nodes apart until no two of them clash or ten seconds pass; each node's box
 * counts as 60 units bigger to the right and below. For each clashing pair, the node farther from
 * the origin is the one that moves. It goes either down below the other node or right past it,
 * whichever is the smaller positive shift, so nodes only ever move right or down. After the loop,
 * every node that moved has the lines through it and all four of its sides recomputed.
 */
using System;
using System.Collections.Generic;
using TelmeVan;

namespace Modlr.Logic
{
    public class ExpandLayout : LayoutBase
    {
        public ExpandLayout(AbstractDiagram diagram) : base(diagram)
        {
        }

        public override void LayoutDiagram()
        {
            const double ExtraMargin = 60;

            // Working copy of the node list. hshChanged collects each moved node once, however
            // often it moves.
            List<Node> hrshCangedNodes = new List<Node>();
            HashSet<Node> hshChanged = new HashSet<Node>();
            Dictionary<Node, double> dicNodeToCenterX = new Dictionary<Node, double>();
            bool bContinue = true;

            foreach (Node n in _nodes)
            {
                hrshCangedNodes.Add(n);
                // Squared distance from the origin to the point at x and half the rendered height
                // below y. It is computed once here, so pairs keep being ranked by their starting
                // positions even after nodes move.
                dicNodeToCenterX.Add(n, Math.Pow(n.DP.x, 2) + Math.Pow(n.DP.y + n.DP.RenderedHeight / 2, 2));
            }

            DateTime t1 = DateTime.Now;
            while (bContinue)
            {
                // When time runs out, the positions changed so far are kept and still get their
                // lines fixed below.
                if ((DateTime.Now - t1).TotalSeconds > 10)
                {
                    break;
                }
                bContinue = false;
                for (int i = 0; i < hrshCangedNodes.Count; i++)
                {
                    // After any move, the scan over i stops and the while loop restarts from the
                    // first pair.
                    if (bContinue)
                        break;
                    for (int j = hrshCangedNodes.Count - 1; j > -1; j--)
                    {
                        if (i == j)
                            continue;
                        int a = j;
                        int b = i;
                        // Orders the pair so that a has the larger distance value and b the
                        // smaller one; only a is ever moved. On a tie, a stays j.
                        if (dicNodeToCenterX[hrshCangedNodes[b]] > dicNodeToCenterX[hrshCangedNodes[a]])
                        {
                            a = i;
                            b = j;
                        }
                        double dbMatureY = double.MaxValue;
                        double dbMatureX = double.MaxValue;

                        double n1Right = hrshCangedNodes[b].DP.GetRight() + ExtraMargin;
                        double n2Right = hrshCangedNodes[a].DP.GetRight() + ExtraMargin;
                        double n1Left = hrshCangedNodes[b].DP.GetLeft();
                        double n2Left = hrshCangedNodes[a].DP.GetLeft();
                        // The two widened boxes clash when both their x ranges and their y ranges
                        // overlap. In that case a's candidate x is b's right edge plus the margin
                        // plus half a's width.
                        if (n1Left < n2Right && n1Right > n2Left)
                        {
                            double y1 = hrshCangedNodes[b].DP.y;
                            double y2 = hrshCangedNodes[a].DP.y;
                            double totwoPlusHeight = hrshCangedNodes[b].DP.y + hrshCangedNodes[b].DP.RenderedHeight + ExtraMargin;
                            double totwoPlusHeight2 = hrshCangedNodes[a].DP.y + hrshCangedNodes[a].DP.RenderedHeight + ExtraMargin;
                            if (y1 < totwoPlusHeight2 && totwoPlusHeight > y2)
                            {
                                dbMatureX = n1Right + hrshCangedNodes[a].DP.RenderedWidth / 2;
                            }
                        }

                        // These are the same two overlap tests in the other order. So this
                        // candidate y, which is b's bottom plus the margin, is set exactly when
                        // the candidate x above is set.
                        double n2Top = hrshCangedNodes[b].DP.y + hrshCangedNodes[b].DP.RenderedHeight + ExtraMargin;
                        double n1Top = hrshCangedNodes[a].DP.y + hrshCangedNodes[a].DP.RenderedHeight + ExtraMargin;
                        double n2Bottom = hrshCangedNodes[b].DP.y;
                        double n2Bottom2 = hrshCangedNodes[a].DP.y;
                        if (n2Bottom < n1Top && n2Top > n2Bottom2)
                        {
                            double x1Left = hrshCangedNodes[b].DP.GetLeft();
                            double x2Left2 = hrshCangedNodes[a].DP.GetLeft();
                            double x1Right = hrshCangedNodes[b].DP.GetRight() + ExtraMargin;
                            double x2Right2 = hrshCangedNodes[a].DP.GetRight() + ExtraMargin;
                            if (x1Left < x2Right2 && x1Right > x2Left2)
                            {
                                dbMatureY = n2Top;
                            }
                        }

                        if (dbMatureY < double.MaxValue || dbMatureX < double.MaxValue)
                        {
                            double dbVert = dbMatureY - hrshCangedNodes[a].DP.y;
                            double dbHors = dbMatureX - hrshCangedNodes[a].DP.x;

                            // Picks the smaller positive shift. Example: a at x 200, y 100, with
                            // candidate y 180 and candidate x 300, gives dbVert 80 and dbHors 100,
                            // so a moves down to 180. Otherwise a moves right only when dbHors is
                            // positive, and if it is not, a stays where it is.
                            if (dbVert < dbHors && dbVert > 0)
                            {
                                hrshCangedNodes[a].DP.y = dbMatureY;
                                bContinue = true;
                                hshChanged.Add(hrshCangedNodes[a]);

                            }
                            else
                            {
                                if (dbMatureX < double.MaxValue && dbHors > 0)
                                {
                                    hrshCangedNodes[a].DP.x = dbMatureX;
                                    bContinue = true;
                                    hshChanged.Add(hrshCangedNodes[a]);
                                }
                            }
                        }
                    }
                }
            }
            // Runs once per moved node, after all moves are settled, so lines are rerouted only
            // for final positions.
            foreach (Node n in hshChanged)
            {
                n.DP.SolveMoveOfLinesGoingThruSelf();
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideRight);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideUp);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideLeft);
                DiagramPlaced.ReThinkWholePlacedClassSide(n.DP, RootedPointSideEnum.sideBottom);
            }

        }
    }
}
