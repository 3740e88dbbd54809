/*
 * Resolves a parsed SQL node tree against the persistence mappers by visiting it, external
 * variables first and then the root. Type nodes and variable bindings take object mappers from the
 * system mapper by index. Members take their member mapper and, for links, the other end's object
 * mapper. Operations and iterations look up their symbol, which derives the node's result mapper
 * from the already resolved arguments. Literals are left as they are, except that an operation may
 * swap an enum literal for a string literal.
 */
using System;
using BoldSqlNodes;
using BoldSqlSymbols;
using Eco.Persistence.Impl;

namespace BoldSqlNodesResolver
	{
	#region TBoldSqlNodeResolver
	public class TBoldSqlNodeResolver: TBoldSqlNodeVisitor
		{
		#region Private variables
		private SystemPersistenceMapper fSystemMapper = null;
		private TBoldSqlNode fRootNode = null;
		private TBoldSqlNodeList fExternalVariables = null;
		#endregion
	
		#region Constructor
		public TBoldSqlNodeResolver(SystemPersistenceMapper SystemMapper, TBoldSqlNode RootNode, TBoldSqlNodeList ExternalVariables)
			{
			fRootNode = RootNode;
			fExternalVariables = ExternalVariables;
			fSystemMapper = SystemMapper;
			}
		#endregion

		#region Public methods
		/// <summary>
		/// External variables are visited before the root so that their bindings already carry
		/// mappers when references inside the tree are resolved.
		/// </summary>
		public void Execute()
			{
			if (fExternalVariables != null)
				{
				for (int i = 0; i < fExternalVariables.Count; i++)
					{
					fExternalVariables[i].AcceptVisitor(this);
					}
				}
			if (fRootNode != null)
				{
				fRootNode.AcceptVisitor(this);
				}
			}
		#endregion

		#region TBoldSqlNodeVisitor stuff
		override public void VisitTBoldSqlDateLiteral(TBoldSqlDateLiteral N)
			{
			}

		override public void VisitTBoldSqlEnumLiteral(TBoldSqlEnumLiteral N)
			{
			}

		override public void VisitTBoldSqlFloatLiteral(TBoldSqlFloatLiteral N)
			{
			}

		override public void VisitTBoldSqlIntLiteral(TBoldSqlIntLiteral N)
			{
			}

		/// <summary>
		/// The first argument is resolved before the symbol derives the mapper, and the loop
		/// variable receives that mapper before the remaining arguments are visited, so they see a
		/// resolved loop variable.
		/// </summary>
		override public void VisitTBoldSqlIteration(TBoldSqlIteration N)
			{
			N.Args[0].AcceptVisitor(this);
			N.Symbol = TBoldSqlSymbols.FindSymbolByName(N.OperationName);
			N.ObjectMapper = N.Symbol.ResolveObjectMapper(N);
			N.LoopVar.ObjectMapper = N.ObjectMapper;
			N.LoopVar.AcceptVisitor(this);
			N.LoopVar.IsLoopVar = true;
			for (int i = 1; i < N.Args.Count; i++)
				{
				N.Args[i].AcceptVisitor(this);
				}
			}

		override public void VisitTBoldSqlListCoercion(TBoldSqlListCoercion N)
			{
			N.Child.AcceptVisitor(this);
			N.ObjectMapper = N.Child.ObjectMapper;
			}

		override public void VisitTBoldSqlLiteral(TBoldSqlLiteral N)
			{

			}

		/// <summary>
		/// The owner is resolved first because its ObjectMapper supplies the member mapper; for a
		/// link, the node's ObjectMapper becomes the other end's so navigation can continue from
		/// it.
		/// </summary>
		override public void VisitTBoldSqlMember(TBoldSqlMember N)
			{
			N.MemberOf.AcceptVisitor(this);
			N.MemberMapper = (N.MemberOf.ObjectMapper.MemberPersistenceMappers[N.MemberOf.ObjectMapper.MemberMapperIndexByMemberIndex(N.MemberIndex)]);
			if (N.MemberMapper is TBoldLinkDefaultMapper)
				{
				N.ObjectMapper = ((TBoldLinkDefaultMapper)(N.MemberMapper)).OtherEndObjectMapper;
				}
			}

		override public void VisitTBoldSqlNode(TBoldSqlNode N)
			{
			}

		override public void VisitTBoldSqlOperation(TBoldSqlOperation N)
			{
			// Exact type check: subclasses of TBoldSqlOperation are left unresolved by this
			// method.
			if (N.GetType().Equals(typeof(TBoldSqlOperation)))
				{
				N.Symbol = TBoldSqlSymbols.FindSymbolByName(N.OperationName);
				N.Args.TraverseList(this);
				// Runs after the arguments are visited, because it needs their member mappers.
				StoredEnumLiterals(N);
				// Marks direct arguments that are the same operation with ParentIsSameOperation.
				for (int i = 0; i < N.Args.Count; i++)
					{
					if (N.Args[i] is TBoldSqlOperation)
						{
						if (((TBoldSqlOperation)(N.Args[i])).OperationName == N.OperationName)
							{
							((TBoldSqlOperation)(N.Args[i])).ParentIsSameOperation = true;
							}
						}
					}
				N.ObjectMapper = N.Symbol.ResolveObjectMapper(N);
				}
			}

		/// <summary>
		/// An enumeration literal beside an attribute is the value the attribute's mapper stores:
		/// the literal's name for a string mapping (GenericEnumAsVarChar), else its number.
		/// </summary>
		private static void StoredEnumLiterals(TBoldSqlOperation N)
			{
			for (int i = 0; i < N.Args.Count; i++)
				{
				TBoldSqlEnumLiteral literal = N.Args[i] as TBoldSqlEnumLiteral;
				for (int j = 0; literal != null && j < N.Args.Count; j++)
					{
					TBoldSqlMember member = N.Args[j] as TBoldSqlMember;
					TBoldGenericSingleColumnAttributeMapper attribute = member == null ? null : member.MemberMapper as TBoldGenericSingleColumnAttributeMapper;
					Type enumType = attribute == null ? null : Eco.Support.TypeSupport.StripNullable(attribute.ContentType);
					if (enumType != null && enumType.IsEnum && attribute.Mapping is Eco.Persistence.Default.AbstractStringSingleColumnAttribute)
						{
						// Enum.ToObject(...).ToString() gives the member name, or the number as
						// text if no member has that value; for example, Intvalue 2 of an enum
						// whose value 2 is named Red becomes the string literal "Red". The break
						// keeps only the first matching attribute.
						N.Args[i] = new TBoldSqlStrLiteral(literal.Position, Enum.ToObject(enumType, literal.Intvalue).ToString());
						break;
						}
					}
				}
			}

		override public void VisitTBoldSqlStrLiteral(TBoldSqlStrLiteral N)
			{
			}

		override public void VisitTBoldSqlTimeLiteral(TBoldSqlTimeLiteral N)
			{
			}

		override public void VisitTBoldSqlTypeNode(TBoldSqlTypeNode N)
			{
			// TopSortedIndex -1 means no class, so the node gets no object mapper.
			if (N.TopSortedIndex != -1)
				N.ObjectMapper = (fSystemMapper.ObjectPersistenceMappers[N.TopSortedIndex]);
			else N.ObjectMapper = null;
			}

		override public void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N)
			{
			// An already assigned mapper is kept, and ClassId -1 leaves the binding without one.
			if ((!N.HasObjectMapper) && (N.ClassId != -1))
				{
				N.ObjectMapper = (fSystemMapper.ObjectPersistenceMappers[N.ClassId]);
				}
			}

		override public void VisitTBoldSqlVariableReference(TBoldSqlVariableReference N)
			{
			// Each visited reference increments the binding's count, and the node stores the count
			// at that moment, so the first reference holds 1, the second 2, and so on.
			N.VariableBinding.AddRef();
			N.RefCount = N.VariableBinding.RefCount;
			}
		#endregion
		}
	#endregion
	}


namespace BoldSqlNodesResolver.Units
	{
	public class BoldSqlNodesResolver
		{

		}
	}
