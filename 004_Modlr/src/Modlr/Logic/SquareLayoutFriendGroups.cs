using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Modlr.Logic
{
    /// <summary>
    /// A group of nodes built up from one leader by repeatedly adding the remaining node with the
    /// most ties to the current members.
    /// </summary>
    internal class Team
    {
        internal List<Node> Members = new List<Node>();
        private Dictionary<DiagramPlaced, Node> _tempdictDPNode;

        //removes nodes from byket
        internal void MakeMostPopularTeamLeaderAndRemoveFromByket(List<Node> byket)
        {
            // The list is sorted least to most connected, so the last item is the most connected
            // node left.
            Members.Add(byket[(byket.Count - 1)]);
            byket.RemoveAt(byket.Count - 1);
        }

        //removes nodes from byket
        internal void PickBestTeamMemberAndRemoveFromByket(List<Node> byket, Dictionary<DiagramPlaced, Node> dictDPNode)
        {
            // Kept in a field so the Sort comparison can look up nodes by their placed element.
            _tempdictDPNode = dictDPNode;
            List<Node> temp = new List<Node>(byket);
            // Ascending sort on attractiveness, so the last element is the best choice. On a tie,
            // the sort decides which node wins.
            temp.Sort((a, b) => GetAttractiveness(a) - GetAttractiveness(b));
            Node n = temp[temp.Count - 1];
            Members.Add(n);
            byket.Remove(n);
        }

        private int GetAttractiveness(Node n)
        {
            int r = 0;
            foreach (var rp in n.RootedPoints)
            {
                var dp = rp.ResolvePlaced();
                // Every rooted point must resolve to a placed element that has an entry in the
                // map, or the lookup throws.
                Node n1 = _tempdictDPNode[dp];

                foreach (Node member in Members)
                {
                    if (dp == member.DP)
                    {
                        // Each link to a member scores 1. Link-class links score 6 more and
                        // same-colour links 2 more.
                        r += 1;
                        if (member.NodePartLinkClassConnection.Contains(n1))
                        { r += 4; }

                        if (member.NodePartLinkClassConnection.Contains(n1))
                        { r += 2; }

                        if (member.NodePartOfSameColorConnection.Contains(n1))
                        { r += 2; }
                    }
                }
            }
            return r;
        }
    }

    public class SquareLayoutFriendGroups : LayoutBase
    {
        public SquareLayoutFriendGroups(AbstractDiagram diagram) : base(diagram)
        {
        }

        public override void LayoutDiagram()
        {
            // Small diagrams get a plain square grid instead.
            if ( _nodes.Count <10 )
            {
                SquareLayout s = new SquareLayout(_diagram);
                s.LayoutDiagram();
                return;
            }
            
            //A: Sort _nodes by number of connections (least connected to most connected)
            _nodes.Sort(new Comparison<Node>((a, b) => Popularity(a) - Popularity(b)));
            //B: Put all nodes in byket
            List<Node> byket = new List<Node>();
            // Sorting has to happen before this copy, because team leaders are taken from the end
            // of the list.
            foreach (var n in _nodes)
                byket.Add(n);

            //C: Pick bestest rooted node whole of board (and remove it from byket). 
            // Team leader (star). Put team leader together with best rooted nodes in own list. Make sure only to pick numberOfTeams from A
            int numberOfTeams = (_nodes.Count / 6 + 1 );
            List<Team> teams = new List<Team>();
            // Each team takes a leader and one member. With 10 or more nodes there are always
            // enough nodes for this, so the pick never sees an empty list.
            while (byket.Count > 0 && teams.Count < numberOfTeams)
            {
                Team t = new Team();
                teams.Add(t);
                t.MakeMostPopularTeamLeaderAndRemoveFromByket(byket);
                //D: Pick bestest rooted node that target team likes (and remove it from byket). 
                t.PickBestTeamMemberAndRemoveFromByket(byket,_dictDPNode);
            }
            //E while byket not empty
            while (byket.Count > 0)
            {
                // Teams take nodes in turns until none remain, which keeps team sizes within one
                // of each other.
                foreach (var t in teams)
                {
                    //F: Pick bestest rooted node that target team likes (and remove it from byket).
                    if(byket.Count>0)
                        t.PickBestTeamMemberAndRemoveFromByket(byket, _dictDPNode);
                }
            }
        }

        private int Popularity(Node a)
        {
            return a.Connections.Count;
        }
    }
}
