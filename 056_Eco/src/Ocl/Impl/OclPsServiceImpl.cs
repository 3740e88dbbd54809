using System;
using System.Globalization;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
using Units;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// OCL-PS: OCL run as a query in the database of the persistence mapper. The expression is
	/// parsed and type checked with the query operations, turned into the light OCL tree
	/// (BoldOclLightWeightNodeMaker) and sent as a TBoldOclCondition to the persistence service;
	/// the mapper translates it to SQL and returns the ids of the objects, which are then objects
	/// of the space (their values are fetched when used). Self and object variables must be saved
	/// objects. Expressions the database can not run (derived members, operations without a SQL
	/// translation...) are reported as EBoldOCLAbort before anything is sent.
	/// </summary>
	public class OclPsServiceImpl : OclTypeServiceBase, IOclPsService
	{
		public OclPsServiceImpl(OclSupport support) : base(support)
		{
			Eco.FrameworkImpl.Ocl.TBoldDefaultOclSymbolFactory.InstallSymbols(this, support.TypeSystem, new Eco.FrameworkImpl.Ocl.OclTypeMethodInstaller(this));
		}

		private T EnsuredService<T>() where T : class
		{
			T service = Support.ServiceProvider == null ? null : Support.ServiceProvider.GetEcoService<T>();
			if (service == null)
				throw new InvalidOperationException("OCL-PS needs the " + typeof(T).Name + " of an EcoSpace");
			return service;
		}

		private ObjectId IdOf(IObject obj)
		{
			return EnsuredService<IObjectRepresentationProvider>().LocatorForIObject(obj.ObjectInstance).Id;
		}

		private static bool IsNullObject(IElement element)
		{
			IObject obj = element as IObject;
			return element == null || (obj != null && (obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance));
		}

		/// <summary>
		/// The database value of a variable: an ObjectId, an ObjectIdList or a simple value.
		/// </summary>
		private object DatabaseValue(IElement element)
		{
			if (IsNullObject(element))
				return null;
			IObject obj = element as IObject;
			if (obj != null)
				return IdOf(obj);
			IObjectList list = element as IObjectList;
			if (list != null)
			{
				ObjectIdList ids = new ObjectIdList();
				foreach (IObject item in list)
					if (!IsNullObject(item))
						ids.Add(IdOf(item));
				return ids;
			}
			return element.AsObject;
		}

		private static IClass ElementClass(IClassifier type)
		{
			ICollectionType collection = type as ICollectionType;
			return (collection == null ? type : collection.ElementType) as IClass;
		}

		/// <summary>
		/// The condition for the expression with self = root and the external variables; resultType
		/// is the static type of the expression.
		/// </summary>
		private TBoldOclCondition CreateCondition(IElement root, IExternalVariableList variableList, string expression, PsMode mode, bool platformQuery, out IClassifier resultType)
		{
			IClassifier context = IsNullObject(root) ? null : root.UmlType;
			CheckedExpression checkedExpression = Acquire(expression, context, variableList);
			try
			{
				return CreateCondition(checkedExpression.Root, checkedExpression.Self, root, variableList, expression, mode, platformQuery, out resultType);
			}
			finally
			{
				Release(checkedExpression);
			}
		}

		/// <summary>
		/// The condition for a checked tree. A variable is sent as the value of the external
		/// variable of its name, else (a constant of a tree built by the caller) as its own value.
		/// </summary>
		private TBoldOclCondition CreateCondition(OclNode checkedRoot, OclVariableBinding self, IElement root, IExternalVariableList variableList, string expression, PsMode mode, bool platformQuery, out IClassifier resultType)
		{
			BoldOclLightWeightNodeMaker maker = new BoldOclLightWeightNodeMaker(Support.TypeSystem, delegate(OclVariableBinding binding)
			{
				if (binding == self)
					return null;
				for (int i = 0; variableList != null && i < variableList.Count; i++)
					if (string.Equals(variableList[i].Name, binding.VariableName, StringComparison.OrdinalIgnoreCase))
						return DatabaseValue(variableList[i].Element);
				if (binding.IsConstant && binding.Element != null)
					return DatabaseValue(binding.Element);
				return null;
			});
			TBoldOLWNode rootNode = maker.Convert(checkedRoot);
			resultType = checkedRoot.OclType != null && checkedRoot.OclType.HasUmlType() ? checkedRoot.OclType.UMLType : null;
			IClass resultClass = ElementClass(resultType);
			int classId = resultClass == null ? -1 : resultClass.InternalIndex;
			if (mode == PsMode.EcoAbstract)
				mode = resultClass != null ? PsMode.ObjectList : PsMode.Element;
			TBoldOclCondition condition = platformQuery ? new MetaConditionReturnPlatformQuery(classId, expression) : new TBoldOclCondition(classId, expression);
			condition.RootNode = rootNode;
			condition.Env = maker.Env;
			condition.PSMode = mode;
			if (self != null && root is IObject)
				condition.Context.Add(IdOf((IObject)root));
			return condition;
		}

		/// <summary>
		/// The condition for a tree the caller built and checked (LINQ to OCL), with its result
		/// type; its variables are constants that hold their values. EcoAbstract: ObjectList for
		/// objects, else Element.
		/// </summary>
		public OclConditionAndType CreateRetrieveCondition(OclEntry entry, PsMode mode, bool platformQuery)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			IClassifier resultType;
			TBoldOclCondition condition = CreateCondition(entry.OclNode, null, null, null, entry.Expression, mode, platformQuery, out resultType);
			return new OclConditionAndType(condition, resultType);
		}

		private static EBoldOCLAbort NotObjects(string expression)
		{
			return new EBoldOCLAbort(string.Format(CultureInfo.InvariantCulture, "0:'{0}' does not give objects of a class; OCL-PS can only fetch objects", expression));
		}

		public IObjectList Execute(string expression)
		{
			return Execute(null, null, expression, -1, 0);
		}

		public IObjectList Execute(string expression, int maxAnswers, int offset)
		{
			return Execute(null, null, expression, maxAnswers, offset);
		}

		public IObjectList Execute(IElement root, string expression)
		{
			return Execute(root, null, expression, -1, 0);
		}

		/// <summary>
		/// The objects the expression gives in the database, as a list of the expression's class
		/// (maxAnswers below 0: all; offset: how many to skip).
		/// </summary>
		public IObjectList Execute(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset)
		{
			IClassifier resultType;
			TBoldOclCondition condition = CreateCondition(root, variableList, expression, PsMode.ObjectList, false, out resultType);
			IClass resultClass = ElementClass(resultType);
			if (resultClass == null)
				throw NotObjects(expression);
			IObjectList found = EnsuredService<IPersistenceService>().GetAllWithCondition(condition, maxAnswers, offset);
			IObjectList result = Support.VariableFactory.CreateTypedObjectList(resultClass, false);
			foreach (IObject obj in found)
				result.Add(obj);
			return result;
		}

		/// <summary>
		/// Derived members are not expanded: an expression that uses one is reported as one the
		/// database can not run.
		/// </summary>
		public IObjectList ExpandDerivationsThenExecute(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset)
		{
			return Execute(root, variableList, expression, maxAnswers, offset);
		}

		/// <summary>
		/// The value of the expression: the objects it gives (a single object for a single-object
		/// expression), or the simple value the database computes (e.g. a size) as a constant.
		/// </summary>
		public IElement GetValue(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset)
		{
			IClassifier resultType = ExpressionType(expression, IsNullObject(root) ? null : root.UmlType, true, variableList);
			if (ElementClass(resultType) == null)
			{
				if (resultType == null || resultType is ICollectionType || resultType.ObjectType == null)
					throw new NotSupportedException("OCL-PS fetches objects and single simple values; '" + expression + "' gives " + (resultType == null ? "no model type" : resultType.Name));
				TBoldOclCondition condition = CreateCondition(root, variableList, expression, PsMode.Element, false, out resultType);
				Datablock block = EnsuredService<IPersistenceService>().GetObjectsWithCondition(condition, maxAnswers, offset);
				ObjectContents contents = block == null ? null : block.GetObjectContents(new DefaultId(0, -1));
				object value = contents == null ? null : contents.GetMember(0);
				if (value == DBNull.Value)
					value = null;
				if (value != null && value.GetType() != resultType.ObjectType)
					value = System.Convert.ChangeType(value, Nullable.GetUnderlyingType(resultType.ObjectType) ?? resultType.ObjectType, CultureInfo.InvariantCulture);
				return Support.VariableFactory.CreateConstant(resultType, value);
			}
			IObjectList objects = Execute(root, variableList, expression, maxAnswers, offset);
			if (resultType is ICollectionType)
				return objects;
			return objects.Count == 0 ? Support.VariableFactory.NullReference : objects[0];
		}

		/// <summary>
		/// The SQL the expression is translated to, without running it.
		/// </summary>
		public string ReturnPlatformQuery(IElement root, IExternalVariableList variableList, string expression)
		{
			return PlatformQuery(root, variableList, expression, PsMode.ObjectList);
		}

		/// <summary>
		/// The SQL for the expression in the given mode: objects of a class (ObjectList) or a
		/// simple value (Element), as Execute and GetValue build it.
		/// </summary>
		private string PlatformQuery(IElement root, IExternalVariableList variableList, string expression, PsMode mode)
		{
			IClassifier resultType;
			TBoldOclCondition condition = CreateCondition(root, variableList, expression, mode, true, out resultType);
			if (mode == PsMode.ObjectList && ElementClass(resultType) == null)
				throw NotObjects(expression);
			Datablock block = EnsuredService<IPersistenceService>().GetObjectsWithCondition(condition, -1, 0);
			ObjectContents contents = block.GetEnsuredObjectContents(new DefaultId(0, -1));
			return contents.GetMember(0) as string;
		}

		/// <summary>
		/// The SQL GetValue runs for the expression: the object query for objects, else the query of
		/// the simple value.
		/// </summary>
		public string ReturnPlatformQueryValue(IElement root, IExternalVariableList variableList, string expression)
		{
			IClassifier resultType = ExpressionType(expression, IsNullObject(root) ? null : root.UmlType, true, variableList);
			return PlatformQuery(root, variableList, expression, ElementClass(resultType) == null ? PsMode.Element : PsMode.ObjectList);
		}

		public IElementCollection GetTuples(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset)
		{
			throw new NotSupportedException("OCL-PS fetches objects only; tuples are not fetched from the database");
		}

		public string ReturnPlatformQueryTuples(IElement root, IExternalVariableList variableList, string expression)
		{
			throw new NotSupportedException("OCL-PS fetches objects only; tuples are not fetched from the database");
		}
	}
}
