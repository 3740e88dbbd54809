/*
 * Collects, in one visitor pass over an OCL syntax tree, the model members it navigates, the
 * classes whose instances it fetches whole, member names that have no metadata, and a flag for
 * create calls. The extension method makes a fresh collector, starts it at the given node and
 * hands out its four results. Each visit method walks its children through Walk, which skips null
 * nodes, so the sets fill as the tree is traversed and the HashSets keep each entry once.
 */
using System.Collections.Generic;
using Eco.Ocl.Impl;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Walks a checked OCL syntax tree and collects what a query plan must fetch: the members
    /// the expression navigates, the classes it takes allInstances of, and whether it creates
    /// objects.
    /// </summary>
    internal sealed class QueryPlanCollector : OclVisitor
    {
        internal readonly HashSet<IFeature> Features = new HashSet<IFeature>();
        internal readonly HashSet<IClassifier> AllInstances = new HashSet<IClassifier>();
        /// <summary>
        /// Names of members the checker left without metadata: the plan cannot fetch these, so they
        /// are listed apart.
        /// </summary>
        internal readonly HashSet<string> Ignored = new HashSet<string>();
        internal bool IsCreationCondition;

        private void Walk(OclNode node)
        {
            if (node != null)
                node.AcceptVisitor(this);
        }

        public override void VisitTBoldOclListCoercion(OclListCoercion N)
        {
            Walk(N.Child);
        }

        public override void VisitTBoldOclOperation(OclOperation N)
        {
            // The name is compared lower-cased, so allInstances and ALLINSTANCES both match; a
            // null name becomes empty and matches nothing.
            string op = (N.OperationName ?? "").ToLower();
            if (op == "allinstances" || op == "allloadedobjects")
            {
                if (N.Args != null && N.Args.Count() > 0 && N.Args[0] is OclTypeNode && N.Args[0].OclType != null)
                    AllInstances.Add(N.Args[0].OclType.UMLType);
            }
            else if (op == "create")
                IsCreationCondition = true;
            // Arguments are walked for every operation, allInstances and create included, so
            // members used inside them are collected too.
            if (N.Args != null)
                for (int i = 0; i < N.Args.Count(); i++)
                    Walk(N.Args[i]);
        }

        public override void VisitTBoldOclMember(TBoldOclMember N)
        {
            if (N.MemberMeta != null)
                Features.Add(N.MemberMeta);
            else if (N.MemberName != null)
                Ignored.Add(N.MemberName);
            Walk(N.MemberOf);
        }
    }

    internal static class QueryPlanCollectorExtensions
    {
        internal static void WalkTreeAndCollectQueryPlan(this OclNode node, out HashSet<IFeature> features, out HashSet<IClassifier> allInstances, out HashSet<string> ignored, out bool isCreationCondition)
        {
            var c = new QueryPlanCollector();
            node.AcceptVisitor(c);
            features = c.Features;
            allInstances = c.AllInstances;
            ignored = c.Ignored;
            isCreationCondition = c.IsCreationCondition;
        }
    }
}
