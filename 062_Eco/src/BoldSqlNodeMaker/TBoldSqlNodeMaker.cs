/*
 * Converts an OCL condition's tree of OLW nodes into a matching tree of SQL nodes by visiting it.
 * Each visit method builds the SQL node for one input node and leaves it in fRootNode. A parent
 * visits each child and reads RootNode right away, before the next visit overwrites it. Execute
 * visits the environment bindings, then the root, after which RootNode holds the converted tree.
 * Bindings are kept both in a list of every SQL binding made and in a map from OLW binding to SQL
 * binding, which references use to find them.
 */
namespace BoldSqlNodeMaker {
	using Eco.Ocl.Impl;
	using System;
	using System.Collections.Generic;
	using BoldSqlNodes;
	
	public class TBoldSqlNodeMaker: TBoldOLWNodeVisitor {
		/// <summary>
		/// Holds every SQL binding in the order it was created, including repeated ones for the
		/// same OLW binding.
		/// </summary>
		TBoldSqlNodeList fSqlVarBindings = new TBoldSqlNodeList();
		
		/// <summary>
		/// Maps each OLW binding to the first SQL binding made for it; later bindings are not
		/// stored here.
		/// </summary>
		Dictionary<TBoldOLWVariableBinding, TBoldSqlVariableBinding> fOLWVarBindings = new Dictionary<TBoldOLWVariableBinding, TBoldSqlVariableBinding>();
		
		TBoldOclCondition fCondition;
		
		TBoldSqlNode fRootNode;
		
		public Dictionary<TBoldOLWVariableBinding, TBoldSqlVariableBinding> OLWVarBindings {
			get {
				return fOLWVarBindings;
			}
		}
		
		public TBoldSqlNode RootNode {
			get {
				return fRootNode;
			}
		}
		
		public TBoldSqlNodeList SQLVarBindings {
			get {
				return fSqlVarBindings;
			}
		}

		public TBoldSqlNodeMaker(TBoldOclCondition Condition) {
			fCondition = Condition;
		}

		/// <summary>
		/// Returns null instead of throwing when the binding has not been visited yet.
		/// </summary>
		public TBoldSqlVariableBinding SQLBindingForVarBinding(TBoldOLWVariableBinding VarBinding) {
			if (OLWVarBindings.ContainsKey(VarBinding) == true)
				return OLWVarBindings[VarBinding];
			else
				return null;
		}

		public override void VisitTBoldOLWEnumLiteral(TBoldOLWEnumLiteral N) {
			fRootNode = new TBoldSqlEnumLiteral(N.Position, N.Intvalue);
		}

		public override void VisitTBoldOLWIntLiteral(TBoldOLWIntLiteral N) {
			fRootNode = new TBoldSqlIntLiteral(N.Position, N.IntValue);
		}

		public override void VisitTBoldOLWIteration(TBoldOLWIteration N) {
			N.LoopVar.AcceptVisitor(this);
			// The cast expects the visit of the loop variable to have left a
			// TBoldSqlVariableBinding in RootNode.
			TBoldSqlIteration iterationRoot = new TBoldSqlIteration(N.Position, N.OperationName, (TBoldSqlVariableBinding)RootNode);
			for (int i = 0; i < N.Args.Count; i++) {
				N.Args[i].AcceptVisitor(this);
				iterationRoot.Args.Add(RootNode);
			}
			fRootNode = iterationRoot;
		}

		public override void VisitTBoldOLWListCoercion(TBoldOLWListCoercion N) {
			N.Child.AcceptVisitor(this);
			fRootNode = new TBoldSqlListCoercion(N.Position, RootNode);
		}

		/// <summary>
		/// Does nothing, so RootNode keeps the node built before; the typed literal visits set it.
		/// </summary>
		public override void VisitTBoldOLWLiteral(TBoldOLWLiteral N) {
		}

		public override void VisitTBoldOLWMember(TBoldOLWMember N) {
			base.VisitTBoldOLWMember(N);
			// The owner is converted first, so RootNode holds its SQL node when the member node is
			// made; the qualifiers are converted after that.
			N.MemberOf.AcceptVisitor(this);
			bool IsBool = N.IsBoolean;
			TBoldSqlMember memberRoot = new TBoldSqlMember(N.Position, N.MemberName, N.MemberIndex, RootNode, IsBool);
			if (N.Qualifier != null) {
				for (int i = 0; i < N.Qualifier.Count; i++) {
					N.Qualifier[i].AcceptVisitor(this);
					memberRoot.Qualifier.Add(RootNode);
				}
			}
			fRootNode = memberRoot;
		}

