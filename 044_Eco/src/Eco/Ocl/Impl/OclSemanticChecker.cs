using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.FrameworkImpl.Ocl;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The type check of a parsed OCL expression, run before it is evaluated. It resolves the
	/// names (variables of the environment, self, members of the implicit variable, type names),
	/// gives every node its OclType, sets the feature of every member and the installed
	/// operation (Symbol) of every operation and iteration, and puts a list coercion where a
	/// single value is used as a list. Nodes may be replaced, so Check returns the new root.
	/// Errors are EBoldOCLAbort with the message "position:text".
	/// </summary>
	public class OclSemanticChecker
	{
		private readonly OclSupport m_Support;
		private readonly Dictionary<string, List<IOclOperation>> m_Operations =
			new Dictionary<string, List<IOclOperation>>(StringComparer.OrdinalIgnoreCase);
		private OclEnvironment m_Env;

		/// <summary>
		/// The signature of an operation for help texts: "name(param: Type, ...): Result", the
		/// first parameter being the value the operation is called on; repeatable parameters end
		/// with "...".
		/// </summary>
		public static string OperationHelpString(IOclOperation operation)
		{
			StringBuilder sb = new StringBuilder(operation.Name).Append('(');
			IOclType[] formals = operation.FormalParameters ?? new IOclType[0];
			for (int i = 0; i < formals.Length; i++)
			{
				if (i > 0)
					sb.Append(", ");
				string name = operation.NameOfParameters != null && i < operation.NameOfParameters.Length ? operation.NameOfParameters[i] : null;
				if (!string.IsNullOrEmpty(name))
					sb.Append(name).Append(": ");
				sb.Append(formals[i] == null ? "?" : formals[i].Name());
			}
			if (operation.RepeatParameters > 0)
				sb.Append(", ...");
			sb.Append(')');
			if (operation.ResultType != null)
				sb.Append(": ").Append(operation.ResultType.Name());
			return sb.ToString();
		}

		/// <summary>
		/// <paramref name="operations"/> are the operations expressions may call, as installed in
		/// the type service.
		/// </summary>
		public OclSemanticChecker(OclSupport support, IEnumerable<IOclOperation> operations)
		{
			if (support == null)
				throw new ArgumentNullException("support");
			m_Support = support;
			if (operations != null)
			{
				foreach (IOclOperation operation in operations)
				{
					if (operation == null || string.IsNullOrEmpty(operation.Name))
						continue;
					List<IOclOperation> list;
					if (!m_Operations.TryGetValue(operation.Name, out list))
					{
						list = new List<IOclOperation>();
						m_Operations.Add(operation.Name, list);
					}
					list.Add(operation);
				}
			}
		}

		/// <summary>
		/// Type checks the tree in the environment (which holds self and the external variables)
		/// and returns its root, which may be a new node.
		/// </summary>
		public OclNode Check(OclNode root, OclEnvironment env)
		{
			if (root == null)
				throw new ArgumentNullException("root");
			m_Env = env ?? new OclEnvironment(null);
			return Typed(CheckNode(root));
		}

		private OclNode CheckNode(OclNode node)
		{
			if (node is TBoldOclIteration)
				return CheckIteration((TBoldOclIteration)node);
			if (node is TBoldOclLetOperation)
				return CheckLet((TBoldOclLetOperation)node);
			if (node is OclOperationExpandedQualifier)
				return CheckQualified((OclOperationExpandedQualifier)node);
			if (node is OclOperation)
				return CheckOperation((OclOperation)node);
			if (node is TBoldOclMember)
				return CheckMember((TBoldOclMember)node);
			if (node is OclTypeNode)
				return CheckTypeNode((OclTypeNode)node);
			if (node is TBoldOclVariableReference)
			{
				TBoldOclVariableReference reference = (TBoldOclVariableReference)node;
				if (reference.VariableBinding == null)
					throw Error(node.Position, "Unknown variable " + reference.VariableName);
				reference.OclType = reference.VariableBinding.OclType ?? m_Support.ObjectType;
				return reference;
			}
			if (node is OclListCoercion)
			{
				OclListCoercion coercion = (OclListCoercion)node;
				coercion.Child = CheckNode(coercion.Child);
				coercion.OclType = ListTypeOf(coercion.Child.OclType, coercion.Position);
				return coercion;
			}
			if (node is TBoldOClCollectionLiteral)
				return CheckCollectionLiteral((TBoldOClCollectionLiteral)node);
			if (node is TBoldOclStrLiteral)
				node.OclType = m_Support.StringType;
			else if (node is TBoldOclIntLiteral)
				node.OclType = m_Support.IntegerType;
			else if (node is TBoldOclNumericLiteral)
				node.OclType = m_Support.RealType;
			else if (node is TBoldOclDateLiteral)
				node.OclType = m_Support.DateTimeType;
			else if (node is TBoldOclTimeLiteral)
				node.OclType = m_Support.TimeSpanType;
			else if (node is TBoldOclTypedEnumLiteral)
				node.OclType = m_Support.GetOclTypeFor(((TBoldOclTypedEnumLiteral)node).EnumType);
			else if (node is TBoldOclNamedEnumLiteral)
				node.OclType = null; // given by the value it is used with, see ResolveNamedEnum
			else
				throw Error(node.Position, "Unexpected node " + node.GetType().Name);
			return node;
		}

		#region names and members

		private TBoldOclVariableReference MakeReference(OclVariableBinding binding, int position)
		{
			TBoldOclVariableReference result = new TBoldOclVariableReference();
			result.VariableBinding = binding;
			result.VariableName = binding.VariableName;
			result.Position = position;
			result.OclType = binding.OclType ?? m_Support.ObjectType;
			return result;
		}

		/// <summary>
		/// The node a name written alone refers to the members of: the innermost loop variable,
		/// else self.
		/// </summary>
		private TBoldOclVariableReference ImplicitReference(int position, string forName)
		{
			OclVariableBinding binding = m_Env.CurrentImplicitVariable();
			if (binding == null && (string.Equals(forName, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(forName, "false", StringComparison.OrdinalIgnoreCase)))
			{
				// The literals true and false are the operations of those names, which need no
				// value to be called on: without self they get a nameless binding that holds none.
				binding = new OclVariableBinding();
				binding.VariableName = "";
				binding.OclType = m_Support.ObjectType;
			}
			if (binding == null)
				throw Error(position, "Unknown name " + forName + " (no self or loop variable)");
			return MakeReference(binding, position);
		}

		private OclNode CheckTypeNode(OclTypeNode node)
		{
			OclVariableBinding binding = m_Env.Lookup(node.TypeName);
			if (binding != null)
				return MakeReference(binding, node.Position);
			// A member of the implicit variable comes before a type of the same name (Book.Genre,
			// Book.Author); the type is taken where only a type fits, see TypeInstead.
			if (node.ClassifierValue == null && ImplicitMember(node.TypeName) != null)
				return ImplicitMemberNode(node);
			return CheckAsType(node);
		}

		private OclNode ImplicitMemberNode(OclTypeNode node)
		{
			TBoldOclMember member = new TBoldOclMember();
			member.MemberName = node.TypeName;
			member.Position = node.Position;
			return CheckMember(member);
		}

		/// <summary>
		/// The structural feature of the implicit variable (self or the loop variable) with the
		/// name, or null.
		/// </summary>
		private IStructuralFeature ImplicitMember(string name)
		{
			OclVariableBinding binding = m_Env.CurrentImplicitVariable();
			IOclType type = binding == null ? null : binding.OclType;
			if (type != null && type.IsListType())
				type = type.ElementType;
			IFeaturedType featured = type != null && type.HasUmlType() ? type.UMLType as IFeaturedType : null;
			return featured == null ? null : featured.AllStructuralFeatures.GetItemByName(name);
		}

		/// <summary>
		/// The classifier of a name that was written alone and read as a member of the implicit
		/// variable, though it names a type too; null for any other node.
		/// </summary>
		private IClassifier TypeInstead(OclNode written, OclNode checkedNode)
		{
			OclTypeNode typeNode = written as OclTypeNode;
			if (typeNode == null || !(checkedNode is TBoldOclMember))
				return null;
			return m_Support.TypeSystem.GetClassifierByName(typeNode.TypeName);
		}

		private OclNode CheckAsType(OclTypeNode node)
		{
			IClassifier classifier = node.ClassifierValue ?? m_Support.TypeSystem.GetClassifierByName(node.TypeName);
			if (classifier != null)
			{
				node.ClassifierValue = classifier;
				node.OclType = m_Support.GetOclTypeFor(classifier);
				return node;
			}
			// A name that is neither a variable nor a type is a member of the implicit variable.
			return ImplicitMemberNode(node);
		}

		private OclNode CheckMember(TBoldOclMember node)
		{
			OclNode written = node.MemberOf;
			if (node.MemberOf == null)
			{
				OclVariableBinding binding = m_Env.Lookup(node.MemberName);
				if (binding != null)
					return MakeReference(binding, node.Position);
				if (node.MemberName == "self")
					throw Error(node.Position, "self is not defined here");
				node.MemberOf = ImplicitReference(node.Position, node.MemberName);
			}
			else
				node.MemberOf = Typed(CheckNode(node.MemberOf));

			IOclType ofType = node.MemberOf.OclType;
			IStructuralFeature feature = null;
			if (!node.MemberOf.IsTypeNode && ofType != null)
			{
				IOclType ownerType = ofType.IsListType() ? ofType.ElementType : ofType;
				IFeaturedType featured = ownerType != null && ownerType.HasUmlType() ? ownerType.UMLType as IFeaturedType : null;
				if (featured != null)
					feature = featured.AllStructuralFeatures.GetItemByName(node.MemberName);
			}
			if (feature == null && TypeInstead(written, node.MemberOf) is IEnumerationType)
			{
				// Genre.Fiction where self has a member Genre too: a literal of the enumeration.
				node.MemberOf = CheckAsType((OclTypeNode)written);
				ofType = node.MemberOf.OclType;
			}
			if (feature == null && node.MemberOf.IsTypeNode && ofType != null && ofType.UMLType is IEnumerationType
				&& !(IsOperationName(node.MemberName) && !HasLiteral((IEnumerationType)ofType.UMLType, node.MemberName)))
			{
				// Colour.Red: a literal of the enumeration.
				TBoldOclNamedEnumLiteral literal = new TBoldOclNamedEnumLiteral();
				literal.Name = node.MemberName;
				literal.Position = node.Position;
				return ResolveNamedEnum(literal, ofType);
			}
			if (feature == null)
			{
				// Not a feature: an operation without arguments written as x.name.
				OclOperation operation = new OclOperation();
				operation.OperationName = node.MemberName;
				operation.Position = node.Position;
				// A name that is a type too stays as written, for CheckOperation to choose (Author.allInstances).
				operation.Args.Add(TypeInstead(written, node.MemberOf) != null ? written : node.MemberOf);
				if (node.Qualifier != null)
					throw Error(node.Position, "Operations can not have qualifiers (" + node.MemberName + ")");
				return CheckOperation(operation);
			}

			node.MemberMeta = feature;
			node.MemberType = FeatureType(feature, node.Position);
			if (ofType.IsListType())
				node.OclType = node.MemberType.IsListType() ? node.MemberType : ListTypeOf(node.MemberType, node.Position);
			else
				node.OclType = node.MemberType;
			node.Resubscribe = node.MemberType.IsObjectType() || node.MemberType.IsObjectListType();
			if (node.Qualifier != null)
			{
				if (!(feature is IAssociationEnd))
					throw Error(node.Position, "Only roles may be qualified");
				for (int i = 0; i < node.Qualifier.Count(); i++)
					node.Qualifier[i] = CheckNode(node.Qualifier[i]);
				// A qualified multi role gives one object.
				if (node.MemberType.IsListType())
				{
					node.MemberType = node.MemberType.ElementType;
					node.OclType = ofType.IsListType() ? ListTypeOf(node.MemberType, node.Position) : node.MemberType;
				}
			}
			return node;
		}

		private bool IsOperationName(string name)
		{
			return m_Operations.ContainsKey(name);
		}

		private static bool HasLiteral(IEnumerationType enumeration, string name)
		{
			foreach (IEnumerationLiteral literal in enumeration.Literals)
				if (string.Equals(literal.Name, name, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		private OclNode CheckQualified(OclOperationExpandedQualifier node)
		{
			TBoldOclMember member = new TBoldOclMember();
			member.Position = node.Position;
			member.MemberName = node.RoleName;
			member.MemberOf = node.Args[0];
			member.Qualifier = new TBoldOclNodeList();
			for (int i = 1; i < node.Args.Count(); i++)
				member.Qualifier.Add(node.Args[i]);
			return CheckMember(member);
		}

		/// <summary>
		/// The OCL type of one value of the feature: a collection for association ends with
		/// upper multiplicity above one.
		/// </summary>
		private IOclType FeatureType(IStructuralFeature feature, int position)
		{
			IClassifier type = feature.Type_;
			if (type == null)
				throw Error(position, "Member " + feature.Name + " has no type");
			if (feature is IAssociationEnd && feature.Multiplicity != null && !feature.Multiplicity.IsSingle
				&& type.ClassifierType != ClassifierType.Collection)
				type = type.CollectionType;
			return m_Support.GetOclTypeFor(type);
		}

		#endregion

		#region literals

		private OclNode CheckCollectionLiteral(TBoldOClCollectionLiteral node)
		{
			IClassifier elementType = null;
			if (node.IsRange)
			{
				node.RangeStart = CheckNode(node.RangeStart);
				node.RangeStop = CheckNode(node.RangeStop);
				if (!Conforms(node.RangeStart.OclType, m_Support.IntegerType) || !Conforms(node.RangeStop.OclType, m_Support.IntegerType))
					throw Error(node.Position, "The ends of a range must be integers");
				elementType = m_Support.IntegerType.UMLType;
			}
			else
			{
				TBoldOclNodeList elements = node.Elements ?? new TBoldOclNodeList();
				node.Elements = elements;
				for (int i = 0; i < elements.Count(); i++)
				{
					elements[i] = CheckNode(elements[i]);
					IOclType type = elements[i].OclType;
					if (type == null || !type.HasUmlType())
						throw Error(elements[i].Position, "The type of this element is not known");
					elementType = elementType == null ? type.UMLType : elementType.LeastCommonType(type.UMLType);
					if (elementType == null)
						throw Error(elements[i].Position, "The elements of the collection have no common type");
				}
				if (elementType == null)
					elementType = m_Support.TypeSystem.PredefinedTypes.RootClassType;
			}
			node.OclType = m_Support.GetOclTypeFor(elementType.CollectionType);
			return node;
		}

		/// <summary>
		/// Turns a #Name literal into the literal of the enumeration it is used as.
		/// </summary>
		private OclNode ResolveNamedEnum(OclNode node, IOclType enumType)
		{
			TBoldOclNamedEnumLiteral named = node as TBoldOclNamedEnumLiteral;
			if (named != null && enumType == m_Support.StringType)
			{
				// a #Name where a string is taken (oclIsInState(#Active)): the name
				TBoldOclStrLiteral name = new TBoldOclStrLiteral();
				name.StrValue = named.Name;
				name.Position = named.Position;
				name.OclType = m_Support.StringType;
				return name;
			}
			if (named == null || enumType == null || !enumType.HasUmlType())
				return node;
			IEnumerationType enumeration = enumType.UMLType as IEnumerationType;
			if (enumeration == null)
				return node;
			foreach (IEnumerationLiteral literal in enumeration.Literals)
			{
				if (string.Equals(literal.Name, named.Name, StringComparison.OrdinalIgnoreCase))
				{
					TBoldOclTypedEnumLiteral result = new TBoldOclTypedEnumLiteral();
					result.EnumType = enumeration;
					result.EnumValue = literal;
					result.Position = named.Position;
					result.OclType = enumType;
					return result;
				}
			}
			throw Error(named.Position, string.Format(CultureInfo.InvariantCulture, "EnumName ({0}) not valid for {1}", named.Name, enumeration.Name));
		}

		private static OclNode EnumOfInteger(OclNode node, IOclType enumType)
		{
			TBoldOclIntLiteral integer = node as TBoldOclIntLiteral;
			IEnumerationType enumeration = integer != null && enumType != null && enumType.HasUmlType() ? enumType.UMLType as IEnumerationType : null;
			if (enumeration == null)
				return node;
			foreach (IEnumerationLiteral literal in enumeration.Literals)
			{
				if (literal.EnumValue != null && Convert.ToInt32(literal.EnumValue, CultureInfo.InvariantCulture) == integer.IntValue)
					return new TBoldOclTypedEnumLiteral { EnumType = enumeration, EnumValue = literal, Position = integer.Position, OclType = enumType };
			}
			return node;
		}

		#endregion

		#region operations

		private OclNode CheckLet(TBoldOclLetOperation node)
		{
			node.variableValue = Typed(CheckNode(node.variableValue));
			OclVariableBinding binding = node.variableBinding;
			binding.OclType = node.variableValue.OclType ?? m_Support.ObjectType;
			binding.IsLetVariable = true;
			m_Env.PushBinding(binding);
			try
			{
				node.Args[0] = CheckNode(node.Args[0]);
			}
			finally
			{
				m_Env.popBinding();
			}
			node.Symbol = FindByName(node.OperationName, node.Position);
			node.OclType = node.Args[0].OclType;
			return node;
		}

		private OclNode CheckIteration(TBoldOclIteration node)
		{
			OclNode source = node.Args[0] ?? ImplicitReference(node.Position, node.OperationName);
			source = CheckNode(source);
			if (source.IsTypeNode)
				throw Error(node.Position, "Cannot iterate over the type " + source.OclType.Name());
			if (source.OclType == null || !source.OclType.IsListType())
				source = Coerce(source);
			node.Args[0] = source;

			OclVariableBinding loopVar = node.LoopVar ?? new OclVariableBinding();
			node.LoopVar = loopVar;
			if (string.IsNullOrEmpty(loopVar.VariableName))
			{
				loopVar.VariableName = m_Env.MakeGenSymName();
				loopVar.Position = node.Position;
			}
			loopVar.IsLoopVar = true;
			loopVar.OclType = source.OclType.ElementType ?? m_Support.ObjectType;

			m_Env.PushBinding(loopVar);
			try
			{
				for (int i = 1; i < node.Args.Count(); i++)
					node.Args[i] = CheckNode(node.Args[i]);
			}
			finally
			{
				m_Env.popBinding();
			}
			for (int i = 1; i < node.Args.Count(); i++)
			{
				if (node.IteratorSpecifier != TBoldOCLIteratorSpecifier.OclOrderGeneric || i % 2 == 1)
					Typed(node.Args[i]);
			}
			if (node.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderGeneric)
			{
				// orderGeneric(key1, direction1, key2, direction2...): the directions are
				// OclSortDirection literals.
				for (int i = 2; i < node.Args.Count(); i += 2)
					node.Args[i] = ResolveNamedEnum(node.Args[i], m_Support.OclSortDirection);
			}

			node.Symbol = FindIterator(node);
			switch (node.IteratorSpecifier)
			{
				case TBoldOCLIteratorSpecifier.OclSelect:
				case TBoldOCLIteratorSpecifier.OclReject:
					RequireBoolean(node);
					node.OclType = source.OclType;
					break;
				case TBoldOCLIteratorSpecifier.OclExists:
				case TBoldOCLIteratorSpecifier.OclForAll:
					RequireBoolean(node);
					node.OclType = m_Support.BooleanType;
					break;
				case TBoldOCLIteratorSpecifier.OclUnique:
					node.OclType = m_Support.BooleanType;
					break;
				case TBoldOCLIteratorSpecifier.OclOrderBy:
				case TBoldOCLIteratorSpecifier.OclOrderDescending:
				case TBoldOCLIteratorSpecifier.OclOrderGeneric:
				case TBoldOCLIteratorSpecifier.OclForEach:
				case TBoldOCLIteratorSpecifier.OclDictionary:
					node.OclType = source.OclType;
					break;
				case TBoldOCLIteratorSpecifier.OclCollect:
					{
						if (node.Args.Count() > 2)
						{
							// collect(x | a, b, c): a list of tuples with the parts Part1, Part2, Part3
							List<IClassifier> parts = new List<IClassifier>();
							for (int i = 1; i < node.Args.Count(); i++)
							{
								if (node.Args[i].OclType == null || !node.Args[i].OclType.HasUmlType())
									throw Error(node.Args[i].Position, "The type of the collected expression is not known");
								parts.Add(node.Args[i].OclType.UMLType);
							}
							node.OclType = m_Support.GetOclTypeFor(Eco.UmlRt.Impl.UmlTupleType.For(m_Support.TypeSystem, parts).CollectionType);
							break;
						}
						IOclType bodyType = node.Args[1].OclType;
						if (bodyType == null || !bodyType.HasUmlType())
							throw Error(node.Args[1].Position, "The type of the collected expression is not known");
						node.OclType = bodyType.IsListType() ? bodyType : ListTypeOf(bodyType, node.Position);
						break;
					}
				default:
					node.OclType = ResultTypeOf(node);
					break;
			}
			return node;
		}

		private void RequireBoolean(TBoldOclIteration node)
		{
			if (node.Args.Count() != 2)
				throw Error(node.Position, node.OperationName + " takes one expression");
			if (!Conforms(node.Args[1].OclType, m_Support.BooleanType))
				throw Error(node.Args[1].Position, node.OperationName + " needs a Boolean expression");
		}

		private IOclOperation FindIterator(TBoldOclIteration node)
		{
			List<IOclOperation> candidates;
			if (!m_Operations.TryGetValue(node.OperationName, out candidates) || candidates.Count == 0)
				throw Error(node.Position, "Unknown operation " + node.OperationName);
			foreach (IOclOperation candidate in candidates)
			{
				if (CountFits(candidate, node.Args.Count()))
					return candidate;
			}
			return candidates[0];
		}

		private IOclOperation FindByName(string name, int position)
		{
			List<IOclOperation> candidates;
			if (!m_Operations.TryGetValue(name, out candidates) || candidates.Count == 0)
				throw Error(position, "Unknown operation " + name);
			return candidates[0];
		}

		private static readonly HashSet<string> TypeArgumentOperations = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
			{ "oclAsType", "safeCast", "oclIsKindOf", "oclIsTypeOf", "filterOnType" };

		private OclNode CheckOperation(OclOperation node)
		{
			if (node.Args.Count() > 0 && node.Args[0] == null)
				node.Args[0] = ImplicitReference(node.Position, node.OperationName);
			OclNode[] written = new OclNode[node.Args.Count()];
			for (int i = 0; i < node.Args.Count(); i++)
			{
				written[i] = node.Args[i];
				node.Args[i] = CheckNode(node.Args[i]);
			}

			// The argument of a type operation (x.safeCast(Nesting)) is the type, also where the
			// implicit variable has a member of that name.
			for (int i = 1; i < written.Length && TypeArgumentOperations.Contains(node.OperationName); i++)
				if (TypeInstead(written[i], node.Args[i]) != null)
					node.Args[i] = CheckAsType((OclTypeNode)written[i]);

			// #Name literals take the enumeration of the other operand (x = #Red).
			if (node.Args.Count() == 2)
			{
				node.Args[0] = ResolveNamedEnum(node.Args[0], node.Args[1].OclType);
				node.Args[1] = ResolveNamedEnum(node.Args[1], node.Args[0].OclType);
				// An integer beside an enumeration is its literal of that value (LINQ writes
				// o.Status == Status.Paid as Status = 2).
				node.Args[0] = EnumOfInteger(node.Args[0], node.Args[1].OclType);
				node.Args[1] = EnumOfInteger(node.Args[1], node.Args[0].OclType);
			}

			List<IOclOperation> candidates;
			if (!m_Operations.TryGetValue(node.OperationName, out candidates) || candidates.Count == 0)
			{
				IOclType sourceType = node.Args.Count() > 0 ? node.Args[0].OclType : null;
				if (sourceType != null)
					throw Error(node.Position, sourceType.Name() + " has no member or operation " + node.OperationName);
				throw Error(node.Position, "Unknown operation " + node.OperationName);
			}

			IOclOperation best = BestMatch(candidates, node);
			if (best == null)
			{
				// No operation takes a name that was read as a member: try it as the type it names
				// (Author.allInstances, oclIsKindOf(Author) where self has a member Author).
				bool retry = false;
				for (int i = 0; i < written.Length; i++)
				{
					if (TypeInstead(written[i], node.Args[i]) != null)
					{
						node.Args[i] = CheckAsType((OclTypeNode)written[i]);
						retry = true;
					}
				}
				if (retry)
					best = BestMatch(candidates, node);
			}
			if (best == null)
				throw Error(node.Position, "No operation " + node.OperationName + " takes " + ArgumentText(node));

			node.Symbol = best;
			for (int i = 0; i < node.Args.Count(); i++)
			{
				IOclType formal = Formal(best, i);
				node.Args[i] = ResolveNamedEnum(node.Args[i], formal);
				OclNode arg = node.Args[i];
				if (formal != null && formal.IsListType() && !arg.IsTypeNode && arg.OclType != null && !arg.OclType.IsListType())
					node.Args[i] = Coerce(arg);
				else if (arg.OclType == null)
					throw Error(arg.Position, "The type of this value is not known");
			}
			if (string.Equals(node.OperationName, "if", StringComparison.OrdinalIgnoreCase) && node.Args.Count() == 3)
				node.OclType = CommonType(node.Args[1].OclType, node.Args[2].OclType, node.Position);
			else
				node.OclType = ResultTypeOf(node);
			return node;
		}

		private IOclOperation BestMatch(List<IOclOperation> candidates, OclOperation node)
		{
			IOclOperation best = null;
			int bestScore = int.MaxValue;
			foreach (IOclOperation candidate in candidates)
			{
				int score = MatchScore(candidate, node);
				if (score >= 0 && score < bestScore)
				{
					best = candidate;
					bestScore = score;
				}
			}
			return best;
		}

		/// <summary>
		/// The result type of the call: the declared one, else the one the operation works out
		/// from the typed arguments.
		/// </summary>
		private IOclType ResultTypeOf(OclOperation node)
		{
			IOclType result = node.Symbol.ResultType;
			if (result == null)
			{
				OclOperationBase operation = node.Symbol as OclOperationBase;
				if (operation != null)
				{
					TBoldOclSymbolParameters parameters = new TBoldOclSymbolParameters();
					for (int i = 0; i < node.Args.Count(); i++)
						parameters.Values[i] = node.Args[i];
					parameters.ParamCount = node.Args.Count();
					parameters.Result = node;
					parameters.Pos = node.Position;
					result = operation.CalculateReturnType(parameters);
				}
			}
			if (result == null)
				throw Error(node.Position, "The result type of " + node.OperationName + " can not be determined");
			return result;
		}

		private static bool CountFits(IOclOperation operation, int argCount)
		{
			int formalCount = operation.FormalParameters.Length;
			if (argCount == formalCount)
				return true;
			int repeat = operation.RepeatParameters;
			return repeat > 0 && argCount > formalCount && (argCount - formalCount) % repeat == 0;
		}

		private static IOclType Formal(IOclOperation operation, int argIndex)
		{
			int index = BoldOclSemantics.Units.BoldOclSemantics.GetFormArgIndex(argIndex, operation);
			return index >= 0 && index < operation.FormalParameters.Length ? operation.FormalParameters[index] : null;
		}

		/// <summary>
		/// How well the arguments fit the operation: 0 for exact types, higher for conversions,
		/// -1 when they do not fit.
		/// </summary>
		private int MatchScore(IOclOperation operation, OclOperation node)
		{
			int argCount = node.Args.Count();
			if (!CountFits(operation, argCount))
				return -1;
			int score = 0;
			for (int i = 0; i < argCount; i++)
			{
				OclNode arg = node.Args[i];
				IOclType formal = Formal(operation, i);
				if (i == 0 && (arg.IsTypeNode != operation.IsTypeOperation))
					return -1;
				if (arg.IsTypeNode)
				{
					score += i == 0 ? 0 : 2;
					continue;
				}
				if (formal == null || !formal.HasUmlType())
				{
					score += 3;
					continue;
				}
				IOclType actual = arg.OclType;
				if (actual == null)
				{
					// an unresolved #Name fits an enumeration parameter
					if (arg is TBoldOclNamedEnumLiteral && formal.UMLType is IEnumerationType)
						continue;
					if (arg is TBoldOclNamedEnumLiteral && formal == m_Support.StringType)
					{
						score += 1;
						continue;
					}
					return -1;
				}
				if (SameType(actual, formal))
					continue;
				if (Conforms(actual, formal))
				{
					score += 1;
					continue;
				}
				if (formal.IsListType() && !actual.IsListType() && ListConforms(actual, formal))
				{
					score += 2;
					continue;
				}
				return -1;
			}
			return score;
		}

		private static bool SameType(IOclType a, IOclType b)
		{
			return a.HasUmlType() && b.HasUmlType() && ReferenceEquals(a.UMLType, b.UMLType);
		}

		/// <summary>
		/// True when a value of type actual may be passed where formal is expected: formal takes
		/// any value, or the classifier conforms (integers also to real types).
		/// </summary>
		private bool Conforms(IOclType actual, IOclType formal)
		{
			if (formal == null || !formal.HasUmlType() || formal.UMLType == null)
				return true;
			if (actual == null || !actual.HasUmlType() || actual.UMLType == null)
				return false;
			IClassifier a = actual.UMLType;
			IClassifier f = formal.UMLType;
			if (ReferenceEquals(a, f))
				return true;
			bool aIsList = a.ClassifierType == ClassifierType.Collection;
			bool fIsList = f.ClassifierType == ClassifierType.Collection;
			if (aIsList != fIsList)
				return false;
			if (fIsList)
			{
				// A collection without element type (Collection()) takes any list.
				IClassifier fe = ((ICollectionType)f).ElementType;
				IClassifier ae = ((ICollectionType)a).ElementType;
				if (fe == null || IsAnyClass(fe))
					return true;
				return ae != null && (ae.ConformsTo(fe) || NumericWidens(ae, fe));
			}
			if (a.ConformsTo(f))
				return true;
			if (IsAnyClass(f) && a.ClassifierType == ClassifierType.Class)
				return true;
			return NumericWidens(a, f);
		}

		private bool ListConforms(IOclType single, IOclType formalList)
		{
			IOclType elementType = formalList.ElementType;
			return elementType == null || !elementType.HasUmlType() || IsAnyClass(elementType.UMLType) || Conforms(single, elementType);
		}

		private bool IsAnyClass(IClassifier classifier)
		{
			return ReferenceEquals(classifier, m_Support.TypeSystem.PredefinedTypes.RootClassType);
		}

		private static bool NumericWidens(IClassifier from, IClassifier to)
		{
			Type f = StripNullable(from.ObjectType);
			Type t = StripNullable(to.ObjectType);
			if (f == null || t == null)
				return false;
			bool fromInteger = f == typeof(byte) || f == typeof(sbyte) || f == typeof(short) || f == typeof(ushort) ||
				f == typeof(int) || f == typeof(uint) || f == typeof(long) || f == typeof(ulong);
			bool toNumber = t == typeof(short) || t == typeof(int) || t == typeof(long) || t == typeof(float) ||
				t == typeof(double) || t == typeof(decimal);
			bool fromReal = f == typeof(float) || f == typeof(double) || f == typeof(decimal);
			bool toReal = t == typeof(float) || t == typeof(double) || t == typeof(decimal);
			return (fromInteger && toNumber) || (fromReal && toReal);
		}

		private static Type StripNullable(Type type)
		{
			if (type == null)
				return null;
			return Nullable.GetUnderlyingType(type) ?? type;
		}

		/// <summary>
		/// The type of both branches of an if: the least common type of the two.
		/// </summary>
		private IOclType CommonType(IOclType a, IOclType b, int position)
		{
			if (a == null || !a.HasUmlType())
				return b ?? m_Support.ObjectType;
			if (b == null || !b.HasUmlType())
				return a;
			if (Conforms(b, a))
				return a;
			if (Conforms(a, b))
				return b;
			IClassifier common = a.UMLType.LeastCommonType(b.UMLType);
			if (common == null)
				throw Error(position, string.Format(CultureInfo.InvariantCulture, "Types {0} and {1} do not conform", a.Name(), b.Name()));
			return m_Support.GetOclTypeFor(common);
		}

		#endregion

		#region helpers

		/// <summary>
		/// The node, when its type is known (an enumeration literal written as #Name alone has
		/// none).
		/// </summary>
		private static OclNode Typed(OclNode node)
		{
			if (node.OclType == null)
				throw Error(node.Position, "The type of this expression can not be determined");
			return node;
		}

		private OclNode Coerce(OclNode node)
		{
			OclListCoercion coercion = new OclListCoercion(node);
			coercion.OclType = ListTypeOf(node.OclType, node.Position);
			return coercion;
		}

		private IOclType ListTypeOf(IOclType elementType, int position)
		{
			if (elementType == null || !elementType.HasUmlType() || elementType.UMLType == null)
				throw Error(position, "A list of this value can not be made: its type is not known");
			if (elementType.IsListType())
				return elementType;
			ICollectionType collectionType = elementType.UMLType.CollectionType;
			if (collectionType == null)
				throw Error(position, "There is no list type of " + elementType.Name());
			return m_Support.GetOclTypeFor(collectionType);
		}

		private static string ArgumentText(OclOperation node)
		{
			StringBuilder result = new StringBuilder("(");
			for (int i = 0; i < node.Args.Count(); i++)
			{
				if (i > 0)
					result.Append(", ");
				IOclType type = node.Args[i].OclType;
				result.Append(type == null ? "?" : type.Name());
			}
			return result.Append(")").ToString();
		}

		private static EBoldOCLAbort Error(int position, string message)
		{
			return EBoldOCLAbort.CreateFmt("{0}:{1}", new object[] { position, message });
		}

		#endregion
	}
}
