/*
 * Translates a LINQ expression tree over modelled objects into an OCL syntax tree and runs it,
 * either as a persistence-layer query or by evaluating the OCL in memory.
 * InterpretExpressionAndInitOcl builds a fresh OCL environment and operation table. WalkExpression
 * then recurses over the tree and hands method calls, members, constants and operators to builders
 * that emit operation, iteration, member and variable-reference nodes. Lambda parameters are tied
 * to the loop variable pushed by the enclosing iterator, and captured C# values become constant
 * bindings with unique names. Outermost Skip, Take, First and Single calls emit no nodes; they set
 * StartAt, MaxFetch and the delist flags, which InternalExecute applies after the walk when
 * fetching or slicing the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Support;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;

namespace Eco.Linq
{
    /// <summary>
    /// Acts as the IQueryProvider behind EcoQuery and as the IEcoQuery source that other providers
    /// ask for a root node. Its fields hold the state of the translation most recently run on the
    /// instance.
    /// </summary>
    public class EcoQueryProvider<T> : IQueryProvider, IEcoQuery
    {
        /// <summary>
        /// Class whose allInstances forms the query root when no list or object source is given. It
        /// is null after the list and object constructors; GetSourceNode then falls back to T, and
        /// derivation expansion gets no context classifier.
        /// </summary>
        private Type _roottype;
        private readonly IEcoServiceProvider serviceProvider;
        /// <summary>
        /// When set, GetSourceNode binds this list as a constant built from the name "root" instead
        /// of querying allInstances.
        /// </summary>
        private readonly IObjectList listSource;
        /// <summary>
        /// When set, GetSourceNode binds this single object as the "root" constant, taking priority
        /// over listSource.
        /// </summary>
        private readonly IObject objectSource;
        /// <summary>
        /// Rebuilt by each InterpretExpressionAndInitOcl. It holds the true and false bindings, the
        /// constant bindings, and the stack of loop variables whose top is the implicit variable
        /// for a lambda.
        /// </summary>
        private OclEnvironment _env;
        /// <summary>
        /// Maps each lambda parameter to the loop variable that was current when its lambda was
        /// entered, so later ParameterExpression nodes resolve to that variable.
        /// </summary>
        private Dictionary<ParameterExpression, OclVariableBinding> _lambdaParameters;
        /// <summary>
        /// Installed OCL operations keyed by lower-cased name. It is null until the first
        /// interpretation, and while null both the symbol lookup and the operator check are
        /// skipped.
        /// </summary>
        private Dictionary<string, IOclOperation> _operations;
        /// <summary>
        /// Values already bound under generated constant names. The dictionary is not cleared
        /// between interpretations, so within one provider a given name always pairs with one
        /// value.
        /// </summary>
        private Dictionary<string, object> _uniqueConstants = new Dictionary<string, object>();
        /// <summary>
        /// OCL text of the last translation, replaced by the derivation-expanded text when
        /// expansion changes it.
        /// </summary>
        private string _resultingOclExpression;

        /// <summary>
        /// Root is every instance of T.
        /// </summary>
        public EcoQueryProvider(IEcoServiceProvider sp)
        {
            serviceProvider = sp;
            _roottype = typeof(T);
        }

        /// <summary>
        /// roottype may differ from T: CreateQuery passes the original root type along when Select
        /// changes the element type.
        /// </summary>
        public EcoQueryProvider(IEcoServiceProvider sp, Type roottype)
        {
            serviceProvider = sp;
            _roottype = roottype;
        }

        /// <summary>
        /// Queries over an existing list; the service provider comes from the list, and _roottype
        /// stays null.
        /// </summary>
        public EcoQueryProvider(IObjectList source)
        {
            serviceProvider = source.ServiceProvider;
            listSource = source;
        }

        /// <summary>
        /// Queries starting from one object; the service provider comes from the object, and
        /// _roottype stays null.
        /// </summary>
        public EcoQueryProvider(IObject source)
        {
            serviceProvider = source.ServiceProvider;
            objectSource = source;
        }

        /// <param name="expression"></param>
        /// <returns></returns>
        public IQueryable<S2> CreateQuery<S2>(Expression expression)
        {
            // Each derived query gets a fresh provider, so the paging and delist state a walk sets
            // lives on that query's own provider. The new provider receives the service provider,
            // the root type and the InPS flag.
            return new EcoQuery<S2>( // same type as result
                new EcoQueryProvider<S2>(serviceProvider, _roottype), // same type as result
                expression) { InPS = this.InPS }; // same type as result
        }

        /// <param name="expression"></param>
        /// <returns></returns>
        public IQueryable CreateQuery(Expression expression)
        {
            // Non-generic form; it keeps T as the element type of the new query.
            return new EcoQuery<T>(new EcoQueryProvider<T>(serviceProvider, _roottype), expression) { InPS = this.InPS };
        }

        public T2 Execute<T2>(Expression expression)
        {
            // The boxed result from InternalExecute is cast to the caller's requested result type.
            return (T2)(this.InternalExecute(expression));
        }

        public object Execute(Expression expression)
        {
            return InternalExecute(expression);
        }


        public string GetResultingOclExpression(Expression expression)
        {
            // Runs the whole translation, including the semantic check or derivation expansion and
            // any paging settings the walk stores on this instance, and returns only the OCL text.
            InterpretExpressionAndInitOcl(expression);
            return _resultingOclExpression;
        }

        /// <summary>
        /// Translates the expression, then fetches through persistence when InPS is set, or
        /// evaluates in memory otherwise. It applies StartAt, MaxFetch and the First/Single
        /// unwrapping, and returns a plain object, a list object or null.
        /// </summary>
        private object InternalExecute(Expression expression)
        {
            IElement result;
            // Must run before StartAt, MaxFetch and the delist flags are read below, because the
            // walk is what sets them.
            OclEntry tempOclEntry = InterpretExpressionAndInitOcl(expression);
            if (InPS)
            {
                // Converts the OCL entry into a persistence retrieve condition plus the type that
                // condition yields.
                var tempOclCondAndType =
                    ((serviceProvider.GetEcoService<IOclPsService>() as OclPsServiceImpl).CreateRetrieveCondition(
                        tempOclEntry, PsMode.EcoAbstract, false));
                // Paging is handed to the persistence service here, so the store applies StartAt
                // and MaxFetch and no slicing is done afterwards on this path.
                var found = serviceProvider.GetEcoService<IPersistenceService>().GetAllWithCondition(
                    tempOclCondAndType.Condition, MaxFetch, StartAt);
                // the objects as a list of the query's class, as the in-memory path gives them
                var resultClass = (tempOclCondAndType.ResultType is ICollectionType ? (tempOclCondAndType.ResultType as ICollectionType).ElementType : tempOclCondAndType.ResultType) as IClass;
                // The typed list lets callers receive the same list shape as the in-memory path.
                var typed = VariableFactory.CreateTypedObjectList(resultClass, false);
                foreach (IObject o in found)
                    typed.Add(o);
                result = typed;
            }
            else
            {
                // In-memory path: the OCL is evaluated directly against loaded objects.
                result = OclService.Evaluate(tempOclEntry);
                // Copying is needed only when paging was requested; with MaxFetch -1 and StartAt 0
                // the evaluated list is used as it is.
                if ((result is IObjectList) && ((MaxFetch != -1) || (StartAt != 0)))
                {
                    var tmpObjectList = (result as IObjectList);
                    var tmpReturnList = serviceProvider.GetEcoService<IVariableFactoryService>().CreateTypedObjectList(tmpObjectList.UmlClass, true);
                    int tmpCount = 0;
                    // Example: with 10 items, StartAt 2 and MaxFetch 3, indices 2, 3 and 4 are
                    // copied, and the loop breaks when tmpCount reaches 3.
                    for (int i = StartAt; i < tmpObjectList.Count; i++)
                    {
                        // MaxFetch -1 means no upper limit, so every remaining item is copied.
                        if (tmpCount < MaxFetch || MaxFetch == -1)
                            tmpReturnList.Add(tmpObjectList[i]);
                        else
                            break;
                        tmpCount++;
                    }

                    // This branch returns directly, so the shared unwrapping further down only
                    // sees persistence results and unpaged in-memory results.
                    if (this.DelistResultReturnFirst)
                    {
                        if (tmpReturnList.Count > 0)
                        {
                            // Single and SingleOrDefault set MaxFetch to 2, so a second item is
                            // enough to detect a non-unique result; First sets MaxFetch to 1.
                            if ((DelistResultReturnFirst_MustBeSingleResult && (tmpReturnList.Count > 1)))
                                throw new System.InvalidOperationException("Single operation returned more than 1");
                            // An empty list yields null here for all four operators, including
                            // First and Single.
                            return tmpReturnList[0].AsObject;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return tmpReturnList.AsObject;
                    }
                }
            }

            // Same First/Single unwrapping as the paged branch, applied to persistence results and
            // to unpaged evaluation results.
            if (this.DelistResultReturnFirst && result is IObjectList)
            {
                if ((result as IObjectList).Count > 0)
                {
                    if ((DelistResultReturnFirst_MustBeSingleResult && ((result as IObjectList).Count > 1)))
                        throw new System.InvalidOperationException("Single operation returned more than 1");
                    result = (result as IObjectList)[0];
                }
                else
                    result = null;
            }

            // AsObject turns the element back into the CLR value or object the caller expects.
            if (result != null)
                return result.AsObject;

            return null;
        }

        /// <summary>
        /// Defaults to true, so queries go to the persistence service unless a caller turns this
        /// off; CreateQuery copies it to derived queries.
        /// </summary>
        public bool InPS { get; set; } = true;

        public IEcoTypeSystem TypeSystem
        {
            // Type system used to map CLR types to modelled classifiers throughout the
            // translation.
            get { return serviceProvider.GetTypeSystemService().TypeSystem; }
        }

        public IVariableFactoryService VariableFactory
        {
            get
            {
                // Used to wrap constants and null values as elements and to build typed object
                // lists.
                return serviceProvider.GetEcoService<IVariableFactoryService>();
            }
        }

        private OclServiceImpl OclService
        {
            // The concrete implementation is required for ExpandDerivationsInExpression,
            // SemanticCheck and the installed operation list.
            get { return serviceProvider.GetEcoService<IOclService>() as OclServiceImpl; }
        }

        /// <summary>
        /// Supplies the root node when this provider's queryable appears as a constant in another
        /// expression tree. An object source wins over a list source, and without either the root
        /// is allInstances of the root type.
        /// </summary>
        OclNode IEcoQuery.GetSourceNode()
        {
            if (this.objectSource != null)
            {
                // addbinding is false, so this constant is referenced by the node but not added to
                // the environment. The name passes through the uniqueness step and becomes root1,
                // root2 and so on.
                var tempRef = CreateBindingReferencePair("root", this.objectSource, false);
                return tempRef;
            }
            else if (this.listSource != null)
            {
                var tempRef = CreateBindingReferencePair("root", this.listSource, false);
                return tempRef;
            }

            // The list and object constructors leave _roottype null, hence the fallback to T.
            Type t = _roottype;
            if (t == null)
                t = typeof(T);
            // The type node carries only the simple CLR name; the resolved classifier is attached
            // just below.
            OclTypeNode tON = new OclTypeNode(t.Name);
            var tempType = TypeSystem.GetClassifierByType(t);
            // Raised when the CLR type is not part of the EcoSpace's model, because allInstances
            // cannot be typed then.
            if (tempType == null)
                throw new System.Exception(t.Name + " is not found in the TypeSystem - Have you forgot to include the package in the EcoSpace?");
            tON.OclType = new OclTypeImpl(tempType);
            // Emits the equivalent of T.allInstances, with the type node as the single argument.
            OclOperation allInstancesOp = new OclOperation();
            allInstancesOp.OperationName = "allInstances";
            allInstancesOp.Args.Add(tON);
            LookUpAndSetSymbol(allInstancesOp);
            return allInstancesOp;
        }

        /// <summary>
        /// True when the node is a constant variable whose value is null and the compared
        /// expression can hold null, being nullable or a reference type. This lets x == null become
        /// isNull(x).
        /// </summary>
        private bool NullableAndNull(Expression expr, OclNode node)
        {
            var sourceExpressionIsNotAValueType = expr.Type != null && !expr.Type.IsValueType;
            bool result = node is TBoldOclVariableReference
                && (TypeSupport.IsNullable(expr.Type) || sourceExpressionIsNotAValueType)
                && (node as TBoldOclVariableReference).VariableBinding.IsConstant
                && (node as TBoldOclVariableReference).VariableBinding.Element.AsObject == null;
            return result;
        }

        private OclNode AddOclNot(OclNode node)
        {
            // Removes a double negation: wrapping not(x) returns x instead of not(not(x)).
            if ((node is OclOperation) && (node as OclOperation).Args.Count() == 1
                && (node as OclOperation).OperationName == "not")
                return (node as OclOperation).Args[0];
            var tempOp = new OclOperation();
            tempOp.OperationName = "not";
            tempOp.Args.Add(node);
            this.LookUpAndSetSymbol(tempOp);
            return tempOp;
        }


        /// <summary>
        /// Maps a C# cast or as-operator onto OCL. Lists become FilterOnType and single values
        /// become oclAsType. Conversions to Nullable types and to other value types leave the node
        /// unchanged.
        /// </summary>
        private OclNode AddOclFilterOnType(OclNode node, Type t)
        {
            // A conversion such as int to int? has no OCL counterpart, so the node is returned as
            // it is.
            if (TypeSupport.IsNullable(t))
            {
                t = TypeSupport.GetNullableParameterType(t);
                return node;
            }

            // Casts to non-class types, such as numeric widening, also need no OCL node.
            if (!(t.IsClass))
            {
                return node;
            }

            // On a collection the cast keeps only elements of the type, so FilterOnType is used
            // rather than a per-object cast.
            if (node.OclType.IsListType())
            {
                var tempOp = new OclOperation();
                tempOp.OperationName = "FilterOnType";
                LookUpAndSetSymbol(tempOp);
                tempOp.Args.Add(node);
                var tempType = new OclTypeNode(t.Name);
                tempOp.Args.Add(tempType);
                return tempOp;
            }
            else
            {
                var tempOp = new OclOperation();
                tempOp.OperationName = "oclAsType";
                LookUpAndSetSymbol(tempOp);
                tempOp.Args.Add(node);
                string typeName = t.Name;
                // A cast to System.Object is replaced by the first class in the type system,
                // because Object is not a modelled class name.
                if (typeName == "Object")
                {
                    typeName = TypeSystem.AllClasses[0].Name; 
                }
                var tempType = new OclTypeNode(typeName);
                tempOp.Args.Add(tempType);
                return tempOp;
            }
        }

        /// <summary>
        /// Entry point of the recursive translation. Binary nodes are handled here by walking both
        /// operands first, and every other node kind goes to WalkExpressionAllButBinary.
        /// parentexpression lets nested calls know what encloses them.
        /// </summary>
        private OclNode WalkExpression(Expression parentexpression, Expression expression, int recursedepth)
        {
            if (expression is BinaryExpression)
            {
                BinaryExpression be = expression as BinaryExpression;
                // Both operands get the binary expression as their parent; Skip and Take use the
                // parent to decide whether paging is allowed.
                OclNode left = WalkExpression(expression, (expression as BinaryExpression).Left, recursedepth + 1);
                OclNode right = WalkExpression(expression, (expression as BinaryExpression).Right, recursedepth + 1);

                return CreateOclBinaryNode(be, left, right);
            }
            return WalkExpressionAllButBinary(parentexpression, expression, recursedepth);
        }

        /// <summary>
        /// Dispatches on the node kind. Constants, lambdas, members, method calls, parameters, type
        /// tests and unary operators are translated; the other kinds listed raise
        /// InvalidOperationException.
        /// </summary>
        private OclNode WalkExpressionAllButBinary(Expression parentexpression, Expression expression, int recursedepth)
        {
            if (expression is ConditionalExpression)
                throw new InvalidOperationException("ECO LINQ: ConditionalExpression is not handled yet");

            if (expression is ConstantExpression)
            {
                ConstantExpression constExp = expression as ConstantExpression;
                // A nested queryable over an ECO provider contributes that provider's root node,
                // such as allInstances or a bound list, instead of a constant.
                IQueryable queryable = constExp.Value as IQueryable;
                if (queryable != null && queryable.Provider is IEcoQuery)
                    return (queryable.Provider as IEcoQuery).GetSourceNode();
                return CreateOclConstantNode(constExp);
            }

            if (expression is InvocationExpression)
                throw new InvalidOperationException("ECO LINQ: InvocationExpression is not handled yet");

            if (expression is LambdaExpression)
            {
                LambdaExpression lambdaExp = expression as LambdaExpression;
                // Two-parameter lambdas, such as an indexed Where, have no equivalent in an OCL
                // iterator.
                if (lambdaExp.Parameters.Count > 1)
                    throw new NotSupportedException("Lambda expressions with more than one parameter");
                // The lambda parameter is tied to the implicit variable, which is the loop
                // variable HandleIterator pushed just before walking its arguments.
                foreach (ParameterExpression param in lambdaExp.Parameters)
                    _lambdaParameters[param] = _env.CurrentImplicitVariable();
                return WalkExpression(parentexpression, lambdaExp.Body, recursedepth + 1);
            }

            if (expression is ListInitExpression)
                throw new InvalidOperationException("ECO LINQ: ListInitExpression is not handled yet");

            if (expression is MemberExpression)
            {
                MemberExpression memberExp = expression as MemberExpression;
                return CreateOclMemberNode(parentexpression, recursedepth, memberExp);
            }

            if (expression is MemberInitExpression)
                throw new InvalidOperationException("ECO LINQ: MemberInitExpression is not handled yet");

            if (expression is MethodCallExpression)
            {
                MethodCallExpression methodCallExp = expression as MethodCallExpression;
                return CreateOclMethodCallNode(parentexpression, recursedepth, methodCallExp);
            }

            if (expression is NewArrayExpression)
                throw new InvalidOperationException("ECO LINQ: NewArrayExpression is not handled ");

            if (expression is NewExpression)
                throw new InvalidOperationException("ECO LINQ: NewExpression is not handled ");

            if (expression is ParameterExpression)
            {
                ParameterExpression paramExp = expression as ParameterExpression;
                TBoldOclVariableReference varRef = new TBoldOclVariableReference();
                // Throws KeyNotFoundException if the parameter was never registered by an
                // enclosing lambda.
                varRef.VariableBinding = _lambdaParameters[paramExp];
                varRef.VariableName = varRef.VariableBinding.VariableName;
                return varRef;
            }

            // x is Foo becomes OclIsKindOf(x, Foo), matching Foo by simple type name.
            if (expression is TypeBinaryExpression)
            {
                TypeBinaryExpression typeBinExp = expression as TypeBinaryExpression;
                OclOperation isKindOf = new OclOperation();
                isKindOf.OperationName = "OclIsKindOf";
                isKindOf.Args.Add(WalkExpression(expression, typeBinExp.Expression, recursedepth + 1));
                OclTypeNode typeNode = new OclTypeNode(typeBinExp.TypeOperand.Name);
                isKindOf.Args.Add(typeNode);
                LookUpAndSetSymbol(isKindOf);
                return isKindOf;
            }

            if (expression is UnaryExpression)
            {
                UnaryExpression unaryExp = expression as UnaryExpression;
                // Unary operators with a method, meaning user-defined operators, are rejected,
                // except for conversions, which fall through to the Convert case.
                if (unaryExp.Method != null && unaryExp.NodeType != ExpressionType.Convert)
                    throw new InvalidOperationException("ECO LINQ: UnaryExpression with a method is not handled ");

                OclNode operand = WalkExpression(parentexpression, unaryExp.Operand, recursedepth + 1);
                switch (unaryExp.NodeType)
                {
                    case ExpressionType.Not:
                        operand = AddOclNot(operand);
                        break;
                    // Quote only wraps a lambda passed to a query operator, so the walked lambda
                    // body is used unchanged.
                    case ExpressionType.Quote:
                        break;
                    case ExpressionType.Convert:
                    case ExpressionType.TypeAs:
                        operand = AddOclFilterOnType(operand, unaryExp.Type);
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("ECO LINQ: Unhandled nodetype {0} in UnaryExpression", unaryExp.NodeType));
                }
                return operand;
            }

            throw new InvalidOperationException("ECO LINQ MISSED:" + expression.Type.Name);
        }

        /// <summary>
        /// Returns the value type of a field or property, the return type of a method or the
        /// handler type of an event; other member kinds raise ArgumentException.
        /// </summary>
        public static Type GetUnderlyingType(MemberInfo member)
        {
            switch (member.MemberType)
            {
                case MemberTypes.Event:
                    return ((EventInfo)member).EventHandlerType;
                case MemberTypes.Field:
                    return ((FieldInfo)member).FieldType;
                case MemberTypes.Method:
                    return ((MethodInfo)member).ReturnType;
                case MemberTypes.Property:
                    return ((PropertyInfo)member).PropertyType;
                default:
                    throw new ArgumentException("Input MemberInfo must be if type EventInfo, FieldInfo, MethodInfo, or PropertyInfo");
            }
        }

        /// <summary>
        /// Evaluates a captured C# value now. The owning expression, such as the compiler-generated
        /// closure object, is compiled and invoked, and the field or property is then read from it.
        /// Events and methods give null.
        /// </summary>
        public static object GetResolvedValue(MemberExpression memberexp)
        {
            if (memberexp.Member is EventInfo)
                return null;
            if (memberexp.Member is MethodInfo)
                return null;
            if (memberexp.Member is FieldInfo)
            {
                var tempMember = memberexp.Member as FieldInfo;
                object tempInstance = null;
                // A static member has no owning expression, so the value is read with a null
                // instance.
                if (memberexp.Expression != null)
                    tempInstance = Expression.Lambda(memberexp.Expression).Compile().DynamicInvoke();
                return tempMember.GetValue(tempInstance);
            }
            if (memberexp.Member is PropertyInfo)
            {
                var tempMember = memberexp.Member as PropertyInfo;
                object tempInstance = null;
                if (memberexp.Expression != null)
                    tempInstance = Expression.Lambda(memberexp.Expression).Compile().DynamicInvoke();
                return tempMember.GetValue(tempInstance, null);
            }
            throw new ArgumentException("Input MemberInfo must be if type EventInfo, FieldInfo, MethodInfo, or PropertyInfo");
        }

        /// <summary>
        /// Maps LINQ operators by method name onto OCL: Where to select, OrderBy and ThenBy to
        /// orderby, the descending forms to orderDescending, Select and SelectMany to collect.
        /// Paging, single-result, aggregate and set operators get special handling; anything else
        /// goes to HandleOperator under its own name.
        /// </summary>
        private OclNode CreateOclMethodCallNode(Expression parentexpression, int recursedepth, MethodCallExpression methodCallExp)
        {
            string op = methodCallExp.Method.Name;
            if (op == "Where")
            {
                return HandleIterator(parentexpression, methodCallExp, "select", TBoldOCLIteratorSpecifier.OclSelect);
            }
            // ThenBy emits a separate orderby iteration on the already ordered source, just as
            // OrderBy does.
            if ((op == "OrderBy") || (op == "ThenBy"))
            {
                return HandleIterator(parentexpression, methodCallExp, "orderby", TBoldOCLIteratorSpecifier.OclOrderBy);
            }
            if ((op == "OrderByDescending") || (op == "ThenByDescending"))
            {
                return HandleIterator(parentexpression, methodCallExp, "orderDescending", TBoldOCLIteratorSpecifier.OclOrderDescending);
            }
            if ((op == "Select") || (op == "SelectMany"))
            {
                return HandleIterator(parentexpression, methodCallExp, "collect", TBoldOCLIteratorSpecifier.OclCollect);
            }
            if (op == "Any")
            {
                return HandleAnyOrAll(parentexpression, methodCallExp, "Any");
            }
            if (op == "All")
            {
                return HandleAnyOrAll(parentexpression, methodCallExp, "All");
            }
            if (op == "Intersect")
            {
                return HandleIntersect(parentexpression, methodCallExp);
            }
            if (op == "Except")
            {
                return HandleExcept(parentexpression, methodCallExp);
            }
            if (op == "Contains")
            {
                return HandleContains(parentexpression, methodCallExp);
            }
            if ((op == "Take") || (op == "Skip"))
            {
                // Skip and Take are accepted only on the outermost calls with a constant count (a
                // Skip may sit directly under a Take, and either under Single/First), because they
                // become StartAt and MaxFetch for the whole result rather than nodes in the OCL tree.
                var parentCall = parentexpression as MethodCallExpression;
                // Example: q.Skip(10).Take(5) passes, because Take has no parent and Skip sits
                // directly under Take. q.Take(5).Skip(10) throws, because Take's parent is Skip.
                bool outerPaging = (parentexpression == null)
                    || ((parentCall != null) && ((op == "Skip" && parentCall.Method.Name == "Take")
                        || parentCall.Method.Name == "SingleOrDefault" || parentCall.Method.Name == "Single"
                        || parentCall.Method.Name == "First" || parentCall.Method.Name == "FirstOrDefault"));
                if (outerPaging && (methodCallExp.Arguments.Count == 2) && (methodCallExp.Arguments[1] is ConstantExpression))
                {
                    // The count is read from the constant at walk time; a count held in a captured
                    // variable arrives as a member access and is rejected.
                    int IntVal = (int)(methodCallExp.Arguments[1] as ConstantExpression).Value;
                    if (op == "Skip")
                        this.StartAt = IntVal;
                    else
                        this.MaxFetch = IntVal;
                }
                else
                    throw new Exception("currently only support Skip and Take on outer most list");
                // The source is walked with this call as its parent, so a Skip directly beneath a
                // Take is accepted.
                return WalkExpression(methodCallExp, methodCallExp.Arguments[0], recursedepth + 1);
            }
            if (op == "SingleOrDefault" || op == "Single" || op == "First" || op == "FirstOrDefault")
            {
                // Only the predicate-free overloads at the top of the tree are accepted; First(x
                // => ...) has two arguments and throws.
                if ((parentexpression == null) && (methodCallExp.Arguments.Count == 1))
                {
                    this.MaxFetch = 1;
                    this.DelistResultReturnFirst = true;
                    if (op == "SingleOrDefault" || op == "Single")
                    {
                        this.DelistResultReturnFirst_MustBeSingleResult = true;
                        // A fetch of two rows is enough to tell exactly one result from several.
                        this.MaxFetch = 2;
                    }
                }
                else
                    throw new Exception("currently only support SingleOrDefault/Single/First/FirstOrDefault on outer most list");
                return WalkExpression(methodCallExp, methodCallExp.Arguments[0], recursedepth + 1);
            }
            // Only the overloads with a selector land here, as
            // source->collect(selector)->minValue, maxValue or Sum. Without a selector the call
            // goes to HandleOperator under its C# name.
            if ((op == "Min" || op == "Max" || op == "Sum") && methodCallExp.Arguments.Count == 2)
            {
                OclNode iteration = HandleIterator(parentexpression, methodCallExp, "collect", TBoldOCLIteratorSpecifier.OclCollect);
                if (op == "Min")
                    op = "minValue";
                else if (op == "Max")
                    op = "maxValue";
                OclOperation minmaxsum = new OclOperation();
                // LookUpAndSetSymbol lower-cases the name, so Sum resolves to an installed
                // operation named sum.
                minmaxsum.OperationName = op;
                LookUpAndSetSymbol(minmaxsum);
                minmaxsum.Args.Add(iteration);
                return minmaxsum;
            }
            // OfType<X>() becomes FilterOnType(source, X), with X appended as a type node by
            // HandleOperatorWithOclOperator.
            if (op == "OfType")
            {
                return HandleOperatorWithOclOperator(parentexpression, methodCallExp, "FilterOnType");
            }

            return HandleOperator(parentexpression, methodCallExp);
        }

        /// <summary>
        /// Intersect becomes intersection over the walked source and the second sequence.
        /// </summary>
        private OclNode HandleIntersect(Expression parentexpression, MethodCallExpression methodCallExp)
        {
            OclOperation set = new OclOperation();
            set.OperationName = "intersection";
            for (int i = 0; i < methodCallExp.Arguments.Count; i++)
            {
                Expression exp = methodCallExp.Arguments[i];
                // Arguments are walked with depth 0 and this call's parent, so Skip or Take inside
                // an argument is judged against the outer parent.
                set.Args.Add(WalkExpression(parentexpression, exp, 0));
            }

            LookUpAndSetSymbol(set);
            return set;
        }

        /// <summary>
        /// Except becomes difference over the walked source and the second sequence.
        /// </summary>
        private OclNode HandleExcept(Expression parentexpression, MethodCallExpression methodCallExp)
        {
            OclOperation set = new OclOperation();
            set.OperationName = "difference";
            for (int i = 0; i < methodCallExp.Arguments.Count; i++)
            {
                Expression exp = methodCallExp.Arguments[i];
                set.Args.Add(WalkExpression(parentexpression, exp, 0));
            }
            LookUpAndSetSymbol(set);
            return set;
        }

        /// <summary>
        /// Rewrites Contains as an existence test: source-&gt;select(v | v = value)-&gt;notempty.
        /// It handles instance Contains on a collection, the static form over a
        /// Select/SelectMany/Any result, and the static form over a plain sequence.
        /// </summary>
        private OclNode HandleContains(Expression parentexpression, MethodCallExpression methodCallExp)
        {
            // Instance call, such as a List<T>.Contains(x) captured from C#: the collection is the
            // call's target object and the value is the single argument.
            if ((methodCallExp.Object != null) && (methodCallExp.Arguments.Count > 0))
            {
                TBoldOclIteration select = new TBoldOclIteration();
                select.IteratorSpecifier = TBoldOCLIteratorSpecifier.OclSelect;
                select.OperationName = "select";
                LookUpAndSetSymbol(select);
                OclVariableBinding lv = new OclVariableBinding();
                select.LoopVar = lv;
                lv.VariableName = _env.MakeGenSymName();
                // The loop variable gets the classifier of the searched value's type, so the
                // comparison is type-checked against it.
                lv.OclType = new OclTypeImpl(TypeSystem.GetClassifierByType(methodCallExp.Arguments[0].Type));
                lv.IsLoopVar = true;
                TBoldOclVariableReference lvRef = new TBoldOclVariableReference();
                lvRef.VariableName = lv.VariableName;
                lvRef.OclType = lv.OclType;
                OclOperation eq = new OclOperation();
                eq.OperationName = "=";
                eq.Args.Add(lvRef);
                // The searched value is walked before the loop variable is pushed, so it is
                // resolved outside the iteration.
                eq.Args.Add(WalkExpression(parentexpression, methodCallExp.Arguments[0], 0));
                LookUpAndSetSymbol(eq);
                // While the collection is walked, the loop variable is the implicit variable for
                // any lambda in it; the finally block keeps the stack balanced even when the walk
                // throws.
                _env.PushBinding(lv);
                try
                {
                    select.Args.Add(WalkExpression(parentexpression, methodCallExp.Object, 0));
                    select.Args.Add(eq);
                }
                finally
                {
                    _env.popBinding();
                }
                OclOperation notempty = new OclOperation();
                notempty.OperationName = "notempty";
                LookUpAndSetSymbol(notempty);
                notempty.Args.Add(select);
                return notempty;
            }
            // Static Enumerable.Contains(source, value) always has two arguments here.
            if (methodCallExp.Arguments.Count > 1)
            {
                //Case: list.Select().Contains(), list.SelectMany().Contains() and list.Any().Contains()
                if (methodCallExp.Arguments[0] is MethodCallExpression && (((methodCallExp.Arguments[0] as MethodCallExpression).Method.Name == "Select")
                    || ((methodCallExp.Arguments[0] as MethodCallExpression).Method.Name == "SelectMany")
                    || ((methodCallExp.Arguments[0] as MethodCallExpression).Method.Name == "Any")))
                {
                    var tempContainsExpression = methodCallExp.Arguments[0] as MethodCallExpression;
                    // The projection is built as a select instead of collect, so its body can be
                    // turned into a condition.
                    var containsWrapper = HandleIterator(parentexpression, tempContainsExpression, "select", TBoldOCLIteratorSpecifier.OclSelect) as TBoldOclIteration;
                    OclOperation opEqual = new OclOperation();
                    opEqual.OperationName = "=";
                    // Args[1] is the translated lambda body. Example: q.Select(p =>
                    // p.Name).Contains("x") becomes source->select(v | v.Name = 'x')->notempty.
                    opEqual.Args.Add(containsWrapper.Args[1]);
                    opEqual.Args.Add(WalkExpression(parentexpression, methodCallExp.Arguments[1], 0));
                    this.LookUpAndSetSymbol(opEqual);
                    containsWrapper.Args[1] = opEqual;
                    OclOperation notempty = new OclOperation();
                    notempty.OperationName = "notempty";
                    LookUpAndSetSymbol(notempty);
                    notempty.Args.Add(containsWrapper);
                    return notempty;
                }
                else
                {
                    //case list.Contains()
                    TBoldOclIteration select = new TBoldOclIteration();
                    // Plain sequence case: the same select with a generated loop variable as the
                    // instance form, with the value in Arguments[1] and the source in
                    // Arguments[0].
                    select.IteratorSpecifier = TBoldOCLIteratorSpecifier.OclSelect;
                    select.OperationName = "select";

                    LookUpAndSetSymbol(select);

                    OclVariableBinding lv = new OclVariableBinding();
                    select.LoopVar = lv;
                    lv.VariableName = _env.MakeGenSymName();
                    lv.OclType = new OclTypeImpl(TypeSystem.GetClassifierByType(methodCallExp.Arguments[1].Type));
                    lv.IsLoopVar = true;

                    TBoldOclVariableReference lvRef = new TBoldOclVariableReference();
                    lvRef.VariableName = lv.VariableName;
                    lvRef.OclType = lv.OclType;

                    OclOperation eq = new OclOperation();
                    eq.OperationName = "=";
                    eq.Args.Add(lvRef);
                    eq.Args.Add(WalkExpression(parentexpression, methodCallExp.Arguments[1], 0));

                    LookUpAndSetSymbol(eq);
                    _env.PushBinding(lv);
                    try
                    {
                        select.Args.Add(WalkExpression(parentexpression, methodCallExp.Arguments[0], 0));
                        select.Args.Add(eq);
                    }
                    finally
                    {
                        _env.popBinding();
                    }
                    OclOperation notempty = new OclOperation();
                    notempty.OperationName = "notempty";
                    LookUpAndSetSymbol(notempty);
                    notempty.Args.Add(select);

                    return notempty;
                }

            }
            else
            {
                // Contains with a single argument and no target object has no translation.
                throw new Exception("Unhandled case in Linq Contains function for EcoQuery");
            }
        }

        /// <summary>
        /// Any(pred) becomes source-&gt;select(pred)-&gt;notempty and All(pred) becomes
        /// source-&gt;reject(pred)-&gt;isempty, so All holds when no element fails the predicate.
        /// </summary>
        private OclNode HandleAnyOrAll(Expression parentexpression, MethodCallExpression methodCallExp, string op)
        {
            string oclOp = "select";
            string goalOp = "notempty";
            TBoldOCLIteratorSpecifier tempIteratorSpecifier = TBoldOCLIteratorSpecifier.OclSelect;
            if (op == "All")
            {
                oclOp = "reject";
                goalOp = "isempty";
                tempIteratorSpecifier = TBoldOCLIteratorSpecifier.OclReject;
            }
            if (methodCallExp.Arguments.Count > 1)
            {
                OclNode tempNode = HandleIterator(parentexpression, methodCallExp, oclOp, tempIteratorSpecifier);

                OclOperation opAll = new OclOperation();
                opAll.OperationName = goalOp;
                opAll.Args.Add(tempNode as TBoldOclIteration);
                LookUpAndSetSymbol(opAll);
                return opAll;
            }
            else
            {
                // Without a predicate, Any() becomes notempty(source) and All() becomes
                // isempty(source).
                return HandleOperatorWithOclOperator(parentexpression, methodCallExp, goalOp);
            }
        }

        /// <summary>
        /// Member accesses that never reach a modelled member are evaluated in C# and bound as
        /// constants. Others become OCL: Nullable HasValue and Value, Count as size, and otherwise
        /// a member navigation on the walked owner.
        /// </summary>
        private OclNode CreateOclMemberNode(Expression parentexpression, int recursedepth, MemberExpression memberExp)
        {
            if (this.NoIEcoObjectInExpressionPath(memberExp))
            {
                object tempValue = GetResolvedValue(memberExp);
                // The constant is named after the member, for example a captured minAge becomes
                // minAge1, and is added to the environment.
                TBoldOclVariableReference resB = CreateBindingReferencePair(memberExp.Member.Name, tempValue, true);
                return resB;
            }
            else
            {
                OclNode temp = WalkExpression(parentexpression, memberExp.Expression, recursedepth + 1);
                // HasValue becomes not IsNull(owner); the comparison uses the generic type name,
                // so it matches Nullable<T> for any T.
                if ((memberExp.Member.Name == "HasValue") && (memberExp.Member.DeclaringType.Name == typeof(Nullable<>).Name))
                {
                    OclOperation opIsNull = new OclOperation();
                    opIsNull.OperationName = "IsNull";
                    opIsNull.Args.Add(temp);
                    LookUpAndSetSymbol(opIsNull);
                    return AddOclNot(opIsNull);
                }
                // Value is dropped, because OCL already treats the owner as the underlying value.
                if ((memberExp.Member.Name == "Value") && (memberExp.Member.DeclaringType.Name == typeof(Nullable<>).Name))
                {
                    return temp;
                }
                // Any member named Count, such as a list's Count property, becomes size(owner).
                if (memberExp.Member.Name == "Count")
                {
                    OclOperation size = new OclOperation();
                    size.OperationName = "size";
                    size.Args.Add(temp);
                    LookUpAndSetSymbol(size);
                    return size;
                }
                else
                {
                    TBoldOclMember oclMember = new TBoldOclMember();
                    string newOclName = memberExp.Member.Name;
                    oclMember.MemberName = newOclName;

                    // The walked owner, which may be a loop variable reference or a deeper
                    // navigation, is the node the member is read from.
                    oclMember.MemberOf = temp;
                    {
                        return oclMember;
                    }
                }
            }
        }

        /// <summary>
        /// Strings, ints and DateTimes become OCL literals and booleans reuse the environment's
        /// true and false bindings. Any other value becomes a constant binding with a generated
        /// name.
        /// </summary>
        private OclNode CreateOclConstantNode(ConstantExpression constExp)
        {
            if (constExp.Value is string)
            {
                TBoldOclStrLiteral strLit = new TBoldOclStrLiteral();
                strLit.StrValue = constExp.Value as string;
                return strLit;
            }
            if (constExp.Value is int)
            {
                TBoldOclIntLiteral intLit = new TBoldOclIntLiteral();
                intLit.IntValue = (int)constExp.Value;
                return intLit;
            }
            if (constExp.Value is System.DateTime)
            {
                TBoldOclDateLiteral dateLit = new TBoldOclDateLiteral();
                dateLit.DateValue = (DateTime)constExp.Value;
                return dateLit;
            }
            if (constExp.Value is bool)
            {
                TBoldOclVariableReference resB = new TBoldOclVariableReference();
                // bool.ToString gives True or False, so lower-casing matches the true and false
                // bindings pushed at initialisation.
                resB.VariableBinding = _env.Lookup(constExp.Value.ToString().ToLower());
                resB.VariableName = resB.VariableBinding.VariableName;
                return resB;
            }
            // Covers nulls, enums, other numeric types and objects; the generated name goes
            // through the uniqueness step before binding.
            var tempNode = CreateBindingReferencePair(_env.MakeGenSymName(), constExp.Value, true);
            return tempNode;
        }

        /// <summary>
        /// Builds the OCL operation for a C# binary operator from the already walked operands.
        /// Comparisons against a null constant are turned into isNull tests, and every other
        /// operator gets a parenthesised infix operation.
        /// </summary>
        private OclNode CreateOclBinaryNode(BinaryExpression binExp, OclNode left, OclNode right)
        {
            var op = new OclOperation();
            if (binExp.NodeType == ExpressionType.Equal || binExp.NodeType == ExpressionType.NotEqual)
            {
                // Example: null == p.Owner has a null constant on the left, so the result is
                // isNull(p.Owner); with != it is wrapped in not.
                if (this.NullableAndNull(binExp.Right, left))
                {
                    op.OperationName = "isNull";
                    op.Args.Add(right);
                    this.LookUpAndSetSymbol(op);
                    if (binExp.NodeType == ExpressionType.NotEqual)
                        return this.AddOclNot(op);
                    return op;
                }
                // Mirror case: p.Owner == null gives isNull(p.Owner).
                if (this.NullableAndNull(binExp.Left, right))
                {
                    op.OperationName = "isNull";
                    op.Args.Add(left);
                    this.LookUpAndSetSymbol(op);
                    if (binExp.NodeType == ExpressionType.NotEqual)
                        return this.AddOclNot(op);
                    return op;
                }
            }
            // Operands keep their C# order, which matters for -, / and the ordering comparisons.
            op.Args.Add(left);
            op.Args.Add(right);
            switch (binExp.NodeType)
            {
                case ExpressionType.Add:
                    op.OperationName = "+";
                    // Forcing parentheses keeps the C# grouping when the tree is reconstructed as
                    // OCL text, such as (a + b) * c.
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.Subtract:
                    op.OperationName = "-";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.Multiply:
                    op.OperationName = "*";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.Divide:
                    op.OperationName = "/";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.And:
                case ExpressionType.AndAlso:
                    // Both the bitwise and the short-circuit forms map to and; the same holds for
                    // or below.
                    op.OperationName = "and";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.Or:
                case ExpressionType.OrElse:
                    op.OperationName = "or";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.ExclusiveOr:
                    op.OperationName = "xor";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.LessThan:
                    op.OperationName = "<";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.LessThanOrEqual:
                    op.OperationName = "<=";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.GreaterThan:
                    op.OperationName = ">";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.GreaterThanOrEqual:
                    op.OperationName = ">=";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.NotEqual:
                    op.OperationName = "<>";
                    op.ForceParenthesis = true;
                    break;
                case ExpressionType.Equal:
                    op.OperationName = "=";
                    op.ForceParenthesis = true;
                    break;
                default:
                    throw new InvalidOperationException(string.Format("ECO LINQ: BinaryExpression {0} is not handled yet", binExp.NodeType));
            }
            // Operator symbols are found by the same lower-cased lookup as named operations.
            this.LookUpAndSetSymbol(op);
            return op;
        }

        /// <summary>
        /// Returns true when the member chain never reaches an IEcoObject-declared modelled member,
        /// so the expression can be evaluated in C# now and bound as a constant. Types marked with
        /// LinqTreatAsNorviRenImplemented are always translated to OCL.
        /// </summary>
        private bool NoIEcoObjectInExpressionPath(MemberExpression memExp)
        {
            var trueMemberInfo = memExp.Member;
            if (trueMemberInfo != null)
            {
                // Exactly one LinqTreatAsNorviRenImplemented attribute on the member's declaring
                // type sends the expression to OCL, whatever the rest of the chain looks like.
                object[] val = trueMemberInfo.DeclaringType.GetCustomAttributes(typeof(LinqTreatAsNorviRenImplemented), true);
                if (val != null && val.Length == 1)
                    return false;
            }

            // Climbs the member chain, for example from p.Name.Length up to p.Name, until it
            // reaches a member declared on a type that implements IEcoObject, found by interface
            // name. It stops with null when the chain leaves member accesses.
            for (; (memExp != null) && (memExp.Member.DeclaringType.GetInterface("IEcoObject") == null); memExp = memExp.Expression as MemberExpression)
            {

            }
            // A modelled member carries UmlElementAttribute; a member without it is still
            // translated when it is a property whose type is modelled or is IEcoList`1.
            if (memExp != null)
            {
                var tempAttributes = memExp.Member.GetCustomAttributes(typeof(UmlElementAttribute), true);
                if (tempAttributes == null || tempAttributes.Length == 0)
                {
                    var tP = memExp.Member as PropertyInfo;
                    if (tP != null)
                    {
                        tempAttributes = tP.PropertyType.GetCustomAttributes(typeof(UmlElementAttribute), true);
                        // IEcoList`1 properties are the only unattributed list type still sent to
                        // OCL.
                        if (tP.PropertyType.Name != "IEcoList`1" && (tempAttributes == null || tempAttributes.Length == 0)) // Exception for connected lists
                        {
                            return true;
                        }
                    }
                    else
                        return true;
                }
            }
            // Reaching the end of the chain without an IEcoObject member means the value can be
            // computed in C#.
            return memExp == null;
        }
        private OclNode HandleOperator(Expression parentexpression, MethodCallExpression methodCallExp)
        {
            // The C# method name is used as the OCL operation name; the existence check below
            // matches it case-insensitively.
            return HandleOperatorWithOclOperator(parentexpression, methodCallExp, methodCallExp.Method.Name);
        }

        private OclNode HandleOperatorWithOclOperator(Expression parentexpression, MethodCallExpression methodCallExp, string oclNamedOperator)
        {
            // an operator that no OCL operation carries out (GroupBy, Join...) has no OCL form
            if (_operations != null && !_operations.ContainsKey(oclNamedOperator.ToLower()))
                throw new ProviderException("ECO LINQ: " + methodCallExp.Method.Name + " has no OCL form");
            OclOperation operation = new OclOperation();
            operation.OperationName = oclNamedOperator;

            // Instance methods put their target object first, ahead of the arguments.
            if (methodCallExp.Object != null)
                operation.Args.Add(WalkExpression(parentexpression, methodCallExp.Object, 0));

            for (int i = 0; i < methodCallExp.Arguments.Count; i++)
            {
                Expression exp = methodCallExp.Arguments[i];
                operation.Args.Add(WalkExpression(parentexpression, exp, 0));
            }

            //if operation type is "FilterOnType" and all args are there then add OclTypeNode
            if (methodCallExp.Object == null)
            {
                // The static OfType<X>(source) has X only as a generic argument, so the type nodes
                // are appended after the source.
                if (oclNamedOperator == "FilterOnType")
                {
                    foreach (var typ in methodCallExp.Method.GetGenericArguments())
                    {
                        OclTypeNode otn = new OclTypeNode(typ.Name);
                        operation.Args.Add(otn);
                    }
                }
            }

            LookUpAndSetSymbol(operation);
            return operation;
        }

        //this creates an ocl variable that refers to a bind that to an real thingie - 
        //at some point the bindings are put into the OCL Environment
        //valid for "constants" and "binary operators"
        private TBoldOclVariableReference CreateBindingReferencePair(string name, object value, bool addbinding)
        {
            // Value wrapping: elements are used directly, ECO objects through AsIObject, other
            // values as constants, and null as the factory's null reference. The binding's OCL
            // type comes from the wrapped element.
            EnsureConstantNameIsDifferentIfValueIsDifferent(ref name, value);
            OclVariableBinding myBinding = new OclVariableBinding();
            myBinding.IsConstant = true;
            myBinding.VariableName = name;
            if (value is IElement)
                myBinding.SetOwnedElement(value as IElement);
            else
                if (value is IEcoObject)
                myBinding.SetOwnedElement((value as IEcoObject).AsIObject());
            else
            {
                if (value != null)
                    myBinding.SetOwnedElement(VariableFactory.CreateConstant(value));
                else
                    myBinding.SetOwnedElement(VariableFactory.NullReference);
            }
            myBinding.OclType = new OclTypeImpl(myBinding.Element.UmlType);

            TBoldOclVariableReference variableReference = new TBoldOclVariableReference();
            variableReference.VariableBinding = myBinding;
            variableReference.VariableName = name;

            //add the binding to the OCL Env. - needed to reconstruct types
            //could be improved if the binding was added on access - but this is good enough for now
            if (addbinding)
                _env.AddBinding(myBinding);

            return variableReference;
        }

        /// <summary>
        /// Appends the first counter that is free or already holds an equal value. Example: binding
        /// x to 5 gives x1, 5 again reuses x1, and 7 gives x2.
        /// </summary>
        private void EnsureConstantNameIsDifferentIfValueIsDifferent(ref string name, object value)
        {
            int i = 1;
            while (true)
            {
                // The counter starts at 1, so a bound name always ends in a number, even for the
                // first value.
                string newName = name + i.ToString();
                if (_uniqueConstants.ContainsKey(newName))
                {
                    // The stored value and the new value are compared with object.Equals, so a
                    // stored null is matched by a null value.
                    if (object.Equals(_uniqueConstants[newName], value))
                    {
                        name = newName;
                        break;
                    }
                    i++;
                }
                else
                {
                    // Recording the value here keeps later calls with an equal value on the same
                    // name.
                    _uniqueConstants.Add(newName, value);
                    name = newName;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds source-&gt;iterator(v | body) for Where, OrderBy, Select and similar. A generated
        /// loop variable is pushed while the source and the lambda are walked, so the lambda
        /// parameter maps to it through the implicit-variable lookup.
        /// </summary>
        private OclNode HandleIterator(Expression parentexpression, MethodCallExpression methodCallExp, string iteratorName, TBoldOCLIteratorSpecifier iteratorType)
        {
            TBoldOclIteration itOP = new TBoldOclIteration();
            itOP.IteratorSpecifier = iteratorType;
            itOP.OperationName = iteratorName;
            LookUpAndSetSymbol(itOP);

            OclVariableBinding lv = new OclVariableBinding();
            itOP.LoopVar = lv;
            lv.VariableName = _env.MakeGenSymName();
            lv.IsLoopVar = true;

            // The finally block pops the loop variable even if walking throws, so the environment
            // stack stays balanced for the caller.
            _env.PushBinding(lv);
            try
            {
                for (int i = 0; i < methodCallExp.Arguments.Count; i++)
                {
                    Expression exp = methodCallExp.Arguments[i];
                    // Arguments get this call as their parent and depth 0; Args[0] becomes the
                    // source and Args[1] the lambda body.
                    itOP.Args.Add(WalkExpression(methodCallExp, exp, 0));
                }
            }
            finally
            {
                _env.popBinding();

            }

            //handles
            //  source->collect(member | member.XX)
            // into
            //  source.XX
            if ((iteratorName == "collect") && (itOP.Args.Count() == 2) && (itOP.Args[1] is TBoldOclMember))
            {
                // Example: persons->collect(v | v.Name) is shortened to persons.Name.
                var operands = (itOP.Args[1] as TBoldOclMember);
                // Only a member taken directly on this loop variable qualifies; v.Address.City or
                // a member of another variable keeps the collect.
                if ((operands.MemberOf is TBoldOclVariableReference)
                    && ((operands.MemberOf as TBoldOclVariableReference).VariableBinding == lv))
                {
                    operands.MemberOf = itOP.Args[0];
                    return operands;
                }
            }

            return itOP;
        }

        /// <summary>
        /// Attaches the installed operation whose lower-cased name matches. An unknown name, or a
        /// null table, leaves Symbol unset.
        /// </summary>
        private void LookUpAndSetSymbol(OclOperation op)
        {
            if (_operations != null)
            {
                IOclOperation symbol;
                if (_operations.TryGetValue(op.OperationName.ToLower(), out symbol))
                {
                    op.Symbol = symbol;
                    return;
                }
            }
        }


        /// <summary>
        /// Resets the environment, lambda map and operation table, walks the tree into an OCL node,
        /// and reconstructs it as text. When InPS is set and derivation expansion changes the text,
        /// the expanded entry is returned; otherwise the node is semantically checked and returned.
        /// </summary>
        public OclEntry InterpretExpressionAndInitOcl(Expression expression)
        {
            // reset
            OclEnvironment env = new OclEnvironment(null);
            // The true and false constants are pushed first, so CreateOclConstantNode can look
            // them up for boolean literals.
            var tempType = new OclTypeImpl(TypeSystem.GetClassifierByType(typeof(bool)));
            OclVariableBinding b = new OclVariableBinding();
            b.VariableName = "true";
            b.SetOwnedElement(VariableFactory.CreateConstant(true));
            b.OclType = tempType;
            env.PushBinding(b);
            b = new OclVariableBinding();
            b.VariableName = "false";
            b.SetOwnedElement(VariableFactory.CreateConstant(false));
            b.OclType = tempType;
            env.PushBinding(b);
            Dictionary<ParameterExpression, OclVariableBinding> lambdaParameters = new Dictionary<ParameterExpression, OclVariableBinding>();

            // When several installed operations share a lower-cased name, the first one listed is
            // kept.
            _operations = new Dictionary<string, IOclOperation>();
            foreach (IOclOperation op in OclService.InstalledOclOperations)
            {
                if (!_operations.ContainsKey(op.Name.ToLower()))
                {
                    _operations.Add(op.Name.ToLower(), op);
                }
            }

            // Assigned before the walk, because every builder reads these two fields.
            _env = env;
            _lambdaParameters = lambdaParameters;

            // The top-level call has a null parent, which is what allows Skip, Take, First and
            // Single at the outermost level.
            var topLevelOclNode = WalkExpression(null, expression, 0);
            _resultingOclExpression = topLevelOclNode.ReconstructOcl(null);

            // Derivations are expanded only for the persistence path, with the root type, when
            // known, as the expression's context.
            if (InPS)
            {
                IClassifier oclExpressionContextClassifier = null;
                if (_roottype != null)
                    oclExpressionContextClassifier = TypeSystem.GetClassifierByType(_roottype);

                OclEntry contextOclEntry;
                string checkedOclExpression =
                    OclService.ExpandDerivationsInExpression(_resultingOclExpression,
                        oclExpressionContextClassifier, false, env,
                        out contextOclEntry);

                // A changed text means derived members were expanded; the entry built by the
                // expansion is returned, and the semantic check below is skipped.
                if (checkedOclExpression != _resultingOclExpression)
                {
                    _resultingOclExpression = checkedOclExpression;
                    return contextOclEntry;
                }
            }

            var oclEntry = new OclEntry(_resultingOclExpression, topLevelOclNode);
            // The semantic check runs against the same environment that holds the constant
            // bindings, so their types can be resolved.
            OclService.SemanticCheck(oclEntry, env);
            return oclEntry;
        }

        /// <summary>
        /// Number of leading results to skip, set by an outermost Skip during the walk.
        /// </summary>
        private int _StartAt = 0;
        public int StartAt
        {
            get { return _StartAt; }
            set { _StartAt = value; }
        }

        /// <summary>
        /// Maximum number of results; -1 means no limit. It is set by an outermost Take, or by
        /// First (1) and Single (2).
        /// </summary>
        private int _MaxFetch = -1;
        public int MaxFetch
        {
            get { return _MaxFetch; }
            set { _MaxFetch = value; }
        }

        /// <summary>
        /// Set by First, FirstOrDefault, Single and SingleOrDefault; the first item of the
        /// resulting list is returned instead of the list, or null when the list is empty.
        /// </summary>
        public bool DelistResultReturnFirst { get; set; }
        /// <summary>
        /// Set by Single and SingleOrDefault; more than one result then raises
        /// InvalidOperationException.
        /// </summary>
        public bool DelistResultReturnFirst_MustBeSingleResult { get; set; }
    }
}