		public override void VisitTBoldOLWNode(TBoldOLWNode N) {
		}

		public override void VisitTBoldOLWFloatLiteral(TBoldOLWFloatLiteral N) {
			fRootNode = new TBoldSqlFloatLiteral(N.Position, N.FloatValue);
		}

		public override void VisitTBoldOLWOperation(TBoldOLWOperation N) {
			// The check is on the exact type, so a subclass instance that reaches this method
			// leaves RootNode unchanged.
			if (N.GetType().Equals(typeof(TBoldOLWOperation))) {
				TBoldSqlOperation operationRoot = new TBoldSqlOperation(N.Position, N.OperationName);
				for (int i = 0; i < N.Args.Count; i++) {
					N.Args[i].AcceptVisitor(this);
					operationRoot.Args.Add(RootNode);
				}
				fRootNode = operationRoot;
			}
		}

		public override void VisitTBoldOLWStrLiteral(TBoldOLWStrLiteral N) {
			base.VisitTBoldOLWStrLiteral(N);
			fRootNode = new TBoldSqlStrLiteral(N.Position, N.StrValue);
		}

		public override void VisitTBoldOLWTypeNode(TBoldOLWTypeNode N) {
			fRootNode = new TBoldSqlTypeNode(N.Position, N.TypeName, N.TopSortedIndex);
		}

		public override void VisitTBoldOLWVariableBinding(TBoldOLWVariableBinding N) {
			TBoldSqlVariableBinding bindingSql = null;
			// Every visit makes a new SQL binding and adds it to the list, but the map gets an
			// entry only for the first one.
			bindingSql = new TBoldSqlVariableBinding(N.Position, N.Name, N.ClassId);
			bindingSql.ExternalVarvalue = N.ExternalVarvalue;
			if (OLWVarBindings.ContainsKey(N) == false)
				OLWVarBindings.Add(N, bindingSql);
			SQLVarBindings.Add(bindingSql);
			fRootNode = bindingSql;
		}

		public override void VisitTBoldOLWVariableReference(TBoldOLWVariableReference N) {
			TBoldSqlVariableBinding bindingSql = SQLBindingForVarBinding(N.VariableBinding);
			// A binding not seen yet is converted here and flagged as external.
			if (bindingSql == null) {
				N.VariableBinding.AcceptVisitor(this);
				bindingSql = (TBoldSqlVariableBinding)RootNode;
				bindingSql.IsExternal = true;
				if (SQLVarBindings.IndexOf(bindingSql) == -1) {
					OLWVarBindings.Add(N.VariableBinding, bindingSql);
					SQLVarBindings.Add(bindingSql);
				}
			} else {
				// An external binding with a known class (ClassId is not -1) that is referenced
				// more than once gets a fresh copy per reference. The copy keeps the same external
				// value and is named after the count, so binding self with RefCount 2 gives
				// self_2.
				bindingSql.AddRef();
				if (bindingSql.IsExternal && (bindingSql.RefCount > 1) && (bindingSql.ClassId != -1)) {
					TBoldSqlVariableBinding OldBinding = bindingSql;
					N.VariableBinding.AcceptVisitor(this);
					bindingSql = (TBoldSqlVariableBinding)RootNode;
					bindingSql.IsExternal = true;
					bindingSql.ExternalVarvalue = OldBinding.ExternalVarvalue;
					bindingSql.UpdateName(OldBinding.Name+"_"+OldBinding.RefCount.ToString());
				}
			}
			fRootNode = new TBoldSqlVariableReference(N.Position, bindingSql);
		}

		public void Execute() {
			// Each environment binding is visited, and then the last entry of SQLVarBindings,
			// which that visit just added, is marked external. The root comes after, so references
			// inside it find these bindings in the map.
			for (int i = 0; i < fCondition.Env.Count; i++) {
				fCondition.Env[i].AcceptVisitor(this);
				((TBoldSqlVariableBinding)SQLVarBindings[SQLVarBindings.Count-1]).IsExternal = true;
			}
			fCondition.RootNode.AcceptVisitor(this);
		}

		public override void VisitTBoldOLWDateLiteral(TBoldOLWDateLiteral N) {
			fRootNode = new TBoldSqlDateLiteral(N.Position, N.DateValue);
		}

		public override void VisitTBoldOLWTimeLiteral(TBoldOLWTimeLiteral N) {
			fRootNode = new TBoldSqlTimeLiteral(N.Position, N.TimeValue);
		}
	}
}
