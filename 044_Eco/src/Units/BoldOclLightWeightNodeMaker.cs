using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;
using Eco.Ocl.Impl;
using Eco.UmlRt;
using BoldSqlSymbols;

namespace Units
{
	/// <summary>
	/// Turns a type checked OCL tree into the light tree (TBoldOLW nodes) that the persistence
	/// mapper translates to SQL. Only what the SQL side can run is accepted: operations and
	/// iterations, persistent members, type names, variables and string, integer, float, date,
	/// time literals. Anything else (let, collection and enumeration literals, derived or
	/// transient members) is reported as an EBoldOCLAbort "position:message". The bindings of
	/// self and of the external variables that the expression uses are collected in Env.
	/// </summary>
	public class BoldOclLightWeightNodeMaker : OclVisitor
	{
		private readonly IEcoTypeSystem m_TypeSystem;
		private readonly Dictionary<OclVariableBinding, TBoldOLWVariableBinding> m_Bindings = new Dictionary<OclVariableBinding, TBoldOLWVariableBinding>();
		private readonly TBoldOLWNodeList m_Env = new TBoldOLWNodeList();
		private readonly Func<OclVariableBinding, object> m_ExternalValue;
		private TBoldOLWNode m_Result;

		/// <summary>
		/// externalValue gives the value an external variable (or self) has in the database: an
		/// ObjectId, an ObjectIdList or a simple value.
		/// </summary>
		public BoldOclLightWeightNodeMaker(IEcoTypeSystem typeSystem, Func<OclVariableBinding, object> externalValue)
		{
			if (typeSystem == null)
				throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
			m_ExternalValue = externalValue;
		}

		/// <summary>
		/// The bindings of self and the external variables that the converted tree refers to.
		/// </summary>
		public TBoldOLWNodeList Env
		{
			get { return m_Env; }
		}

		/// <summary>
		/// The light tree of the checked tree root.
		/// </summary>
		public TBoldOLWNode Convert(OclNode root)
		{
			return Make(root);
		}

		private TBoldOLWNode Make(OclNode node)
		{
			if (node == null)
				return null;
			m_Result = null;
			node.AcceptVisitor(this);
			if (m_Result == null)
				throw Unsupported(node, "this expression");
			TBoldOLWNode result = m_Result;
			m_Result = null;
			return result;
		}

		private static EBoldOCLAbort Unsupported(OclNode node, string what)
		{
			return new EBoldOCLAbort(string.Format(CultureInfo.InvariantCulture, "{0}:{1} can not be evaluated in the database", node.Position, what));
		}

		/// <summary>
		/// The SQL side knows the operations by their OCL names.
		/// </summary>
		private static void CheckSqlSymbol(OclOperation node, string name)
		{
			try
			{
				TBoldSqlSymbols.FindSymbolByName(name);
			}
			catch (InvalidOperationException)
			{
				throw Unsupported(node, "The operation '" + name + "'");
			}
		}

		/// <summary>
		/// The index of the class in the type system's class list (the class id of the mapper),
		/// or -1 when the classifier (or the element type of a collection) is no class.
		/// </summary>
		private static int ClassIdOf(IClassifier classifier)
		{
			ICollectionType collection = classifier as ICollectionType;
			if (collection != null)
				classifier = collection.ElementType;
			IClass umlClass = classifier as IClass;
			return umlClass == null ? -1 : umlClass.InternalIndex;
		}

		private static IClassifier ClassifierOf(OclNode node)
		{
			return node.OclType != null && node.OclType.HasUmlType() ? node.OclType.UMLType : null;
		}

		private TBoldOLWVariableBinding BindingFor(OclVariableBinding binding)
		{
			TBoldOLWVariableBinding result;
			if (!m_Bindings.TryGetValue(binding, out result))
			{
				IClassifier type = ClassifierOf(binding);
				result = new TBoldOLWVariableBinding(binding.Position, binding.VariableName, ClassIdOf(type), type == null ? "" : type.Name);
				m_Bindings.Add(binding, result);
				if (!binding.IsLoopVar)
				{
					if (m_ExternalValue != null)
						result.ExternalVarvalue = m_ExternalValue(binding);
					m_Env.Add(result);
				}
			}
			return result;
		}

		public override void VisitTBoldOclNode(OclNode N)
		{
			throw Unsupported(N, N.GetType().Name);
		}

