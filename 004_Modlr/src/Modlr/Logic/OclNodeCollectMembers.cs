/*
 * Collects what a parsed OCL expression refers to by walking its tree with a visitor that only
 * adds to collections the caller creates and passes in. Because nothing is cleared, one set of
 * collections can gather results across several expressions. Lists stay free of duplicates through
 * Contains checks and keep first-seen order. A null tree is reported as a parser error and leaves
 * every collection untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Eco.Ocl.Impl;
using Eco.UmlRt;

namespace Modlr.Logic
{
	/// <summary>
	/// The walk ModlrLogicCrossRef.CrossRefThis indexes an expression by: every classifier named in
	/// the checked tree (type nodes), the members and methods it reaches, the classes it takes
	/// allInstances of, the association ends it navigates and the types an
	/// oclIsKindOf/oclIsTypeOf/oclAsType tests against (by name).
	/// </summary>
	public static class OclNodeCollectMembers
	{
		public static void WalkTreeAndCollectMembers(this OclNode node, List<IClassifier> classifiers, List<IFeature> members,
			List<IClassifier> allInstances, List<IClassifier> spanVariables, HashSet<IFeature> operations, HashSet<IClassifier> classifiersUsed,
			HashSet<string> stereotypesUsed, HashSet<string> formerNames, HashSet<string> baseTypesForInstanceOfExpression,
			List<IStructuralFeature> rolesUsed, out bool expressionContainsParserError)
		{
			var v = new CollectVisitor
			{
				Classifiers = classifiers, Members = members, AllInstances = allInstances, Operations = operations,
				ClassifiersUsed = classifiersUsed, BaseTypes = baseTypesForInstanceOfExpression, RolesUsed = rolesUsed
			};
			// The flag reflects only whether a tree was given; a non-null tree reports no error
			// here.
			expressionContainsParserError = node == null;
			if (node != null)
				node.AcceptVisitor(v);
		}

		private class CollectVisitor : OclVisitor
		{
			public List<IClassifier> Classifiers;
			public List<IFeature> Members;
			public List<IClassifier> AllInstances;
			public HashSet<IFeature> Operations;
			public HashSet<IClassifier> ClassifiersUsed;
			public HashSet<string> BaseTypes;
			public List<IStructuralFeature> RolesUsed;

			public override void VisitTBoldOclTypeNode(OclTypeNode N)
			{
				if (N.ClassifierValue == null)
					return;
				// Classifiers is a list, so the Contains check keeps each classifier once;
				// ClassifiersUsed is a set and needs no check.
				if (!Classifiers.Contains(N.ClassifierValue))
					Classifiers.Add(N.ClassifierValue);
				ClassifiersUsed.Add(N.ClassifierValue);
			}

			public override void VisitTBoldOclListCoercion(OclListCoercion N)
			{
				// Visiting the wrapped child keeps the walk going into the coerced expression.
				N.Child.AcceptVisitor(this);
			}

			public override void VisitTBoldOclOperation(OclOperation N)
			{
				if (N.Symbol is Eco.Ocl.Support.OclMethodBase)
				{
					var m = (N.Symbol as Eco.Ocl.Support.OclMethodBase).MemberMeta;
					if (m != null)
						Operations.Add(m);
				}
				// Only the last argument is tested as a type; when it is a type node with a
				// resolved classifier, it decides the allInstances or type-test record below.
				var typeArg = N.Args.Count() > 0 ? N.Args[N.Args.Count() - 1] as OclTypeNode : null;
				if (typeArg != null && typeArg.ClassifierValue != null)
				{
					if (N.OperationName == "allInstances" || N.OperationName == "allLoadedObjects")
					{
						if (!AllInstances.Contains(typeArg.ClassifierValue))
							AllInstances.Add(typeArg.ClassifierValue);
					}
					else if (N.OperationName == "oclIsKindOf" || N.OperationName == "oclIsTypeOf" || N.OperationName == "oclAsType")
						BaseTypes.Add(typeArg.ClassifierValue.Name);
				}
				// Every argument is visited afterwards, so a type argument is also recorded as a
				// classifier by the type-node visit.
				for (int i = 0; i < N.Args.Count(); i++)
					N.Args[i].AcceptVisitor(this);
			}

			public override void VisitTBoldOclIteration(TBoldOclIteration N)
			{
				N.LoopVar.AcceptVisitor(this);
				for (int i = 0; i < N.Args.Count(); i++)
					N.Args[i].AcceptVisitor(this);
			}

			public override void VisitTBoldOclMember(TBoldOclMember N)
			{
				// The source expression is walked first, so members reached through it are
				// gathered even when this member has no metadata.
				N.MemberOf.AcceptVisitor(this);
				if (N.MemberMeta == null)
					return;
				if (!Members.Contains(N.MemberMeta))
					Members.Add(N.MemberMeta);
				if (N.MemberMeta is IAssociationEnd && !RolesUsed.Contains(N.MemberMeta))
					RolesUsed.Add(N.MemberMeta);
			}
		}
	}
}
