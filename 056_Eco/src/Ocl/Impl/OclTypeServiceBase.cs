using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.ParserCore;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// What the OCL, action language and OCL-PS services share: the installed operations, and
	/// expressions parsed, type checked in a context (self and the external variables) and cached.
	/// A cached tree is taken out of the cache while it is evaluated, so nested and parallel
	/// evaluations of the same expression each get their own tree.
	/// </summary>
	public abstract class OclTypeServiceBase : ITypeService, IOclTypeFactory
	{
		/// <summary>Type operations take their type as a value of any type.</summary>
		public IOclType TypeType
		{
			get { return m_Support.ObjectType; }
		}

		public IOclType TypeForClassifier(IClassifier classifier)
		{
			return m_Support.GetOclTypeFor(classifier);
		}

		private readonly OclSupport m_Support;
		private readonly List<IOclOperation> m_Operations = new List<IOclOperation>();
		private readonly Dictionary<string, Stack<CheckedExpression>> m_Cache = new Dictionary<string, Stack<CheckedExpression>>();
		private readonly Dictionary<string, int> m_Usage = new Dictionary<string, int>();

		/// <summary>
		/// A type checked expression with the bindings of self and of the external variables.
		/// </summary>
		protected internal sealed class CheckedExpression
		{
			public string Key;
			public OclNode Root;
			public OclVariableBinding Self;
			public readonly Dictionary<string, OclVariableBinding> Variables = new Dictionary<string, OclVariableBinding>(StringComparer.OrdinalIgnoreCase);
		}

		protected OclTypeServiceBase(OclSupport support)
		{
			if (support == null)
				throw new ArgumentNullException("support");
			m_Support = support;
		}

		protected OclSupport Support
		{
			get { return m_Support; }
		}

		#region operations

		/// <summary>
		/// An expression made ready to be evaluated step by step: its checked tree (ResultEntry)
		/// with self and the variables bound, and the evaluator that stops at each node.
		/// </summary>
		public class DebugStep
		{
			internal CheckedExpression Checked;
			public DebugStepEntry ResultEntry { get; internal set; }
			public TBoldOclDebugEvaluatorVisitor EvaluatorVisitor { get; internal set; }
		}

		public class DebugStepEntry
		{
			/// <summary>The root of the checked tree; after the run its Element is the result.</summary>
			public OclNode OclNode { get; internal set; }
		}

		/// <summary>Checks the expression and binds self (root, of rootType or its own type) and the variables; onStop is called at each stop of the run.</summary>
		protected DebugStep DebugStepInit(string expression, IElement root, IClassifier rootType, IExternalVariableList variables, Action onStop, bool sideEffectsAllowed)
		{
			CheckedExpression checkedExpression = Acquire(expression, rootType ?? (root == null ? null : root.UmlType), variables);
			if (checkedExpression.Self != null)
				checkedExpression.Self.SetReferenceElement(root);
			if (variables != null)
				foreach (IExternalVariable variable in variables)
				{
					OclVariableBinding binding;
					if (checkedExpression.Variables.TryGetValue(variable.Name, out binding))
						binding.SetReferenceElement(variable.Element);
				}
			return new DebugStep
			{
				Checked = checkedExpression,
				ResultEntry = new DebugStepEntry { OclNode = checkedExpression.Root },
				EvaluatorVisitor = new TBoldOclDebugEvaluatorVisitor(new SubscriberPair(null, null), m_Support, sideEffectsAllowed, onStop)
			};
		}

		/// <summary>Evaluates the prepared expression (blocking at each stop until the debugger steps on); the tree then goes back to the cache.</summary>
		protected void DebugStepRun(DebugStep step)
		{
			try
			{
				step.Checked.Root.AcceptVisitor(step.EvaluatorVisitor);
			}
			finally
			{
				if (step.Checked.Self != null)
					step.Checked.Self.Unbind();
				foreach (OclVariableBinding binding in step.Checked.Variables.Values)
					binding.Unbind();
				Release(step.Checked);
			}
		}


		/// <summary>The symbols expressions may call: the installed operations (what ReconstructOcl may be given).</summary>
		public IOclOperation[] SymbolTable
		{
			get { return InstalledOclOperations; }
		}

		public IOclOperation[] InstalledOclOperations
		{
			get
			{
				lock (m_Operations)
					return m_Operations.ToArray();
			}
		}

		/// <summary>
		/// Initializes the operation (when it is an OclOperationBase) with this service's support
		/// and makes it callable; cached expressions are dropped.
		/// </summary>
		public void InstallOperation(IOclOperation operation)
		{
			if (operation == null)
				throw new ArgumentNullException("operation");
			OclOperationBase operationBase = operation as OclOperationBase;
			if (operationBase != null && !operationBase.IsInitialized)
				operationBase.Initialize(m_Support);
			lock (m_Operations)
				m_Operations.Add(operation);
			ClearCachedExpressions();
		}

		public void ClearCachedExpressions()
		{
			lock (m_Cache)
				m_Cache.Clear();
		}

		#endregion

		#region parse and check

		private static string KeyOf(string expression, IClassifier context, IExternalVariableList variables)
		{
			StringBuilder key = new StringBuilder(expression);
			key.Append('\u0001').Append(context == null ? "" : context.Name);
			if (context != null)
				key.Append('#').Append(context.GetHashCode().ToString(CultureInfo.InvariantCulture));
			if (variables != null)
			{
				for (int i = 0; i < variables.Count; i++)
				{
					IExternalVariable variable = variables[i];
					IClassifier type = VariableType(variable);
					key.Append('\u0001').Append(variable.Name).Append(':').Append(type == null ? "" : type.Name);
				}
			}
			return key.ToString();
		}

		private static IClassifier VariableType(IExternalVariable variable)
		{
			if (variable.StaticUmlType != null)
				return variable.StaticUmlType;
			return variable.Element == null ? null : variable.Element.UmlType;
		}

		/// <summary>
		/// Parses and type checks the expression. Syntax errors (InvalidOclSyntaxException) and
		/// type errors (EBoldOCLAbort) carry the position in their message "position:text".
		/// </summary>
		private CheckedExpression Check(string key, string expression, IClassifier context, IExternalVariableList variables)
		{
			OclNode parsed = OclParser.Parse(expression, new OclParserCoreBackend(m_Support.TypeSystem));
			CheckedExpression result = new CheckedExpression();
			result.Key = key;
			OclEnvironment env = new OclEnvironment(null);
			if (context != null)
			{
				result.Self = new OclVariableBinding();
				result.Self.VariableName = "self";
				result.Self.OclType = m_Support.GetOclTypeFor(context);
				env.AddBinding(result.Self);
			}
			if (variables != null)
			{
				for (int i = 0; i < variables.Count; i++)
				{
					IExternalVariable variable = variables[i];
					OclVariableBinding binding = new OclVariableBinding();
					binding.VariableName = variable.Name;
					IClassifier type = VariableType(variable);
					binding.OclType = type == null ? m_Support.ObjectType : m_Support.GetOclTypeFor(type);
					env.AddBinding(binding);
					result.Variables[variable.Name] = binding;
				}
			}
			result.Root = new OclSemanticChecker(m_Support, InstalledOclOperations).Check(parsed, env);
			return result;
		}

		/// <summary>
		/// A checked tree for the expression in the context, from the cache or new; give it back
		/// with Release.
		/// </summary>
		protected CheckedExpression Acquire(string expression, IClassifier context, IExternalVariableList variables)
		{
			if (expression == null)
				throw new ArgumentNullException("expression");
			string key = KeyOf(expression, context, variables);
			lock (m_Cache)
			{
				int count;
				m_Usage.TryGetValue(key, out count);
				m_Usage[key] = count + 1;
				Stack<CheckedExpression> pool;
				if (m_Cache.TryGetValue(key, out pool) && pool.Count > 0)
					return pool.Pop();
			}
			return Check(key, expression, context, variables);
		}

		protected void Release(CheckedExpression checkedExpression)
		{
			lock (m_Cache)
			{
				Stack<CheckedExpression> pool;
				if (!m_Cache.TryGetValue(checkedExpression.Key, out pool))
				{
					pool = new Stack<CheckedExpression>();
					m_Cache.Add(checkedExpression.Key, pool);
				}
				pool.Push(checkedExpression);
			}
		}

		private IElement RaiseOrNull(Exception e, bool reRaise)
		{
			if (reRaise)
				throw e;
			return null;
		}

		/// <summary>
		/// The checked root of the expression, or null (or the error, when reRaise) when it does
		/// not parse or type check.
		/// </summary>
		private OclNode CheckedRoot(string expression, IClassifier context, bool reRaise, IExternalVariableList variables)
		{
			CheckedExpression checkedExpression;
			try
			{
				checkedExpression = Acquire(expression, context, variables);
			}
			catch (EBoldOCLError)
			{
				if (reRaise)
					throw;
				return null;
			}
			Release(checkedExpression);
			return checkedExpression.Root;
		}

		#endregion

		#region evaluation

		/// <summary>
		/// Evaluates the expression with self bound to root (of the type rootType, or root's type)
		/// and the external variables bound to their values. The subscribers are told when what
		/// the result was computed from changes (ValueChangeSubscriber) or when what the
		/// expression reaches changes (ResubscribeSubscriber).
		/// </summary>
		protected IElement DoEvaluate(IElement root, IClassifier rootType, IExternalVariableList variables, string expression,
			SubscriberPair subscribers, bool sideEffectsAllowed)
		{
			IClassifier context = rootType;
			if (context == null && root != null)
				context = root.UmlType;
			// an empty expression is the root itself (the cursor handles evaluate "" on their root)
			if (string.IsNullOrEmpty(expression))
				expression = "self";
			CheckedExpression checkedExpression = Acquire(expression, context, variables);
			try
			{
				// no root object (an empty cursor) is the class's null reference, as a null link is: the
				// method and trigger queries take self as an object
				if (checkedExpression.Self != null)
					checkedExpression.Self.SetReferenceElement(root ?? (context is IClass ? m_Support.VariableFactory.CreateTypedNullReference((IClass)context) : null));
				if (variables != null)
				{
					for (int i = 0; i < variables.Count; i++)
					{
						IExternalVariable variable = variables[i];
						OclVariableBinding binding;
						if (checkedExpression.Variables.TryGetValue(variable.Name, out binding))
							binding.SetReferenceElement(variable.Element);
						if (subscribers != null && subscribers.ResubscribeSubscriber != null)
							variable.Subscribe(subscribers.ResubscribeSubscriber);
					}
				}
				return EvaluateTree(checkedExpression.Root, subscribers, sideEffectsAllowed);
			}
			finally
			{
				if (checkedExpression.Self != null)
					checkedExpression.Self.Unbind();
				foreach (OclVariableBinding binding in checkedExpression.Variables.Values)
					binding.Unbind();
				Release(checkedExpression);
			}
		}

		/// <summary>
		/// Evaluates a checked tree whose variables hold their values.
		/// </summary>
		protected IElement EvaluateTree(OclNode rootNode, SubscriberPair subscribers, bool sideEffectsAllowed)
		{
			TBoldOclEvaluatorVisitor visitor = new TBoldOclEvaluatorVisitor(subscribers ?? new SubscriberPair(null, null), m_Support, sideEffectsAllowed);
			rootNode.AcceptVisitor(visitor);
			IElement result = rootNode.Element;
			// The caller keeps the result: the tree must not reuse it in the next evaluation.
			if (rootNode.OwnsValue)
				rootNode.SetReferenceElement(null);
			if (result == null && rootNode.OclType != null && rootNode.OclType.IsObjectType())
				result = m_Support.VariableFactory.NullReference;
			return result;
		}

		#endregion

		#region trees built or checked by the caller

		/// <summary>
		/// Type checks the tree of the entry in the environment (the caller's bindings: constants,
		/// self); the entry gets the checked root. Errors as for expressions.
		/// </summary>
		public void SemanticCheck(OclEntry entry, OclEnvironment env)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			entry.OclNode = new OclSemanticChecker(m_Support, InstalledOclOperations).Check(entry.OclNode, env);
		}

		private OclEntry CheckedEntry(string expression, IClassifier context, OclEnvironment env)
		{
			OclEnvironment inner = new OclEnvironment(env);
			if (context != null)
			{
				OclVariableBinding self = new OclVariableBinding();
				self.VariableName = "self";
				self.OclType = m_Support.GetOclTypeFor(context);
				inner.AddBinding(self);
			}
			OclEntry entry = new OclEntry(expression, OclParser.Parse(expression, new OclParserCoreBackend(m_Support.TypeSystem)));
			SemanticCheck(entry, inner);
			return entry;
		}

		/// <summary>
		/// ExpandDerivationsInExpression for an expression whose names are bound in the
		/// environment; entry is the checked tree of the returned text (null when it does not
		/// check and not reRaise).
		/// </summary>
		public string ExpandDerivationsInExpression(string expression, IClassifier context, bool reRaise, OclEnvironment env, out OclEntry entry)
		{
			entry = null;
			try
			{
				OclEntry written = CheckedEntry(expression, context, env);
				string expanded = new DerivationExpander(this, 0, null).Write(written.OclNode);
				entry = expanded == expression ? written : CheckedEntry(expanded, context, env);
				return expanded;
			}
			catch (EBoldOCLError)
			{
				if (reRaise)
					throw;
				return null;
			}
		}

		#endregion

		#region ITypeService

		public IClassifier ExpressionType(string expression, IClassifier context, bool reRaise)
		{
			return ExpressionType(expression, context, reRaise, null);
		}

		public IClassifier ExpressionType(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			OclNode root = CheckedRoot(expression, context, reRaise, variableList);
			return root == null || root.OclType == null || !root.OclType.HasUmlType() ? null : root.OclType.UMLType;
		}

		public IFeature ExpressionFeatureInfo(string expression, IClassifier context, bool reRaise)
		{
			return ExpressionModelInfo(expression, context, reRaise, null);
		}

		public IFeature ExpressionFeatureInfo(string expression, IClassifier context, IExternalVariableList variableList, bool reRaise)
		{
			return ExpressionModelInfo(expression, context, reRaise, variableList);
		}

		public IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise)
		{
			return ExpressionModelInfo(expression, context, reRaise, null);
		}

		/// <summary>
		/// The feature the expression ends in (Name for self.Owner.Name); null when it does not
		/// end in a member.
		/// </summary>
		public IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			TBoldOclMember member = CheckedRoot(expression, context, reRaise, variableList) as TBoldOclMember;
			return member == null ? null : member.MemberMeta;
		}

		public bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise)
		{
			return ExpressionIsReadOnly(expression, context, reRaise, null);
		}

		/// <summary>
		/// False only for an expression that ends in a member that can be written (not derived,
		/// not read-only, of a single object).
		/// </summary>
		public bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			TBoldOclMember member = CheckedRoot(expression, context, reRaise, variableList) as TBoldOclMember;
			if (member == null || member.MemberMeta == null || member.MemberOf == null || member.MemberOf.OclType == null)
				return true;
			if (member.MemberOf.OclType.IsListType())
				return true;
			return member.MemberMeta.IsDerived && !member.MemberMeta.IsReverseDerived;
		}

		/// <summary>
		/// The type checked syntax tree (an OclNode); null or the error when it does not check.
		/// </summary>
		public object ExpressionParseTree(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			return CheckedRoot(expression, context, reRaise, variableList);
		}

		/// <summary>
		/// The syntax tree before the type check (an OclNode).
		/// </summary>
		public object ExpressionSyntacticParseTree(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			try
			{
				return OclParser.Parse(expression, new OclParserCoreBackend(m_Support.TypeSystem));
			}
			catch (EBoldOCLError e)
			{
				return RaiseOrNull(e, reRaise);
			}
		}

		/// <summary>
		/// The expression with every OCL-derived member replaced by its derivation (in the class
		/// the member is read from), recursively, so that it only reads stored members (OCL-PS
		/// can translate it). An expression without derived members comes back as the text of its
		/// tree. Null (or the error, when reRaise) when it does not check.
		/// </summary>
		public string ExpandDerivationsInExpression(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList)
		{
			OclNode root = CheckedRoot(expression, context, reRaise, variableList);
			return root == null ? null : new DerivationExpander(this, 0, null).Write(root);
		}

		/// <summary>
		/// As ExpandDerivationsInExpression; a closing orderBy, orderDescending or orderGeneric is
		/// cut off and given in orderexpression ("->orderBy(...)"), else orderexpression is "".
		/// </summary>
		public string ExpandDerivationsInExpressionExtractOrderBy(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList, out string orderexpression)
		{
			orderexpression = "";
			OclNode root = CheckedRoot(expression, context, reRaise, variableList);
			if (root == null)
				return null;
			TBoldOclIteration order = root as TBoldOclIteration;
			if (order != null && IsOrdering(order.IteratorSpecifier))
			{
				string whole = new DerivationExpander(this, 0, null).Write(root);
				string source = new DerivationExpander(this, 0, null).Write(order.Args[0]);
				if (whole.StartsWith(source + "->", StringComparison.Ordinal))
				{
					orderexpression = whole.Substring(source.Length);
					return source;
				}
				return whole;
			}
			return new DerivationExpander(this, 0, null).Write(root);
		}

		private static bool IsOrdering(TBoldOCLIteratorSpecifier specifier)
		{
			return specifier == TBoldOCLIteratorSpecifier.OclOrderBy || specifier == TBoldOCLIteratorSpecifier.OclOrderDescending
				|| specifier == TBoldOCLIteratorSpecifier.OclOrderGeneric;
		}

		/// <summary>
		/// Writes a checked tree as text, putting the derivation of each OCL-derived member in its
		/// place with self standing for the member's source (on a list source, inside a collect).
		/// </summary>
		private sealed class DerivationExpander : OclTextWriter
		{
			private const int MaxDepth = 16;
			private readonly OclTypeServiceBase m_Service;
			private readonly int m_Depth;
			private readonly string m_SelfText;

			public DerivationExpander(OclTypeServiceBase service, int depth, string selfText)
			{
				m_Service = service;
				m_Depth = depth;
				m_SelfText = selfText;
			}

			protected override string Variable(TBoldOclVariableReference reference)
			{
				if (m_SelfText != null && string.Equals(reference.VariableName, "self", StringComparison.OrdinalIgnoreCase))
					return m_SelfText;
				return base.Variable(reference);
			}

			protected override string Member(TBoldOclMember member)
			{
				IStructuralFeature feature = member.MemberMeta;
				if (feature == null || !feature.IsDerived || member.Qualifier != null || member.MemberOf == null
					|| member.MemberOf.OclType == null || m_Depth >= MaxDepth)
					return base.Member(member);
				IOclType sourceType = member.MemberOf.OclType;
				bool onList = sourceType.IsListType();
				IClass owner = (onList ? sourceType.ElementType : sourceType).UMLType as IClass;
				string derivation = owner == null ? null : owner.GetDerivationOcl(feature);
				if (string.IsNullOrEmpty(derivation))
					return base.Member(member);
				OclNode derived = m_Service.CheckedRoot(derivation, owner, true, null);
				string source = SourceText(member.MemberOf);
				if (!onList)
					return "(" + new DerivationExpander(m_Service, m_Depth + 1, source).Write(derived) + ")";
				string loopVariable = "expanded" + m_Depth.ToString(CultureInfo.InvariantCulture);
				return source + "->collect(" + loopVariable + " | " + new DerivationExpander(m_Service, m_Depth + 1, loopVariable).Write(derived) + ")";
			}
		}

		/// <summary>
		/// The expressions used so far with how often each was evaluated or checked, one a line.
		/// </summary>
		public StringBuilder GetOCLUsageReport()
		{
			StringBuilder result = new StringBuilder();
			lock (m_Cache)
			{
				foreach (KeyValuePair<string, int> usage in m_Usage)
				{
					string[] parts = usage.Key.Split('\u0001');
					result.Append(usage.Value.ToString(CultureInfo.InvariantCulture)).Append('\t').Append(parts[0]);
					if (parts.Length > 1 && parts[1].Length > 0)
						result.Append("\t(").Append(parts[1].Split('#')[0]).Append(')');
					result.AppendLine();
				}
			}
			return result;
		}

		#endregion
	}
}