		public override void VisitTBoldOclOperation(OclOperation N)
		{
			if (N is TBoldOclLetOperation || N is OclOperationExpandedQualifier)
				throw Unsupported(N, N.OperationName);
			string name = N.OperationName;
			CheckSqlSymbol(N, name);
			TBoldOLWOperation result = new TBoldOLWOperation(N.Position, name);
			for (int i = 0; i < N.Args.Count(); i++)
				result.Args.Add(Make(N.Args[i]));
			m_Result = result;
		}

		public override void VisitTBoldOclIteration(TBoldOclIteration N)
		{
			CheckSqlSymbol(N, N.OperationName);
			TBoldOLWIteration result = new TBoldOLWIteration(N.Position, N.OperationName, BindingFor(N.LoopVar));
			for (int i = 0; i < N.Args.Count(); i++)
				result.Args.Add(Make(N.Args[i]));
			m_Result = result;
		}

		public override void VisitTBoldOclListCoercion(OclListCoercion N)
		{
			m_Result = new TBoldOLWListCoercion(N.Position, Make(N.Child));
		}

		/// <summary>
		/// A member must be stored: derived and transient members have no column.
		/// </summary>
		public override void VisitTBoldOclMember(TBoldOclMember N)
		{
			IStructuralFeature member = N.MemberMeta;
			if (member == null || N.MemberOf == null)
				throw Unsupported(N, "'" + N.MemberName + "'");
			if (member.IsDerived || !member.Persistent)
				throw Unsupported(N, "The derived or transient member '" + N.MemberName + "'");
			if (N.Qualifier != null && N.Qualifier.Count() > 0)
				throw Unsupported(N, "The qualified member '" + N.MemberName + "'");
			bool isBoolean = member.Type_ != null && member.Type_ == m_TypeSystem.PredefinedTypes.Boolean;
			m_Result = new TBoldOLWMember(N.Position, member.Name, member.IndexInAllStructuralFeatures, Make(N.MemberOf), isBoolean);
		}

		public override void VisitTBoldOclTypeNode(OclTypeNode N)
		{
			IClassifier classifier = N.ClassifierValue ?? ClassifierOf(N);
			if (classifier == null)
				throw Unsupported(N, "'" + N.TypeName + "'");
			m_Result = new TBoldOLWTypeNode(N.Position, classifier.Name, ClassIdOf(classifier));
		}

		public override void VisitTBoldOclVariableBinding(OclVariableBinding N)
		{
			m_Result = BindingFor(N);
		}

		public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
		{
			if (N.VariableBinding == null)
				throw Unsupported(N, "'" + N.VariableName + "'");
			m_Result = new TBoldOLWVariableReference(N.Position, BindingFor(N.VariableBinding));
		}

		public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
		{
			m_Result = new TBoldOLWStrLiteral(N.Position, N.StrValue);
		}

		public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
		{
			m_Result = new TBoldOLWIntLiteral(N.Position, N.IntValue);
		}

		public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
		{
			m_Result = new TBoldOLWFloatLiteral(N.Position, N.FloatValue);
		}

		public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
		{
			m_Result = new TBoldOLWDateLiteral(N.Position, N.DateValue);
		}

		public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
		{
			m_Result = new TBoldOLWTimeLiteral(N.Position, N.TimeValue);
		}

		/// <summary>
		/// An enumeration literal goes as its number; the SQL side makes it the value the mapper of
		/// the attribute it is compared with stores (its name or its number).
		/// </summary>
		public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
		{
			if (N.EnumValue == null || N.EnumValue.EnumValue == null)
				throw Unsupported(N, "The enumeration literal");
			m_Result = new TBoldOLWEnumLiteral(N.Position, System.Convert.ToInt32(N.EnumValue.EnumValue, CultureInfo.InvariantCulture));
		}

        /// <summary>
        /// True only for role ends whose main association end is persistent. Attributes and other
        /// end kinds give false.
        /// </summary>
        public static bool MainRolePersistent(IStructuralFeature Member)
        {
            bool Result = false;
            if (Member.FeatureType == FeatureType.AssociationEnd)
            {
                IAssociationEnd AssociationEnd = (IAssociationEnd)Member;
                if (AssociationEnd.AssociationEndKind == AssociationEndKind.Normal)
                    Result = AssociationEnd.MainAssociationEnd.Persistent;
            }
            return Result;
        }
	}
}
