/*
 * Maps object data between the in-memory object representation and relational databases for a
 * whole domain model. The constructor validates the model, the OR mapping and each database
 * configuration. It then creates one ClassPersistenceMapper per persistent class, describes the
 * system tables, builds and cross-checks the member, key and column mapping structures, and orders
 * classes into dependency generations from their constrained single links. Fetches enter through
 * PMFetch, PMFetchClassWithCondition and PMFetchDataWithCondition, which dispatch on the condition
 * type to OCL-to-SQL translation, change-point queries or installed view-model implementors. Saves
 * enter through PMUpdate, which allocates ids and a timestamp and then runs PerformUpdate: creates
 * by ascending generation, then updates, then deletes by descending generation. Timestamp and
 * clock-log tables let timestamps and wall-clock times be converted both ways.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Framework;
using Eco.FrameworkImpl.Ocl;
using Eco.Ocl.Impl;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Support;
using global::System.Globalization;
using Eco.Internal.DefaultImpl;

namespace Eco.Persistence.Impl
{
	///<summary>
	///SystemPersistenceMapper is responsible for mapping data between the object space
	///and a platform specific datastore.
	///</summary>
	public class SystemPersistenceMapper : ITransactionable, IImplementorOfViewModelFetchHost
	{
		/// <summary>
		/// Set only through InstallIImplementorOfViewModelFetch; both fetch entry points throw when
		/// a view-model condition arrives while this is null.
		/// </summary>
		private IImplementorOfViewModelFetch _ImplementorOfViewModelFetch;
		/// <summary>
		/// Set only through InstallIImplementorOfRunsServerSideViewModelNow and required for
		/// RunServerSideViewModelNowCondition in both fetch entry points.
		/// </summary>
		private IImplementorOfRunServerSideViewModelNowCondition _ImplementorOfRunServerSideViewModelNowCondition;
		/// <summary>
		/// Set only through InstallIImplementorOfNorviRenCacheCondition and required for
		/// NorviRenCacheCondition in PMFetchClassWithCondition.
		/// </summary>
		private IImplementorOfNorviRenCacheCondition _ImplementorOfNorviRenCacheCondition;

		#region Properties
		/// <summary>
		/// GetNewTimeStamp writes a new clock-log row only when the current time is more than this
		/// span past the last logged clock. With the default of zero, any positive difference logs
		/// a row.
		/// </summary>
		public TimeSpan ClockLogGranularity { get; set; }

		public ColumnDefinition ClockLogTableLastClockColumn { get; private set; }

		public ColumnDefinition ClockLogTableLastTimeStampColumn { get; private set; }

		public ColumnDefinition ClockLogTableThisClockColumn { get; private set; }

		public ColumnDefinition ClockLogTableThisTimeStampColumn { get; private set; }

		public ColumnDefinition LastClockTableLastClockColumn { get; private set; }

		public ColumnDefinition LastClockTableLastTimeStampColumn { get; private set; }

		/// <summary>
		/// Indexed by class index in TypeSystem.AllClasses, which is also the ClassId of object ids
		/// and the InternalIndex of UML classes. An entry is null for a non-persistent class, so
		/// lookups by id.ClassId can yield null.
		/// </summary>
		public ClassPersistenceMapper[] ObjectPersistenceMappers { get; private set; }

		/// <summary>
		/// When set, GetCorrectTime returns its result instead of DateTime.UtcNow, so the clock log
		/// and timestamp-to-time conversion follow this source.
		/// </summary>
		public GetDateTimeDelegate OnGetCurrentTime { get; set; }

		/// <summary>
		/// Always the mapper at index 0, used for polymorphic fetches across classes and as the
		/// database that owns the PreUpdate id counter.
		/// </summary>
		public ClassPersistenceMapper RootClassObjectPersistenceMapper { get; private set; }

		public ColumnDefinition TimeStampTableTimeStampColumn { get; private set; }
		public AliasCollection Aliases { get; private set; }
		#endregion

		/// <summary>
		/// Read by PMUpdate to decide whether secondary-key link targets must be fetched before
		/// saving; nothing in this class assigns it.
		/// </summary>
		public bool HasSecondaryKeyLinks { get; set; }
		public ORMapping.ORMappingDefinition Mapping { get; private set; }
		/// <summary>
		/// Highest dependency generation of any class, computed once by
		/// CalculateStaticConstraintOrder; PerformUpdate loops creates and deletes over generations
		/// 0 to this value.
		/// </summary>
		private int m_HighestGeneration = 0;
		/// <summary>
		/// TableTable and the timestamp and clock-log table and column properties are reassigned
		/// for each database in InitializePSDescriptions, so after construction they hold the
		/// definitions built for the last database in Mapping.Databases.
		/// </summary>
		public Eco.Persistence.ORMapping.TableDefinition TableTable { get; private set; }
		public Eco.Persistence.ORMapping.TableDefinition TimeStampTable { get; private set; }
		public Eco.Persistence.ORMapping.TableDefinition LastClockTable { get; private set; }
		public Eco.Persistence.ORMapping.TableDefinition ClockLogTable { get; private set; }
		/// <summary>
		/// Filled by AddMappingError during BuildMappingStructs; the constructor throws all
		/// collected messages as one InvalidMappingException, so several problems are reported
		/// together.
		/// </summary>
		private List<string> m_MappingErrors = new List<string>();

		public Eco.UmlRt.IEcoTypeSystem TypeSystem { get; private set; }

		#region Constructor (SystemPersistenceMapper)
		///<summary>A database mapper is constructed for a specific domain model (typeSystem) and database configuration (databases).
		///After being constructed it is typically used as a transactional participant by several mappers in a media stack object space.</summary>
		///<param name="typeSystemService">Contains domain model used to map domain classes to a data store</param>
		///<param name="mapping">Mapping definition specifies how each domain member is mapped</param>
		///<param name="databases">Database collection specification (Data store type + connection config details)</param>
		public SystemPersistenceMapper(Eco.Services.ITypeSystemService typeSystemService, ORMapping.ORMappingDefinition mapping, IDatabaseCollection databases)
		{
			// Constructor input validations
			TypeSystem = typeSystemService.TypeSystem;
			// Validation runs first and in this order: model runnable, every database configured,
			// mapping validated, mapping error free. No mapper is built if any check fails.
			if (!TypeSystem.IsRunnable)
				throw new Eco.Exceptions.EcoException("Model errors: \r\n" + TypeSystem.NonRunnableReason);
			foreach (Eco.Persistence.Connection.IDatabase db in databases)
				if (!db.Config.ConfigValid)
					throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sSQLConfigEmpty);
			this.Mapping = mapping;
			if (!mapping.IsValidated)
				throw new Eco.Exceptions.EcoException("Internal: ORMapping is not validated");
			if (mapping.HasErrors)
				throw new Eco.Exceptions.InvalidMappingException(
					"Mapping errors: \r\n" + Eco.Support.EcoSupport.SeparateStringCollection(mapping.Messages, "\r\n", "", ""));

			// Initialize object persistence mappers per class in the domain model 
			ObjectPersistenceMappers = new ClassPersistenceMapper[TypeSystem.AllClasses.Count];
			// One slot per model class, including non-persistent ones, so array index and class
			// index line up.
			this.Aliases = new AliasCollection();
			for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
			{
				Eco.UmlRt.IClass c = TypeSystem.AllClasses[i];
				// Looked up by class name even for non-persistent classes; the definition is
				// passed only when a mapper is created.
				Eco.Persistence.ORMapping.ClassDefinition cd = mapping.Classes[c.Name];
				if (c.Persistent)
					ObjectPersistenceMappers[i] = new ClassPersistenceMapper(c, cd, this, databases);
				else 
					ObjectPersistenceMappers[i] = null;
			}
			// Relies on the first class in AllClasses being the root; if it is non-persistent this
			// property is null and every polymorphic fetch fails.
			RootClassObjectPersistenceMapper = ObjectPersistenceMappers[0];
			// System table descriptions must exist before BuildMappingStructs, and each class
			// mapper has already been constructed with its database so it can resolve tables by
			// name.
			InitializePSDescriptions(databases);
			BuildMappingStructs(databases);
			// Errors recorded through AddMappingError are only thrown here, after all mapping
			// structs have been built and checked.
			if (m_MappingErrors.Count > 0)
			{
				throw new Eco.Exceptions.InvalidMappingException(Eco.Support.EcoSupport.SeparateStringCollection(m_MappingErrors, "\r\n", "", ""));
			}
			// Dependency generations are computed last, once every mapping check has passed,
			// because they read the link mappers and keys set up above.
			CalculateStaticConstraintOrder();
		}
		#endregion

		/// <summary>
		/// Dictionary key used by EnsureOptimisticLocking to group precondition objects that share
		/// a class mapper and exactly the same list of assigned member indices, so each group is
		/// checked with one fetch.
		/// </summary>
		struct HashKey
		{
			public ClassPersistenceMapper Mapper;
			public System.Collections.IList MemberList;

			/// <summary>
			/// Wraps the list read-only so the key cannot change while stored in a hashtable.
			/// </summary>
			public HashKey(ClassPersistenceMapper aMapper, System.Collections.ArrayList anArrayList)
			{
				this.Mapper = aMapper;
				this.MemberList = ArrayList.ReadOnly(anArrayList);
			}

			/// <summary>
			/// Equal only when the mappers are the same reference and the member lists have the
			/// same length and the same boxed int at each position. Example: mapper M with [1,3]
			/// equals M with [1,3] but not M with [3,1].
			/// </summary>
			public override bool Equals(object obj)
			{
				ClassPersistenceMapper om;
				if (obj is HashKey)
				{
					om = ((HashKey)obj).Mapper;
				}
				else return false;
				System.Collections.IList Members = ((HashKey)obj).MemberList;
				if (om != Mapper)
					return false;
				if (Members.Count != MemberList.Count)
					return false;
				for (int i = 0; i < MemberList.Count; i++)
				{
					if ((int)MemberList[i] != (int)Members[i])
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Hashes only on the mapper, so keys for one class but different member lists share a
			/// bucket and are separated by Equals; a null mapper hashes to 0.
			/// </summary>
			public override int GetHashCode()
			{
				if (Mapper == null)
					return 0;
				else return Mapper.GetHashCode();
			}
		}

		/// <summary>
		/// Records a problem without stopping BuildMappingStructs, which keeps checking the
		/// remaining classes.
		/// </summary>
		private void AddMappingError(string msg)
		{
			m_MappingErrors.Add(msg);
		}

		#region PM interface
		///<summary>Fetches object data from NPS for the ids contained in given idList</summary>
		///<param name="databases">database connections to use for the fetch</param>
		///<param name="idList">Object ids to fetch - may contain different class ids</param>
		///<param name="dataBLock">Result of the fetch operations - will contain one ObjectContents instance for each of the objects found</param>
		///<param name="memberIds">Specifies what data to retrieve</param>
		///<param name="translationList">Used to resolve internal object ids</param>
		///<param name="fetchStrategy">Allows you to control the way the fetches to the data store will be executed - influence query performance</param>
		//NPS->Snapshot
		public void PMFetch(IDatabaseCollection databases, ObjectIdList idList, Datablock dataBLock, int[] memberIds, IdTranslationList translationList, FetchStrategy fetchStrategy)
		{
			// Copied into a collection that the root mapper can consume, and disposed in the outer
			// finally even if the fetch throws.
			ObjectIdCollection fetchIdList = new ObjectIdCollection(idList);
			try
			{
				// Remembers which databases had no open transaction before the fetch, so only
				// transactions opened during this fetch are committed afterwards and a caller's
				// own transaction is left alone.
				System.Collections.Generic.List<IDatabase> databasesWeStartTransactionsOnForThisPMFetch = new System.Collections.Generic.List<IDatabase>();
				foreach (Eco.Persistence.Connection.IDatabase db in databases)
				{
					if (!db.InTransaction)
						databasesWeStartTransactionsOnForThisPMFetch.Add(db);
				}
				// The root mapper fetches polymorphically, splitting the ids among subclass
				// mappers itself.
				try
				{
					RootClassObjectPersistenceMapper.PMFetchPolymorphIdList(databases, fetchIdList, dataBLock, memberIds, FetchMode.Normal, translationList, fetchStrategy);
				}
				finally
				{
					// Runs even when the fetch throws, so an implicit transaction is committed
					// rather than left open.
					foreach (Eco.Persistence.Connection.IDatabase db in databasesWeStartTransactionsOnForThisPMFetch)
					{
						if (db.InTransaction)
							db.Commit();
					}
				}
			}
			finally
			{
				fetchIdList?.Dispose();
			}
		}

		/// <summary>
		/// Restricts the query of an external OCL variable (self or a supplied object or list) to
		/// the ids it holds, by adding a WHERE fragment built by the id key mapper. Bindings that
		/// are not external or have ClassId -1 are left unchanged.
		/// </summary>
		private void PMFetchClassWithCondition_FixQueriesForEnv(TBoldOclCondition oclCondition, IQuery query, BoldSqlNodes.TBoldSqlVariableBinding varBinding, ObjectIdList context, BoldSQLQuery.TBoldSQLNameSpace sqlNameSpace, int paramNum)
		{
			if (varBinding.IsExternal && varBinding.ClassId != -1)
			{
				// Gives the variable its own query before an alias reference can be resolved on
				// it.
				varBinding.NewQuery(sqlNameSpace);
				BoldSQLQuery.TBoldSQLAliasReference aliasReference = varBinding.AliasReferenceForAlias(
					varBinding.ObjectMapper.MainAlias, varBinding.Query, true);
				// The WHERE fragment is built from id key columns, so an alias without an id key
				// cannot be restricted.
				if (!aliasReference.AliasDefinition.HasIdKey)
				{
					throw new InvalidOperationException(
						String.Format(CultureInfo.CurrentCulture, "Alias {0} has no id-key. Required for this operation",
							aliasReference.AliasName));
				}

				// The variable value decides the id list: self uses the condition context, null
				// gives an empty list, a single ObjectId a one-element list, an ObjectIdList its
				// contents; any other type throws ArgumentException.
				var variableValue = varBinding.ExternalVarvalue;
				ObjectIdCollection envIdList;
				if (varBinding.Name.CaseIndependentEqual("self"))
				{
					envIdList = new ObjectIdCollection(oclCondition.Context);
				}
				else if (variableValue == null)
				{
					envIdList = new ObjectIdCollection();
				}
				else if (variableValue is ObjectId)
				{
					envIdList = new ObjectIdCollection();
					envIdList.Add((ObjectId)variableValue);
				}
				else if (variableValue is ObjectIdList)
				{
					envIdList = new ObjectIdCollection((ObjectIdList)variableValue);
				}
				else
				{
					throw new ArgumentException( String.Format(CultureInfo.CurrentCulture, "Unhandled type of ExternalVarValue: {0}", variableValue.GetType().ToString()));
				}
				// Internal ids have no stored row to match, so any unsaved object in the variable
				// aborts the query.
				foreach (Eco.DataRepresentation.ObjectId id in envIdList)
					if (id is Eco.DataRepresentation.InternalObjectId)
						throw new InvalidOperationException(string.Format("Variable {0} contains references to unsaved objects", varBinding.Name));

				IKeyMapper keyMapper = aliasReference.AliasDefinition.IdKey.Key.KeyMapper;
				// Column names come out without an alias and are then prefixed with the quoted
				// alias name, for example an alias quoted as "A1" and column ID give "A1".ID.
				var columnNames = aliasReference.AliasDefinition.IdKey.KeyColumns.CreateStringCollection(
					AliasMode.SkipAlias, sqlNameSpace.Database.Config);
				for (int i = 0; i < columnNames.Count; i++)
				{
					columnNames[i] = sqlNameSpace.Database.Config.QuoteName(aliasReference.AliasName) + "." +
					                 columnNames[i];
				}
				// Parameter names get a prefix from the binding index, for example binding 2 uses
				// "P2", so parameters of different variables in the same SQL do not collide.
				string newWhereFragment = keyMapper.IdListToWhereFragment(envIdList, query, columnNames, "P" + paramNum.ToString());
				varBinding.Query.AddWCF(new BoldSQLQuery.TBoldSQLWCFGenericExpression(newWhereFragment));
			}
		}

        /// <summary>
        /// Fetches raw rows or object data for a condition into result. View-model conditions are
        /// delegated to installed implementors, OCL conditions are translated to SQL and each row
        /// becomes one ObjectContents, and any unrecognised condition throws EcoException.
        /// </summary>
        public void PMFetchDataWithCondition(IDatabaseCollection databases, out Datablock result, AbstractCondition condition, int maxResults, int offset)
        {
            result = new Eco.DataRepresentation.Datablock();

            // The query-plan handlers replace result with their own Datablock, so the instance
            // created above is discarded on these paths.
            if (condition is ViewModelQueryplanFetchCondition)
            {
                HashSet<ObjectId> processedAsPK;
                HandleViewModelQueryplanFetchCondition(databases, out result,
                    condition as ViewModelQueryplanFetchCondition, out processedAsPK);
            }
            else if (condition is Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti)
            {
				HandleViewModelQueryplanFetchConditionMulti(databases, out result,
				    condition as Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti);
            }
            else if (condition is ViewModelCondition)
            {
                // StartQuery is called for its side effects; result stays empty on this path.
                if (_ImplementorOfViewModelFetch != null)
                {
                    this._ImplementorOfViewModelFetch.FetchViewModel_StartQuery(condition as ViewModelCondition);
                }
                else
                    throw new Exception("No ImplementorOfViewModelFetch found - this is necessary for executing ViewModelCondition");
            }
            else if (condition is ViewModelStreamFetchCondition)
            {
                if (_ImplementorOfViewModelFetch != null)
                {
                    this._ImplementorOfViewModelFetch.FetchViewModel_StreamFetchObjects(condition as ViewModelStreamFetchCondition, result);
                }
                else
                    throw new Exception("No ImplementorOfViewModelFetch found - this is necessary for executing ViewModelStreamFetchCondition");
            }
            else if (condition is Eco.Ocl.Impl.TBoldOclCondition)
            {
                // OCL path: build a SQL node tree from the expression, resolve it against this
                // mapper's class mappers, generate SQL into a query from the chosen database, then
                // either return the SQL text or run it.
                Eco.Ocl.Impl.TBoldOclCondition OclCondition = (Eco.Ocl.Impl.TBoldOclCondition)condition;

                IDatabase database = null;
                IQuery query = null;
                bool finalFetchStartet = false;
                bool containsSQLPassthrough = false;
                try
                {
                    //builds a SQL parse tree, get the extent and strings for InParams from it
                    BoldSqlNodeMaker.TBoldSqlNodeMaker sqlNodeMaker = new BoldSqlNodeMaker.TBoldSqlNodeMaker(OclCondition);
                    sqlNodeMaker.Execute();
                    BoldSqlNodesResolver.TBoldSqlNodeResolver sqlNodeResolver = new BoldSqlNodesResolver.TBoldSqlNodeResolver(this, sqlNodeMaker.RootNode, sqlNodeMaker.SQLVarBindings);
                    sqlNodeResolver.Execute();

                    ClassPersistenceMapper ObjMapper = null;
                    // With a class id, the class's own database is queried; without one, the root
                    // mapper's database is used.
                    if (OclCondition.ClassId != -1)
                    {
                        ObjMapper = ObjectPersistenceMappers[OclCondition.ClassId];
                        database = databases.GetDatabase(ObjMapper.DbName);
                    }
                    else
                    {
                        //Try with first database - use maxResults = -1, Offset = 0
						if (OclCondition.PSMode == PsMode.ObjectList)
							database = databases.GetDatabase(ObjectPersistenceMappers[0].DbName);
						else
						{
							// Outside ObjectList mode paging is switched off: maxResults -1 and
							// offset 0 are passed to HandleSQLFormulation.
							database = databases.GetDatabase(ObjectPersistenceMappers[0].DbName);
							maxResults = -1;
							offset = 0;
						}
                    }
                    // The query is taken from the database pool and must be returned through
                    // ReleaseQuery, which the finally below does on every path once one was
                    // obtained.
                    query = database.GetQuery();

                    BoldSQLQuery.TBoldSQLNameSpace sqlNameSpace = new BoldSQLQuery.TBoldSQLNameSpace(database, OclCondition.PSMode);
                    HandleSQLFormulation(maxResults, offset, OclCondition, database, query, sqlNodeMaker, sqlNameSpace, out containsSQLPassthrough);

                    // This condition asks only for the generated SQL: it is stored as member 0 of
                    // a single ObjectContents with DefaultId(0, -1) and nothing is run.
                    if (condition is MetaConditionReturnPlatformQuery)
                    {
                        ObjectContents objContents = result.GetEnsuredObjectContents(new DefaultId(0, -1));
                        objContents.SetMember(0, query.SqlText);
                    }
                    else
                    {
                        // Marks that Open was attempted so the finally closes the query; when only
                        // the SQL text was returned the query is released without Close.
                        int resultCount = 0;
                        finalFetchStartet = true;
                        try
                        {
                            query.Open();
                            while (!query.Eof)
                            {
                                // Each row becomes one ObjectContents keyed by its row number,
                                // with column i stored as member i. Example: 3 rows of 2 columns
                                // yield ids 0, 1, 2 with members 0 and 1.
                                ObjectContents oc = result.GetEnsuredObjectContents(new Eco.DataRepresentation.DefaultId(resultCount, -1));
                                for (int i = 0; i < query.FieldCount; i++)
                                {
                                    var f = query[i];
                                    oc.SetMember(i, f.Value);
                                }
                                query.Next();

                                resultCount++;
                            }
                        }
                        catch (Exception e)
                        {
                            // When the generator saw raw SQL passthrough, failures are wrapped so
                            // callers can tell the passthrough text may be to blame; other
                            // failures are rethrown unchanged.
                            if (containsSQLPassthrough)
                            {
                                throw new ExceptionWithSQLPassthroughSuspect(e);
                            }
                            else
                                throw;
                        }
                    }

                }
                finally
                {
                    // Both are required because database or query can still be null if an
                    // exception hit before GetQuery.
                    if (database != null && query != null)
                    {
						if (finalFetchStartet)
							query.Close();
                        database.ReleaseQuery(query);
                    }
                }
            }
            else if (condition is RunServerSideViewModelNowCondition)
            {
                if (_ImplementorOfRunServerSideViewModelNowCondition != null)
                {
                    this._ImplementorOfRunServerSideViewModelNowCondition.RunServerSideViewModelNow((condition as Eco.Ocl.Impl.RunServerSideViewModelNowCondition).NameOfServerSideViewModel);
                }
                else
                    throw new Exception("No ImplementorOfRunServerSideViewModelNowCondition found - this is necessary for executing RunServerSideViewModelNowCondition");
            }
            else
            {
                throw new Eco.Exceptions.EcoException(
                    String.Format(CultureInfo.CurrentCulture, "{0}.PMFetchClassWithCondition: Condition must be a ConditionWithClass, not a {1}", this.GetType().Name, condition.GetType().Name));
            }
        }

	    /// <summary>
	    /// Runs several query-plan fetches, merges their objects into one result, then does a final
	    /// promiscuous fetch over every id any of them processed as a primary object.
	    /// </summary>
	    private void HandleViewModelQueryplanFetchConditionMulti(IDatabaseCollection databases, out Datablock resultBlock, ViewModelQueryplanFetchConditionMulti viewModelQueryplanFetchConditionMulti)
	    {
		    resultBlock = new Eco.DataRepresentation.Datablock();
		    // A set, so an id found by more than one plan is fetched only once in the final pass.
		    var allIdsToFetchInPass3= new HashSet<ObjectId>();

			//Step 1 - fetch all the juicey stuff - the PKs of all the queries interleaved
			foreach (var viewModelQueryplanFetchCondition in viewModelQueryplanFetchConditionMulti.ViewModelQueryplanFetchConditions)
		    {
				Datablock result;
				HashSet<ObjectId> processedAsPK;
				// Each plan fetches into its own Datablock, which is disposed by the using block
				// once its contents have been merged.
				HandleViewModelQueryplanFetchCondition(databases, out result, viewModelQueryplanFetchCondition, out processedAsPK);
				using (result)
				{
					foreach (var okPk in processedAsPK)
						allIdsToFetchInPass3.Add(okPk);

					foreach (var oc in result.List)
					{
						resultBlock.MergeInObjectContents(oc);
					}
				}
		    }
			//Step II - Fetch finishing pass - to get everything we are PK on and its constraints
			var idList = new ObjectIdList();
		    foreach (var objectId in allIdsToFetchInPass3)
		    {
			    idList.Add(objectId);
		    }
			// The empty member array and null translation list are passed as given;
			// FetchStrategy.Promiscuous decides what this final fetch loads for each id.
			PMFetch(databases, idList, resultBlock, new int[] { }, null, FetchStrategy.Promiscuous);
	    }

		/// <summary>
		/// Fetches a transitive closure of objects for a view-model query plan. Each pass fetches
		/// the queued ids of every registered class with that class's member list, moves existing
		/// objects into result, and queues the ids found in their single, multi and indirect links
		/// for the next pass. processedAsPK returns every id moved into result.
		/// </summary>
		private void HandleViewModelQueryplanFetchCondition(IDatabaseCollection databases, out Datablock result, ViewModelQueryplanFetchCondition viewModelQueryplanFetchCondition, out HashSet<ObjectId> processedAsPK)
		{
			// Both dictionaries are keyed by class id, and a plan that names the same class twice
			// makes Dictionary.Add throw.
			Dictionary<int /*classid*/, int[] /*members*/> classidAndItsMembersToFetch = new Dictionary<int, int[]>();
			Dictionary<int /*classid*/, ObjectIdList> classidAndIdsToFetch = new Dictionary<int, ObjectIdList>();

			foreach (var classIdMemberIds in viewModelQueryplanFetchCondition.ObjectsAndMembersForClasses)
			{
				var classId = classIdMemberIds.ClassId;
				classidAndItsMembersToFetch.Add(classId, classIdMemberIds.MembersIds);
				classidAndIdsToFetch.Add(classId, classIdMemberIds.ObjectsForClass);
			}

			result = new Datablock(); //new datablock for us to use
			processedAsPK = new HashSet<ObjectId>();
			// Linked ids whose class and superclasses are not registered in the plan are collected
			// here and are not fetched by this method.
			var idsFkMembers = new HashSet<ObjectId>(); //Ids from fields - we will fetch these in the next pass

			// Starts true so the first pass always runs; each pass sets it again only if at least
			// one object was added.
			bool foundAny = true;
			int pass = 0;
			while (foundAny && pass < 5) //Closure - we repeat until we have found no new deeper values - bails at 5
			{
				// At most 5 passes run. Example: orders in pass 0, their customers in pass 1,
				// customer addresses in pass 2; a deeper chain stops after pass 4 even if ids are
				// still queued.
				foundAny = false;

				foreach (var classIdMemberIds in classidAndItsMembersToFetch)
				{
					// Resolves the class whose member list applies, climbing superclasses when a
					// subclass is not itself registered.
					var classId = GetBestClassIdPossiblySuperClass(classIdMemberIds.Key, classidAndItsMembersToFetch); //ClassId of main this, or its nearest super class
					// Classes with nothing queued are skipped, which is how later passes fetch
					// only newly discovered ids.
					if (classidAndIdsToFetch.ContainsKey(classId) && classidAndIdsToFetch[classId].Count > 0) //If this datablock is not fetched/empty, skip this
					{
						//First fetch this datablock once
                        using (var dataBlockToLookAt = new Datablock())
						{ 
                            // FetchStrategy.Always is passed for every queued list; the
                            // translation list is null because only stored ids reach this point.
                            this.PMFetch(databases, classidAndIdsToFetch[classId], dataBlockToLookAt, classidAndItsMembersToFetch[classId], null, FetchStrategy.Always);
							// Cleared immediately after the fetch so the same ids are not fetched
							// again; links found below may queue new ids into this list for a
							// later pass.
							classidAndIdsToFetch[classId].Clear(); //we don't need to do it twice

							foreach (var objectContents in dataBlockToLookAt.List) //in this datablock iterate through the objects
							{
								// An object already processed as a primary object is not added or
								// expanded again, which keeps link cycles from looping.
								if (processedAsPK.Contains(objectContents.ObjectId)) //We will reprocess things when we build SQL pass 3(closure) = no good unless we take all possible roots first, updating the contents will help use find the rest
									continue;
								// Ids that were queued but not found in the store do not reach the
								// result.
								if (objectContents.ExistenceState != ExistenceState.Exists) //We skip the objectcontents we have no data for
									continue;

								// The same ObjectContents instance is moved into result, so its
								// data is not copied.
								result.List.Add(objectContents); //OK - this object is well fetched - lets move it to the result Datablock, and clean up/clear the source ASAP to keep the memory profile low
								processedAsPK.Add(objectContents.ObjectId); //Record this Id as processed

								//look at the references and single links in the objectContents - adding them to the datablocks we will fetch in next closure-pass
								foreach (var memberIndex in classidAndItsMembersToFetch[classId]) //using our member list for this objectcontents class
								{
									var readMember = objectContents.GetMember(memberIndex);
									// Only link-valued members are followed; other member values
									// stay in the contents without being traversed.
									if (readMember is SingleAssociationEnd) //single link - maybe unpack we can find the new ObjectId
									{
										ObjectId nextId = (readMember as SingleAssociationEnd).Id;
										if (nextId != null) //if we found something, but passing in the previous fetches - only add to never processed before
											if(!TakeIdAddMakeSureWeTryToFetchItsMembersNextPassEvenIfThisIsSubClass(nextId, classidAndItsMembersToFetch, classidAndIdsToFetch))
												idsFkMembers.Add(nextId);
									}
									else if (readMember is MultiAssociationEnd)//multi link - multiple idies from here
									{
										foreach (ObjectId id in (readMember as MultiAssociationEnd).List)
										{
											if (!TakeIdAddMakeSureWeTryToFetchItsMembersNextPassEvenIfThisIsSubClass(id, classidAndItsMembersToFetch, classidAndIdsToFetch))
												idsFkMembers.Add(id);
										}
									}
									else if(readMember is IndirectMultiAssociationEnd)//indirect multi link - multiple idies from here
									{
										foreach (ObjectId id in (readMember as IndirectMultiAssociationEnd).List1)
										{
											if (!TakeIdAddMakeSureWeTryToFetchItsMembersNextPassEvenIfThisIsSubClass(id, classidAndItsMembersToFetch, classidAndIdsToFetch))
												idsFkMembers.Add(id);
										}
										foreach (ObjectId id in (readMember as IndirectMultiAssociationEnd).List2)
										{
											if (!TakeIdAddMakeSureWeTryToFetchItsMembersNextPassEvenIfThisIsSubClass(id, classidAndItsMembersToFetch, classidAndIdsToFetch))
												idsFkMembers.Add(id);
										}
									}
								}
								// Any object added in this pass allows another pass, since its
								// links may have queued new ids.
								foundAny = true;
							}
							// Clear(false) empties the temporary block before disposal; the moved
							// contents live on in result.
							dataBlockToLookAt.Clear(false);
                        }
					}
				}

				pass++;
			}
		}

		/// <summary>
		/// Walks up the superclass chain until a class registered in the plan is found or there is
		/// no superclass. Example: if class 7 derives from 3 and only 3 is registered, 7 resolves
		/// to 3. If nothing is registered, the topmost class id is returned and callers must check
		/// it with ContainsKey.
		/// </summary>
		private int GetBestClassIdPossiblySuperClass(int classid, Dictionary<int, int[]> classidAndItsMembersToFetch)
		{
			// Indexes ObjectPersistenceMappers directly, so each class on the chain must have a
			// mapper.
			while ((!classidAndItsMembersToFetch.ContainsKey(classid)) && ObjectPersistenceMappers[classid].SuperClassMapper != null)
				classid = ObjectPersistenceMappers[classid].SuperClassMapper.UmlClass.InternalIndex;

			return classid;
		}

		/// <summary>
		/// Queues id for the next fetch under the best registered class for its class id and
		/// returns true; returns false when no class in its hierarchy is registered.
		/// </summary>
		private Boolean TakeIdAddMakeSureWeTryToFetchItsMembersNextPassEvenIfThisIsSubClass(ObjectId id, Dictionary<int, int[]> classidAndItsMembersToFetch, Dictionary<int, ObjectIdList> classidAndIdsToFetch)
		{
			int destinationClassId = GetBestClassIdPossiblySuperClass(id.ClassId, classidAndItsMembersToFetch);
			if (classidAndItsMembersToFetch.ContainsKey(destinationClassId)) //We have registered that we want to fetch members from this class next pass
			{
				// The id may be fetched later in the same pass if that class's turn has not yet
				// come, or in the next pass otherwise.
				classidAndIdsToFetch[destinationClassId].Add(id); //add it to the pass3 list
				return true;
			}

			return false;
		}

		/// <summary>
		/// Installing again replaces the previous implementor; there is one per mapper.
		/// </summary>
		public void InstallIImplementorOfViewModelFetch(IImplementorOfViewModelFetch obj)
        {
            this._ImplementorOfViewModelFetch = obj;
        }

        public void InstallIImplementorOfRunsServerSideViewModelNow(IImplementorOfRunServerSideViewModelNowCondition obj)
        {
            this._ImplementorOfRunServerSideViewModelNowCondition = obj;
        }

        public void InstallIImplementorOfNorviRenCacheCondition(IImplementorOfNorviRenCacheCondition obj)
        {
            this._ImplementorOfNorviRenCacheCondition = obj;
        }

        /// <summary>
        /// Returns the ids of objects matching a condition. It dispatches on the condition type to
        /// installed view-model implementors, OCL-to-SQL translation, change-point history,
        /// all-instances extent fetch or the NorviRenCache implementor, and throws EcoException for
        /// any other type.
        /// </summary>
        public virtual void PMFetchClassWithCondition(IDatabaseCollection databases, out ObjectIdList resultList, AbstractCondition condition, int maxResults, int offset)
		{
			// Always a new list; handlers only add to it.
			resultList = new ObjectIdList();


            if (condition is ViewModelCondition)
            {
                if (_ImplementorOfViewModelFetch != null)
                {
                    _ImplementorOfViewModelFetch.FetchViewModel_StartQuery(condition as ViewModelCondition);
                }
                else
                    throw new Exception("No ImplementorOfViewModelFetch found - this is necessary for executing ViewModelCondition");
            }
            else if (condition is ViewModelStreamFetchCondition)
            {
                if (_ImplementorOfViewModelFetch != null)
                {
                    this._ImplementorOfViewModelFetch.FetchViewModel_StreamFetchIds(condition as ViewModelStreamFetchCondition, resultList);
                }
                else
                    throw new Exception("No ImplementorOfViewModelFetch found - this is necessary for executing ViewModelStreamFetchCondition");
            }
            else if (condition is TBoldOclCondition)
            {
                // Same node-making, resolving and SQL-building steps as in
                // PMFetchDataWithCondition, but the rows are read as object ids by the class
                // mapper.
                Eco.Ocl.Impl.TBoldOclCondition OclCondition = (Eco.Ocl.Impl.TBoldOclCondition)condition;
                IDatabase database = null;
                IQuery query = null;
                try
                {
                    //builds a SQL parse tree, get the extent and strings for InParams from it
                    BoldSqlNodeMaker.TBoldSqlNodeMaker sqlNodeMaker = new BoldSqlNodeMaker.TBoldSqlNodeMaker(OclCondition);
                    sqlNodeMaker.Execute();
                    BoldSqlNodesResolver.TBoldSqlNodeResolver sqlNodeResolver = new BoldSqlNodesResolver.TBoldSqlNodeResolver(this, sqlNodeMaker.RootNode, sqlNodeMaker.SQLVarBindings);
                    sqlNodeResolver.Execute();

                    // Unlike the data fetch, this path requires a class id; the class mapper's
                    // database and mapper are used directly.
                    ClassPersistenceMapper ObjMapper = ObjectPersistenceMappers[OclCondition.ClassId];
                    database = databases.GetDatabase(ObjMapper.DbName);
                    query = database.GetQuery();

                    BoldSQLQuery.TBoldSQLNameSpace sqlNameSpace = new BoldSQLQuery.TBoldSQLNameSpace(database, OclCondition.PSMode);
                    // Int.MaxValue selects current data; a positive condition version selects that
                    // historic version. Example: Version 42 gives 42, Version 0 gives
                    // int.MaxValue.
                    int historyVersion = int.MaxValue;
                    if (OclCondition.Version > 0)
                        historyVersion = OclCondition.Version;
                    // Set before SQL generation so the generated query targets that version.
                    sqlNameSpace.HistoryVersion = historyVersion;

                    bool containsSQLPassthrough;
                    HandleSQLFormulation(maxResults, offset, OclCondition, database, query, sqlNodeMaker, sqlNameSpace, out containsSQLPassthrough);

                    if (condition is MetaConditionReturnPlatformQuery)
                    {
                        // The SQL text is returned as the key of a single DefaultId instead of
                        // running the query.
                        resultList.Add(new DefaultId(query.SqlText, -1));
                    }
                    else
                    {
                        try
                        {
                            // The class mapper opens and reads the query itself, applying paging
                            // and the history version; null is passed for the discriminator
                            // collection.
                            ObjectPersistenceMappers[OclCondition.ClassId].GetListUsingQuery(databases, resultList, query, historyVersion, maxResults, offset, null);
                        }
                        catch (Exception e)
                        {
                            if (containsSQLPassthrough)
                            {
                                throw new ExceptionWithSQLPassthroughSuspect(e);
                            }
                            else throw;
                        }
                    }
                }
                finally
                {
                    // Only ReleaseQuery is called here; GetListUsingQuery handles opening and
                    // closing the query.
                    if (database != null && query != null)
                    {
                        database.ReleaseQuery(query);
                    }
                }
            }
            else if (condition is ChangePointCondition)
                HandleChangePointsCondition(databases, (ChangePointCondition)condition, resultList, maxResults, offset);
            else if (condition is AllInstancesCondition)
                ObjectPersistenceMappers[condition.ClassId].PMFetchWithCondition(databases, resultList,
                    condition, maxResults, offset);
            else if (condition is Eco.Ocl.Impl.RunServerSideViewModelNowCondition)
            {
                if (_ImplementorOfRunServerSideViewModelNowCondition != null)
                {
                    this._ImplementorOfRunServerSideViewModelNowCondition.RunServerSideViewModelNow((condition as Eco.Ocl.Impl.RunServerSideViewModelNowCondition).NameOfServerSideViewModel);
                }
                else
                    throw new Exception("No ImplementorOfViewModelFetch found - this is necessary for executing ViewModelStreamFetchCondition");
            }
            else if (condition is Eco.Ocl.Impl.NorviRenCacheCondition)
            {
                if (_ImplementorOfNorviRenCacheCondition != null)
                {
                    // The implementor receives this mapper so it can run its own fetches and fills
                    // resultList directly.
                    this._ImplementorOfNorviRenCacheCondition.HandleNorviRenCacheCondition(condition as Eco.Ocl.Impl.NorviRenCacheCondition,
                        this,
                        resultList);
                }
                else
                    throw new Exception("No ImplementorOfNorviRenCacheCondition found - this is necessary for executing NorviRenCacheCondition");
            }
			else
            {
                throw new Eco.Exceptions.EcoException(
                    String.Format(CultureInfo.CurrentCulture, "{0}.PMFetchClassWithCondition: Condition must be a ConditionWithClass, not a {1}", this.GetType().Name, condition.GetType().Name));
            }
        }

        /// <summary>
        /// Turns the resolved SQL node tree into SQL text and parameters on query. Variable
        /// bindings are visited and restricted by id first, then the root node; paging limits and
        /// passthrough checks are applied to the root query before SQL text and parameters are
        /// copied to query. Any failure is rethrown wrapped with the OCL expression text.
        /// </summary>
        private void HandleSQLFormulation(int maxResults, int offset, TBoldOclCondition OclCondition,
            IDatabase database, IQuery query, BoldSqlNodeMaker.TBoldSqlNodeMaker sqlNodeMaker,
            BoldSQLQuery.TBoldSQLNameSpace globalNameSpace, out bool containsSQLPassthrough)
        {
            // Assigned before the try so the out parameter is always set even when generation
            // fails.
            containsSQLPassthrough = false;
            try
            {
                var generator = new BoldSqlQueryGenerator.TBoldSqlQueryGenerator(globalNameSpace, database.Config);
                for (int i = 0;
                    i < sqlNodeMaker.SQLVarBindings.Count;
                    i++)
                {
                    // Each variable binding is visited before the root so its query exists when it
                    // is restricted and when the root refers to it.
                    sqlNodeMaker.SQLVarBindings[i].AcceptVisitor(generator);
                    // The loop index becomes the parameter prefix number, so binding 0 uses P0,
                    // binding 1 uses P1 and so on.
                    PMFetchClassWithCondition_FixQueriesForEnv(OclCondition, query,
                        (BoldSqlNodes.TBoldSqlVariableBinding)sqlNodeMaker.SQLVarBindings[i], OclCondition.Context, globalNameSpace, i);
                }
                sqlNodeMaker.RootNode.AcceptVisitor(generator);
                // A root operation that produced no query of its own borrows its first argument's
                // query, creating one if needed, so there is always a root query to page and
                // render.
                if (!sqlNodeMaker.RootNode.HasQuery && sqlNodeMaker.RootNode is BoldSqlNodes.TBoldSqlOperation)
				{
					if(!(sqlNodeMaker.RootNode as BoldSqlNodes.TBoldSqlOperation).Args[0].HasQuery)
						(sqlNodeMaker.RootNode as BoldSqlNodes.TBoldSqlOperation).Args[0].NewQuery(globalNameSpace);
					sqlNodeMaker.RootNode.Query = (sqlNodeMaker.RootNode as BoldSqlNodes.TBoldSqlOperation).Args[0].Query;
				}

                // MaxAnswers -1 and Offset 0 leave the query unpaged.
                sqlNodeMaker.RootNode.Query.MaxAnswers = maxResults;
                sqlNodeMaker.RootNode.Query.Offset = offset;
                if (generator.AtLeastOneHasPassthrough)
                {
                    containsSQLPassthrough = true;
                    // Passthrough SQL is checked against the variable bindings only when some node
                    // used it.
                    sqlNodeMaker.RootNode.Query.CheckForSqlPassthroughParams(sqlNodeMaker.SQLVarBindings);
                }
                var strings = new List<string>();
                sqlNodeMaker.RootNode.Query.GenerateSQL(strings);
                // The generated lines are joined into one SQL text for the platform query.
                query.AssignSqlText(strings.StringsToLines());
                sqlNodeMaker.RootNode.Query.Params.TransferParams(
                    query); //Copy list with parameters from first Query to the SQL TQuery object
            }
            catch (Exception e)
            {
                // Wrapping prefixes the OCL expression so the failing query can be identified; the
                // original exception is kept as inner exception.
                throw new Exception("HandleSQLFormulation "+OclCondition.Expression + " "+e.Message, e);
            }

        }

		/// <summary>
		/// Narrows classId from a discriminator column value. The field value's string form is
		/// looked up in the discriminator; a match only replaces classId when its class id is not
		/// lower. exact is set or kept true when it already was, when the matched value is not
		/// final, or when the matched class has no subclasses. Example: classId 3, match class 5
		/// not final gives classId 5, exact true.
		/// </summary>
		public void DetermineClassId(DiscriminatorDef typeDiscriminator, IField field, ref int classId, ref bool exact)
		{
			DiscriminatorValue typeDiscriminatorValue = typeDiscriminator.Values.FindByValue(field.Value.ToString());
			if (typeDiscriminatorValue != null)
			{
				if (typeDiscriminatorValue.Class_.ClassId >= classId)
				{
					classId = typeDiscriminatorValue.Class_.ClassId;
					exact = exact || !typeDiscriminatorValue.IsFinal || !ObjectPersistenceMappers[classId].HasSubClasses;
				}
			}
		}

		//NPS->NPS
		public void ExactifyByExtent(IDatabaseCollection databases, InexactIdList idList, IdTranslationList translationList, int timestamp)
		{
			// Each round groups ids by the class of the first translated id and hands that group
			// to its class mapper; the rest are processed in later rounds until none remain.
			while (!idList.IsEmpty)
			{
				int lastClassId = - 1;
				InexactIdList classIdList = new InexactIdList();
				InexactIdList otherIdList = new InexactIdList();

				// Grouping uses the translated id's class, since an inexact id may have been
				// resolved to a new id already.
				foreach (TInexactId anInexactId in idList.Values)
				{
					ObjectId anId = translationList.TranslateToNewId(anInexactId.InnerId);
					if (lastClassId == - 1)
						lastClassId = anId.ClassId;

					if (anId.ClassId == lastClassId)
						classIdList.Add(anInexactId);
					else otherIdList.Add(anInexactId);

				}
				// lastClassId stays -1 only for an empty list, which the loop condition rules out.
				ObjectPersistenceMappers[lastClassId].ExactifyByExtent(databases, classIdList, translationList, timestamp);
				idList = otherIdList;
			}
		}


		//NPS->NPS
		public void Exactify(IDatabaseCollection databases, InexactIdList idList, IdTranslationList translationList, int timestamp)
		{
			// Like ExactifyByExtent, but each group must also share the same key definition
			// reference, so ids resolved through different keys are exactified separately.
			TInexactId anInexactId;
			int classId;
			Eco.Persistence.ORMapping.KeyDefinition sample;
			while (!idList.IsEmpty)
			{
				// Any picks the group leader; its translated class and key definition define the
				// group.
				anInexactId = idList.Any();

                ObjectId anId = translationList.TranslateToNewId(anInexactId.InnerId);
                classId = anId.ClassId;


				sample = anInexactId.KeyDef;

				InexactIdList classIdList = new InexactIdList();
				InexactIdList otherIdList = new InexactIdList();
				foreach (TInexactId inex in idList.Values)
				{
					ObjectId tid = translationList.TranslateToNewId(inex.InnerId);
					// Key definitions are compared by reference.
					if ((tid.ClassId == classId) && (sample == inex.KeyDef))
						classIdList.Add(inex);
					else otherIdList.Add(inex);
				}

				ObjectPersistenceMappers[classId].Exactify(databases, classIdList, translationList, timestamp);
				idList = otherIdList;
			}
		}

		//NOTE this method modifies in-parameters, use with care
		internal int SplitOnTimeStamp(ObjectIdCollection processNow, ObjectIdCollection processLater)
		{
			// Keeps in processNow only ids with the same timestamp as an arbitrary first id and
			// moves the rest into processLater. processLater is not cleared first, so it keeps ids
			// added by earlier calls. Throws if processNow is empty.
			int currentTS = processNow.Any.Timestamp;
			foreach (ObjectId id in processNow)
			{
				if (id.Timestamp != currentTS)
					processLater.Add(id);
			}
			foreach (ObjectId id in processLater)
			{
				processNow.Remove(id);
			}
			return currentTS;
		}


		//NOTE this method modifies in-parameters, use with care
		internal ClassPersistenceMapper SplitOnClassId(ObjectIdCollection processNow, ObjectIdCollection processLater)
		{
			// Groups by mapper reference rather than class id, so classes sharing a mapper stay
			// together; if the first id's class has no mapper, currentOM is null and only other
			// ids without a mapper stay in processNow.
			ClassPersistenceMapper currentOM = ObjectPersistenceMappers[processNow.Any.ClassId];
			// Cleared here, unlike in SplitOnTimeStamp, because callers reuse processLater every
			// round.
			processLater.Clear();
			foreach (ObjectId id in processNow)
			{
				if (ObjectPersistenceMappers[id.ClassId] != currentOM)
					processLater.Add(id);
			}
			foreach (ObjectId id in processLater)
			{
				processNow.Remove(id);
			}

			return currentOM;
		}

		/// <summary>
		/// Creates rows for new objects one class mapper at a time. Each round splits off the ids
		/// of one mapper and creates them, then continues with the rest. Example: [A1, B1, A2]
		/// creates A1 and A2, then B1.
		/// </summary>
		private void InternalPMCreate(TDatabaseCollection databases, ObjectIdCollection idList, Datablock datablock, IdTranslationList translationList, bool containsDependencies)
		{
			using (ObjectIdCollection processNow = new ObjectIdCollection(idList))
			{ 
				using (ObjectIdCollection processLater = new ObjectIdCollection(idList.Count))
				{
					while (!processNow.IsEmpty)
					{
						ClassPersistenceMapper aOM = SplitOnClassId(processNow, processLater);
						// Ids whose class has no mapper are skipped instead of being created.
						if (aOM != null)
							aOM.PMCreate(databases, processNow, datablock, translationList, containsDependencies);

						// The leftovers become the next round; the loop ends when a round leaves
						// nothing over.
						processNow.ReplaceWithItemsFrom(processLater);
					}
				}
			}
		}

		private void InternalPMDelete(TDatabaseCollection databases, ObjectIdCollection idList, Datablock dataBlock, Datablock Old_Values, IdTranslationList TranslationList)
		{
			using (ObjectIdCollection processNow = new ObjectIdCollection(idList))
			{
				using (ObjectIdCollection processLater = new ObjectIdCollection(idList.Count))
				{
					while (!processNow.IsEmpty)
					{
						ClassPersistenceMapper aOM = SplitOnClassId(processNow, processLater);
						// No null check: a deleted id without a class mapper makes this throw.
						aOM.PMDelete(databases, processNow, dataBlock, Old_Values, TranslationList);

						processNow.ReplaceWithItemsFrom(processLater);
					}
				}
			}
		}


		/// <summary>
		/// Reads the current stored single-link values of the given objects into oldValues, class
		/// by class, so the sync sink can see what links are removed.
		/// </summary>
		private void FetchPreviousSingleLinkValues(IDatabaseCollection databases, ObjectIdCollection idList, Datablock datablock, Datablock oldValues)
		{
			using (ObjectIdCollection processNow = new ObjectIdCollection(idList))
			{ 
				using (ObjectIdCollection processLater = new ObjectIdCollection(idList.Count))
				{
					while (!processNow.IsEmpty)
					{
						ClassPersistenceMapper aOM = SplitOnClassId(processNow, processLater);
						aOM.FetchPreviousSingleLinkValues(databases, processNow, datablock, oldValues);

						processNow.ReplaceWithItemsFrom(processLater);
					}
				}
			}
		}


		/// <summary>
		/// onlySingleLinks limits the update to single links; passToNullOutOneToOne chooses the
		/// pass that clears one-to-one links before the pass that sets them, as the two consecutive
		/// calls in PerformUpdate use it.
		/// </summary>
		private void InternalPMUpdate(TDatabaseCollection databases, ObjectIdCollection idList, Datablock dataBlock, Datablock oldValues, IdTranslationList translationList, bool onlySingleLinks, bool passToNullOutOneToOne)
		{
			using (ObjectIdCollection processNow = new ObjectIdCollection(idList))
			{
				using (ObjectIdCollection processLater = new ObjectIdCollection(idList.Count))
				{
					while (!processNow.IsEmpty)
					{
						ClassPersistenceMapper aOM = SplitOnClassId(processNow, processLater);
						aOM.PMUpdate(databases, processNow, dataBlock, oldValues, translationList, onlySingleLinks, passToNullOutOneToOne);

						processNow.ReplaceWithItemsFrom(processLater);
					}
				}
			}
		}

		//NPS->NPS
		public void CreatePersistentStorage(IDatabase database, IConfigureCleanPS configureCleanPS, string databaseName)
		{
			// System tables are created first from the named database definition, then each
			// persistent class mapper creates its own storage in the same database.
			TBoldCreateDatabaseSupport.CreatePersistentStorage(database, configureCleanPS, Mapping.Databases[databaseName], database.Config, TableTable);

			foreach (ClassPersistenceMapper aPM in ObjectPersistenceMappers)
			{
				if (aPM != null)
					aPM.CreatePersistentStorage(database);
			}
		}

		/// <summary>
		/// Splits ids into those whose constrained links point at objects still to be created in
		/// this save (dependentObjects) and the rest (nonDependentObjects).
		/// </summary>
		private void FindNonDependent(ObjectIdCollection ids,
			ObjectIdCollection dependentObjects, ObjectIdCollection nonDependentObjects,
			Datablock dataBlock, IdTranslationList translationList)
		{
			foreach (ObjectId id in ids)
			{
				// Every id lands in exactly one of the two output collections.
				if (ObjectRefersToNonSavesObject(id, dataBlock, translationList))
					dependentObjects.Add(id);
				else nonDependentObjects.Add(id);
			}
		}

		/// <summary>
		/// True when any assigned single link of the object is constrained or uses an
		/// auto-increment key and points to an object whose state in the datablock is NotCreated.
		/// </summary>
		private bool ObjectRefersToNonSavesObject(ObjectId id, Datablock dataBlock, IdTranslationList translationList)
		{
			ObjectContents oc = dataBlock.GetObjectContents(id);
			ClassPersistenceMapper aPM = ObjectPersistenceMappers[id.ClassId];

			// Unassigned members and empty links cannot create a dependency and are skipped.
			for (int i = 0; i < oc.MemberCount; i++)
			{
				if (!oc.IsMemberAssigned(i))
					continue;
				SingleAssociationEnd link = oc.GetMember(i) as SingleAssociationEnd;
				if (link == null || link.Id == null)
					continue;
				
				// The member mapper for a single-link member is cast to the embedded single-link
				// mapper type, which every such member's mapper is expected to be.
				TBoldEmbeddedSingleLinkDefaultMapper nsslm = (TBoldEmbeddedSingleLinkDefaultMapper) aPM.MemberPersistenceMappers[aPM.MemberMapperIndexByMemberIndex(i)];
				// Links that are neither constrained nor auto-increment keyed can be written in
				// any order, so they are ignored.
				if (!(nsslm.IsConstrained || nsslm.Key.IsAutoInc))
					continue;
				// Translation maps a temporary id to its allocated id; a null result means the
				// target cannot be resolved and the link is skipped.
				ObjectId translatedId = translationList.TranslateToNewId(link.Id);
				if (translatedId == null)
					continue;
				ObjectContents onc = dataBlock.GetObjectContents(translatedId);
				// Only targets present in this datablock and not yet created count; targets
				// already stored impose no order.
				if (onc != null && onc.ExistenceState == ExistenceState.NotCreated)
					//it refers to object that will be created during the transaction
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the distinct targets of secondary-key links (link keys that are not the id key)
		/// assigned in the updated objects, so PMUpdate can fetch their key attributes before
		/// saving.
		/// </summary>
		private ObjectIdList FindModifiedSecondaryKeyLinks(ObjectIdList IdList, Datablock dataBlock)
		{
			// Used as a set so each target appears once however many objects refer to it.
			Hashtable affectedIds = new Hashtable();
			foreach (ObjectId anId in IdList)
			{
				ClassPersistenceMapper aPM = ObjectPersistenceMappers[anId.ClassId];
				// No null check on the mapper: every id in the list must belong to a persistent
				// class.
				if (!aPM.HasSecondaryKeyLinks)
					continue;
				ObjectContents oc = dataBlock.GetObjectContents(anId);
				for (int i = 0; i < aPM.MemberPersistenceMappers.Count; i++)
				{
					TBoldEmbeddedSingleLinkDefaultMapper anMP = aPM.MemberPersistenceMappers[i] as TBoldEmbeddedSingleLinkDefaultMapper;
					if (anMP == null)
						continue;
					// Only links whose key is not the id key need the target's attributes to build
					// the stored value.
					if (!anMP.Key.IsId)
					{   //it is a SK-link
						if (oc.IsMemberAssigned(anMP.MemberIndex))
						{
							SingleAssociationEnd link = oc.GetMember(anMP.MemberIndex) as SingleAssociationEnd;
							if (link != null && link.Id != null)
								affectedIds[link.Id] = link.Id;
						}
					}
				}
			}
			// The output order follows hashtable enumeration and is not defined.
			ObjectIdList ol = new ObjectIdList();
			foreach (ObjectId id in affectedIds.Keys)
			{
				ol.Add(id);
			}
			return ol;
		}

		/// <summary>
		/// Rewrites each assigned secondary-key link so its target id is rebuilt from the target's
		/// key attributes. Targets being saved take those attributes from dataBlock; stored targets
		/// take them from SecKeyDatablock, filled by PMUpdate.
		/// </summary>
		private void ReplaceSecondaryKeyReferences(ObjectIdCollection IdList, Datablock dataBlock, Datablock SecKeyDatablock, IdTranslationList TranslationList)
		{
			foreach (ObjectId anId in IdList)
			{
				ClassPersistenceMapper aPM = ObjectPersistenceMappers[anId.ClassId];
				// Null mappers are skipped here, unlike in FindModifiedSecondaryKeyLinks.
				if (aPM == null || !aPM.HasSecondaryKeyLinks)
					continue;
				ObjectContents oc = dataBlock.GetObjectContents(anId);
				for (int i = 0; i < aPM.MemberPersistenceMappers.Count; i++)
				{
					TBoldEmbeddedSingleLinkDefaultMapper sslm = aPM.MemberPersistenceMappers[i] as TBoldEmbeddedSingleLinkDefaultMapper;
					if (sslm == null)
						continue;
					if (!sslm.Key.IsId)
					{   //it is a SK-link
						if (oc.IsMemberAssigned(sslm.MemberIndex))
						{
							SingleAssociationEnd link = oc.GetMember(sslm.MemberIndex) as SingleAssociationEnd;
							if (link != null && link.Id != null)
							{ // The list contains an SK-link that is used
								IKeyMapper keyMapper = sslm.Key.KeyMapper;
								// A target in the same save supplies its own new attributes;
								// otherwise the pre-fetched copy is used.
								ObjectContents oc1 = dataBlock.GetObjectContents(link.Id);
								// Targets that already exist are read from the pre-fetched block
								// as well, so their stored key attributes are used.
								if (oc1 == null || oc1.ExistenceState == ExistenceState.Exists)
								{
									oc1 = SecKeyDatablock.GetObjectContents(link.Id);
								}
								if (oc1 != null)
								{
									// A one-entry translation list changes just this link from the
									// old id to the key-derived id without touching other
									// references.
									IdTranslationList itl = new IdTranslationList();
									// The target class mapper supplies which members and columns
									// make up the key; TranslationList is passed so linked parts
									// of the key can be translated.
									ObjectId newId = keyMapper.NewIdFromAttributes(oc1, sslm.OtherEndObjectMapper.MemberIndexListForKeyDefinition(sslm.Key), TranslationList);
									itl.AddTranslation(link.Id, newId);
									link.ApplyTranslationList(itl);
								}
							}
						}
					}
				}
			}
		}

        #endregion

        #region PMUpdate
        /// <summary>
        /// Saves the objects in idList using the values in dataBlock. It fetches secondary-key link
        /// targets, reserves PreUpdate ids, takes a new timestamp from each database that uses a
        /// timestamp table, then runs PerformUpdate directly or through the transaction manager.
        /// timestamp, aResult and aSyncVersion are read back from the shared parameters.
        /// </summary>
        public void PMUpdate(IDatabaseCollection databases, ObjectIdList idList, Datablock dataBlock, UpdatePrecondition precondition, IdTranslationList translationList, ref int timestamp, out UpdateResult aResult, out SyncVersion aSyncVersion, ISyncSink syncSink)
        {
            // An empty list does nothing and returns null result and sync version, not OkResult.
            if (idList.Count == 0)
            {
                aResult = null;
                aSyncVersion = null;
                return;
            }

            // Per-database runtime state (the current timestamp) travels with the update
            // parameters.
            TDatabaseCollection databasesRT = new TDatabaseCollection(databases);
            Datablock secKeyDatablock = null;
            if (HasSecondaryKeyLinks)
            {
                ObjectIdList secKeyIds = FindModifiedSecondaryKeyLinks(idList, dataBlock);
                if (secKeyIds.Count > 0)
                {
                    secKeyDatablock = new Datablock();
                    // Targets are fetched with an empty member array;
                    // ReplaceSecondaryKeyReferences later reads their key attributes from this
                    // block.
                    PMFetch(databases, secKeyIds, secKeyDatablock, new int[] { }, translationList, FetchStrategy.Always);
                }
            }
            // Runs before any write and sorts idList in place as a side effect.
            ReserveNewIds(databases, dataBlock, idList, translationList);
            foreach (TDatabaseRT databaseRT in databasesRT)
            {
                // A database without a timestamp table gets -1. With several databases using the
                // table, timestamp ends up as the value of the last one enumerated.
                if (databaseRT.Database.Config.UseTimestampTable)
                {
                    // GetNewTimeStamp commits its own transaction when none is open, so the
                    // increment can be committed before the update itself runs.
                    databaseRT.CurrentTimeStamp = GetNewTimeStamp(databaseRT.Database);
                    timestamp = databaseRT.CurrentTimeStamp;
                }
                else
                    databaseRT.CurrentTimeStamp = -1;
            }

            // Everything PerformUpdate needs is packed in one object because the transaction
            // manager receives it as a plain object and passes it back.
            TUpdateParameters parameters = new TUpdateParameters()
            {
                Databases = databases,
                IdList = idList,
                ValueSpace = dataBlock,
                Precondition = precondition,
                TranslationList = translationList,
                Timestamp = timestamp,
                SyncSink = syncSink,
                SecKeyDatablock = secKeyDatablock,
                DatabasesRT = databasesRT
            };
            // With a manager, the parameters and this mapper are handed over together with the
            // databases; otherwise PerformUpdate runs here with no transaction handling of its
            // own.
            if (databases.TransactionManager != null)
                databases.TransactionManager.PerformOperationInTransaction(parameters, this, databases);
            else
                PerformUpdate(parameters);

            // PerformUpdate writes its outcome into parameters, so the values are read back here
            // on both paths.
            timestamp = parameters.Timestamp;
            aResult = parameters.aResult;
            aSyncVersion = parameters.aSyncVersion;
        }

        /// <summary>
        /// A new id whose allocated id is already in the deleted list stands for a row that is
        /// kept: it is removed from the deleted and new lists and added to the modified list.
        /// </summary>
        private void PerformUpdate_DetectCreateDelete(TUpdateParameters parameters, ObjectIdCollection newObjectIds, ObjectIdCollection deletedObjectIDList,
            ObjectIdCollection modifiedObjectIDList, ObjectIdCollection newObjectIDList)
        {
            foreach (ObjectId id in newObjectIds)
            {
                // The comparison uses the translated id because the deleted list holds stored ids.
                ObjectId translatedId = parameters.TranslationList.TranslateToNewId(id);
                //it is an id for a new object, but it is in the deleted objects list, so it must be modified

                if (deletedObjectIDList.Contains(translatedId))
                {
                    deletedObjectIDList.Remove(translatedId);
                    modifiedObjectIDList.Add(id);
                    newObjectIDList.Remove(id);
                }
            }
        }

        /// <summary>
        /// Runs one save inside whatever transaction the caller set up. It checks the model
        /// checksum and the precondition, sorts ids into new, deleted and modified, creates new
        /// objects generation by generation, updates modified ones in two passes, deletes by
        /// descending generation and finally submits the change to the sync sink. Returns false
        /// only when the precondition fails.
        /// </summary>
        public bool PerformUpdate(object operationParams)
        {
            StaticDependencyEquivalenceGroup aDEG;
            TUpdateParameters parameters = (TUpdateParameters)operationParams;

            if (parameters.Precondition is ModelChecksumPrecondition)
            {
                var serverCheckSum = (parameters.Precondition as ModelChecksumPrecondition).ModelChecksum;
                // A checksum of -1 skips the check; any other value must match this model's
                // checksum or the save is refused.
                if ((serverCheckSum != -1) && (TypeSystem.CheckSum != serverCheckSum))
                {
                    throw new Eco.Exceptions.UpdateWithWrongModelException(
                        "Client has different model than Server. Save is not allowed." +
                        " Client=" + serverCheckSum +
                        " Server=" + TypeSystem.CheckSum
                    );
                }
                // In this mode nothing is written: the current stored state of the ids is fetched
                // and submitted to the sync sink so other clients refresh, and true is returned.
                if ((parameters.Precondition as ModelChecksumPrecondition).SuspectExternalInvalidateRunNoUpdate)
                {
                    // Fetch and submit happen under the sink's lock so the submitted state matches
                    // the stored state.
                    if (parameters.SyncSink != null)
                        lock (parameters.SyncSink.SyncRoot)
                        {
                            Eco.DataRepresentation.Datablock UpdatedObjects = new Eco.DataRepresentation.Datablock();
                            this.PMFetch(parameters.Databases, parameters.IdList, UpdatedObjects, new int[] { }, parameters.TranslationList, FetchStrategy.Always);
                            parameters.aSyncVersion = parameters.SyncSink.Submit(new CommitBlock(UpdatedObjects, new Eco.DataRepresentation.Datablock()), operationParams, TypeSystem);
                        }
                    return true;
                }
            }

            // Only optimistic locking preconditions are checked; the result is kept in parameters
            // so the caller can inspect conflicts.
            parameters.aResult = EnsurePrecondition(parameters.Databases, parameters.Precondition, parameters.TranslationList);
            if (parameters.aResult.Failed)
                return false;

            // Old values are only collected when a sync sink will receive them.
            Datablock OldValues = parameters.SyncSink == null ? null : new Datablock();

            ObjectIdCollection newObjectIDList = new ObjectIdCollection();
            ObjectIdCollection deletedObjectIDList = new ObjectIdCollection();
            ObjectIdCollection modifiedObjectIDList = new ObjectIdCollection();
            // Each id is sorted by its existence state: NotCreated is new, NotExists is deleted,
            // any other state is modified.
            foreach (ObjectId id in parameters.IdList)
            {
                ExistenceState objectState = parameters.ValueSpace.GetObjectContents(id).ExistenceState;
                if (objectState == ExistenceState.NotCreated)
                    newObjectIDList.Add(id);
                else if (objectState == ExistenceState.NotExists)
                    deletedObjectIDList.Add(id);
                else modifiedObjectIDList.Add(id);
            }

            // Generations run from 0 upward so that, within one save, objects of lower generations
            // are created before those of higher ones.
            for (int i = 0; i <= m_HighestGeneration; i++)
            {
				//First create all objects without dependencies
				ObjectIdCollection createList = new ObjectIdCollection();
                // Objects in a group with cyclic dependencies cannot be created in one pass and
                // are handled by the loop below.
                ObjectIdCollection createWithLinksList = new ObjectIdCollection();
                foreach (ObjectId id in newObjectIDList)
                {
                    aDEG = null;

                    // A class without a mapper has no group, and its ids satisfy the generation
                    // test on every pass.
                    ClassPersistenceMapper classMapper = ObjectPersistenceMappers[id.ClassId];
                    if (classMapper != null)
                        aDEG = classMapper.EquivalenceGroup;

					if (aDEG == null || aDEG.Generation == i)
					{
						if (aDEG != null && aDEG.ContainsCycles)
							createWithLinksList.Add(id);
						else createList.Add(id);
					}
				}
				// Secondary-key references are rewritten before ids are generated, since generated
				// ids may derive from attributes that include those links.
				ReplaceSecondaryKeyReferences(createList, parameters.ValueSpace, parameters.SecKeyDatablock, parameters.TranslationList);
                // FromAttributes ids are calculated now, after PreUpdate ids were reserved in
                // PMUpdate.
                GenerateNewIds(parameters.Databases, parameters.ValueSpace, createList, parameters.TranslationList);
                //Create/Delete objects
                PerformUpdate_DetectCreateDelete(parameters, createList, deletedObjectIDList, modifiedObjectIDList,
                    newObjectIDList);

                // false means constrained links to objects not yet created are not written during
                // the insert.
                InternalPMCreate(parameters.DatabasesRT, createList, parameters.ValueSpace, parameters.TranslationList, false);

				// Repeats until every object with cyclic dependencies has been created, taking
				// first those whose constrained links point at nothing still to be created.
				while (!createWithLinksList.IsEmpty)
				{
					ObjectIdCollection createWL = new ObjectIdCollection();
					ObjectIdCollection createNonDependentWL = new ObjectIdCollection();
					// The first collection receives ids that still refer to uncreated objects and
					// the second those that do not, so createWL holds the creatable objects and
					// createNonDependentWL the rest.
					FindNonDependent(createWithLinksList, createNonDependentWL, createWL, parameters.ValueSpace, parameters.TranslationList);
					bool createLinks = false;
					createWithLinksList = createNonDependentWL;
					// If nothing is creatable, all remaining objects are inserted at once with
					// createLinks true and their links are then written by updates, which breaks
					// the cycle and ends the loop.
					if (createWL.IsEmpty)
					{ //rescue - no non-dependentended anens are found, so we create all remaining for now
						createLinks = true;
                        createWL = createNonDependentWL;
                        createWithLinksList = new ObjectIdCollection();
					}

					ReplaceSecondaryKeyReferences(createWL, parameters.ValueSpace, parameters.SecKeyDatablock, parameters.TranslationList);
					GenerateNewIds(parameters.Databases, parameters.ValueSpace, createWL, parameters.TranslationList);
					//Create/Delete objects
					PerformUpdate_DetectCreateDelete(parameters, createWL, deletedObjectIDList, modifiedObjectIDList, newObjectIDList);

					InternalPMCreate(parameters.DatabasesRT, createWL, parameters.ValueSpace, parameters.TranslationList, createLinks);
					if (createLinks)
					{
                        // Links of the rescued objects are written in two passes, the true pass
                        // first and then the false pass, as for modified objects.
                        InternalPMUpdate(parameters.DatabasesRT, createWL, parameters.ValueSpace, null, parameters.TranslationList, createLinks, true);
                        InternalPMUpdate(parameters.DatabasesRT, createWL, parameters.ValueSpace, null, parameters.TranslationList, createLinks, false);
					}
				}

            }
            // Modified objects are updated after every create so their links can point at newly
            // created rows.
            if (!modifiedObjectIDList.IsEmpty)
            {
				ReplaceSecondaryKeyReferences(modifiedObjectIDList, parameters.ValueSpace, parameters.SecKeyDatablock, parameters.TranslationList);
				InternalPMUpdate(parameters.DatabasesRT, modifiedObjectIDList, parameters.ValueSpace, OldValues, parameters.TranslationList, false, true);
                InternalPMUpdate(parameters.DatabasesRT, modifiedObjectIDList, parameters.ValueSpace, OldValues, parameters.TranslationList, false, false);
			}

            // Links of objects about to be deleted are read before the rows go.
            if (OldValues != null)
                FetchPreviousSingleLinkValues(parameters.DatabasesRT.Databases, deletedObjectIDList, null, OldValues);

			// Deletes run from the highest generation down, the reverse of creation order.
			for (int i = m_HighestGeneration; i >= 0; i--)
			{
				ObjectIdCollection oneGenDeletedIds = new ObjectIdCollection();
				foreach (ObjectId id in deletedObjectIDList)
				{
					// No null check: every deleted id must belong to a class with a mapper and an
					// equivalence group.
					if (ObjectPersistenceMappers[id.ClassId].EquivalenceGroup.Generation == i)
						oneGenDeletedIds.Add(id);
				}
				if (!oneGenDeletedIds.IsEmpty)
				{
					InternalPMDelete(parameters.DatabasesRT, oneGenDeletedIds, parameters.ValueSpace, OldValues, parameters.TranslationList);
				}
			}
			// Translation is applied to the value space under the sink lock so the submitted
			// commit block uses the final ids.
			if (parameters.SyncSink != null)
            {
                lock (parameters.SyncSink.SyncRoot)
                {
                    parameters.ValueSpace.ApplyTranslationList(parameters.TranslationList);
                    parameters.aSyncVersion = parameters.SyncSink.Submit(
                        new CommitBlock(parameters.ValueSpace, OldValues), operationParams, TypeSystem);
                }
            }
            else
            {
                //the SyncVersion that was returned is not relevant for a server because no syncing is involved
                parameters.aSyncVersion = SyncVersion.None;
            }
            // Reached only after all writes; the transaction itself is handled by the caller.
            return true;
        }

        /// <summary>
        /// Allocates final ids for unsaved objects whose id mapper uses PreUpdate allocation and
        /// records them in TranslationList. Sorts IdList in place first, and reserves every id
        /// before any is allocated.
        /// </summary>
        public void ReserveNewIds(IDatabaseCollection Databases, Datablock dataBlock, ObjectIdList IdList, IdTranslationList TranslationList)
        {
            IdList.Sort();
            foreach (ObjectId anId in IdList)
            {
                // Non-storable ids belong to new objects or objects created and deleted in the
                // same session.
                if (!anId.IsStorable)
                    //it is a new or newly-deleted object 
                {
                    IKeyMapper keyMapper = ObjectPersistenceMappers[anId.ClassId].IdMapper;
                    // Reserving for all ids first lets the key mapper claim the whole batch before
                    // individual ids are taken.
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.PreUpdate)
                    {
                        keyMapper.ReserveId();
                    }
                }
            }

            foreach (ObjectId anId in IdList)
            {
                if (!anId.IsStorable)
                //it is a new or newly-deleted object 
                {
                    ClassPersistenceMapper aOM = ObjectPersistenceMappers[anId.ClassId];	//What class is alloc compatible with this id
                    IKeyMapper keyMapper = aOM.IdMapper;
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.PreUpdate)
                    { //The id mapper for the class can allocate the id
                        // one counter for the mapping, in the root class's database: ids stay unique across databases
                        ObjectId newID = keyMapper.NewIdPreUpdate(Databases.GetDatabase(RootClassObjectPersistenceMapper.DbName), anId);
                        // Later writes and the caller see the new id through this translation.
                        TranslationList.AddTranslation(anId, newID);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates ids from key attributes for new objects whose id mapper uses FromAttributes
        /// allocation; other allocation modes are left to ReserveNewIds or the database.
        /// </summary>
        public void GenerateNewIds(IDatabaseCollection Databases, Datablock dataBlock, ObjectIdCollection IdList, IdTranslationList TranslationList)
        {
            foreach (ObjectId anId in IdList)
            {
                if (!anId.IsStorable)
                //it is a new or newly-deleted object 
                {
                    ClassPersistenceMapper aOM = ObjectPersistenceMappers[anId.ClassId];
                    IKeyMapper keyMapper = aOM.IdMapper;
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.FromAttributes)
                    {   //no external resources, calculate new id from attributes
                        ObjectContents oc = dataBlock.GetObjectContents(anId);
                        // The class's id key definition selects which members feed the
                        // calculation, and TranslationList resolves linked members already given
                        // new ids.
                        ObjectId newID = keyMapper.NewIdFromAttributes(oc, aOM.MemberIndexListForKeyDefinition(aOM.IdKey), TranslationList);
                        TranslationList.AddTranslation(anId, newID);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the nearest class mapper that is a superclass of, or equal to, the mapper of
        /// every id. Example: ids of classes B and C that both derive from A give A's mapper.
        /// Throws ArgumentException for an empty list.
        /// </summary>
        public ClassPersistenceMapper CommonSuperClassObjectMapper(ObjectIdList idList)
        {
            if (idList.Count == 0)
            {
                throw new ArgumentException("ObjectIdList is empty");
            }
            ClassPersistenceMapper classMapper = ObjectPersistenceMappers[idList[0].ClassId];
            for (int i = 1; i < idList.Count; i++)
            {
                // Folds pairwise from the first id's mapper.
                classMapper = classMapper.LeastCommonSuperClassMapper(ObjectPersistenceMappers[idList[i].ClassId]);
            }
            return classMapper;
        }

        /// <summary>
        /// Used by the clock log and as fallback in PMTimeForTimestamp, so a custom clock affects
        /// both.
        /// </summary>
        public DateTime GetCorrectTime()
        {
            return (OnGetCurrentTime == null) ? DateTime.UtcNow : OnGetCurrentTime();
        }

        #region Mapping
        /// <summary>
        /// Completes and checks the mapping in four passes. Each class mapper first builds its
        /// structures. The second pass checks versioning, members sharing columns and unmapped
        /// members. The third links key columns to members and checks key compatibility. The last
        /// checks auto-increment id mappers. Hard errors throw at once; frozen-key problems are
        /// collected with AddMappingError.
        /// </summary>
        private void BuildMappingStructs(IDatabaseCollection Databases)
        {
            // All class mappers are built before any cross-class check, since later checks read
            // superclass and subclass mappers.
            for (int i = 0; i < ObjectPersistenceMappers.Length; i++)
            {
                ClassPersistenceMapper aPM = ObjectPersistenceMappers[i];
                if (aPM != null)
                {
                    aPM.BuildMappingStructs(Mapping.Classes[aPM.ExpressionName],
                        Databases.GetDatabase(aPM.DbName));
                }
            }

            for (int i = 0; i < ObjectPersistenceMappers.Length; i++)
            {
                ClassPersistenceMapper aPM = ObjectPersistenceMappers[i];
                if (aPM != null)
                {
                    // A versioned class must not have an unversioned superclass that has its own
                    // main alias.
                    if (aPM.Versioned && aPM.SuperClassMapper != null && !aPM.SuperClassMapper.Versioned
                        && aPM.SuperClassMapper.MainAlias != null
                        )
                    {
                        throw new Eco.Exceptions.EcoException(String.Format(CultureInfo.CurrentCulture, "Class {0} is versioned, but not its super class {1}",
                            aPM.ExpressionName, aPM.SuperClassMapper.ExpressionName));
                    }
                    // Stays true only when every subclass, including this class, uses the same id
                    // key definition object.
                    aPM.AllSubclassesHasSameKeyDef = true;
                    for (int j = 0; j < aPM.AllSubClassesIncludingSelf.Count; j++)
                    {
                        if (aPM.AllSubClassesIncludingSelf[j].IdKey != aPM.IdKey)
                        {
                            aPM.AllSubclassesHasSameKeyDef = false;
                        }
                    }

                    ClassDefinition aCD = Mapping.Classes[aPM.ExpressionName];
                    // A missing definition is only an error when the superclass has one.
                    if (aCD == null && aPM.SuperClassMapper != null && Mapping.Classes[aPM.SuperClassMapper.ExpressionName] != null)
                    {
                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Missing persistence mapping definition for class {0}", aPM.ExpressionName));
                    }
                    // Keyed by column reference, to detect two members mapped to the same non-key
                    // column.
                    Hashtable memberPersistenceMappersByClassColumnName = new Hashtable();
                    // Collects every column used by any key of any alias; sharing these between
                    // members is allowed.
                    Hashtable keyDefinitionColumnNames = new Hashtable();
                    foreach (AliasDefinition ad in aPM.Aliases)
                    {
                        foreach (KeyImplementation ki in ad.Keys)
                        {
                            for (int j = 0; j < ki.KeyColumns.Count; j++)
                            {
                                if (!keyDefinitionColumnNames.ContainsKey(ki.KeyColumns[j].Column))
                                {
                                    keyDefinitionColumnNames.Add(ki.KeyColumns[j].Column, ki.KeyColumns[j].Column);
                                }
                            }
                        }
                    }
                    if (aCD != null)
                    {


						foreach (Eco.Persistence.ORMapping.StructuralFeatureDefinition aPersistentMember in aCD.AllFeatures)
                        {
                            TBoldMemberPersistenceMapper persistenceMapper;
                            // Pseudo members are found by name; others through the UML feature
                            // index, which may have no member mapper (-1).
                            if (aPersistentMember.Pseudo)
                                persistenceMapper = aPM.MemberPersistenceMappers.GetPseudoMember(aPersistentMember.Name);
                            else
                            {
                                Eco.UmlRt.IStructuralFeature sf = aPM.UmlClass.AllStructuralFeatures.GetItemByName(aPersistentMember.Name);
                                if (sf == null)
                                {
                                    throw new Eco.Exceptions.InvalidMappingException(
                                        String.Format(CultureInfo.CurrentCulture, "Unknown Member: {0}.{1}", aPM.UmlClass.Name, aPersistentMember.Name));
                                }

                                int index = aPM.MemberMapperIndexByMemberIndex(sf.IndexInAllStructuralFeatures);
                                if (index != -1)
                                    persistenceMapper = aPM.MemberPersistenceMappers[index];
                                else
                                    persistenceMapper = null;
                            }

                            if (persistenceMapper != null)
                            {
                                // The member mapper's structures must be built before its column
                                // references can be read.
                                persistenceMapper.BuildMappingStructs(aPersistentMember, Databases);
                                for (int i2 = 0; i2 < persistenceMapper.ColumnReferences.Count; i2++)
                                {
                                    if (!keyDefinitionColumnNames.ContainsKey(persistenceMapper.ColumnReferences[i2].Column))
                                    {
                                        if (memberPersistenceMappersByClassColumnName.ContainsKey(persistenceMapper.ColumnReferences[i2]))
                                        {
                                            throw new Eco.Exceptions.InvalidMappingException(
                                                String.Format("Two members ({0} and {1}) for class {2} are stored in the same column ({3})",
                                                    persistenceMapper.ExpressionName,
                                                    ((TBoldMemberPersistenceMapper)memberPersistenceMappersByClassColumnName[persistenceMapper.ColumnReferences[i2]]).ExpressionName,
                                                    aPM.ExpressionName,
                                                    persistenceMapper.ColumnReferences[i2].Column.SqlName));
                                        }
                                        memberPersistenceMappersByClassColumnName.Add(persistenceMapper.ColumnReferences[i2], persistenceMapper);
                                    }
                                } //end for i2
                            } // end if(persistenceMapper <> null)
                        } //end foreach(TPersistentMember aPersistentMember in aCD.AllMembers)
                    }
                    // Members without a mapping structure are only allowed in abstract classes,
                    // which are then flagged with HasAbstractMembers; custom-fetch members are
                    // exempt.
                    for (int i2 = 0; i2 < aPM.MemberPersistenceMappers.Count; i2++)
                    {
                        TBoldMemberPersistenceMapper aMPM = aPM.MemberPersistenceMappers[i2];
                        if (aMPM != null  && !aMPM.CustomFetch && !aMPM.HasMappingStruct)
                        {
                            if (!aPM.IsAbstract)
                            {
                                throw new Eco.Exceptions.InvalidMappingException(String.Format("Member {0}.{1} does not have any persistence mapping defined", aPM.ExpressionName, aMPM.ExpressionName)
                                    );
                            }
                            else
                                aPM.HasAbstractMembers = true;
                        }
                    }
                } // if aPM <> null
            }

            for (int i = 0; i < ObjectPersistenceMappers.Length; i++)
            {
                ClassPersistenceMapper aPM = ObjectPersistenceMappers[i];
                if (ObjectPersistenceMappers[i] != null)
                {
                    // Maps each key definition to the member and column indices that hold its
                    // values; GenerateNewIds and ReplaceSecondaryKeyReferences read it through
                    // MemberIndexListForKeyDefinition.
                    aPM.fMemberIndexListForKeyDefinition = new Hashtable();
                    // When several members share a column, one member is chosen per column. A
                    // DB-assigned mapper already stored is replaced by the next one; a DB-assigned
                    // newcomer never replaces the stored one; a generic attribute mapper replaces
                    // a stored non-DB-assigned one; otherwise the first stays.
                    Hashtable aColumnMemberMap = new Hashtable();



                    //Fill AColumnMemberMap
                    for (int j = 0; j < aPM.MemberPersistenceMappers.Count; j++)
                    {
                        TBoldMemberPersistenceMapper aMPM = aPM.MemberPersistenceMappers[j];
                        // Members without column references take no part in the column map.
                        if (aMPM.ColumnReferences != null)
                        {
                            for (int k = 0; k < aMPM.ColumnReferences.Count; k++)
                            {
                                ColumnDefinition aColumn = aMPM.ColumnReferences[k].Column;
                                TBoldMemberPersistenceMapper aCurrentMapper = (TBoldMemberPersistenceMapper)aColumnMemberMap[aColumn];
                                if (aCurrentMapper == null)
                                {
                                    aColumnMemberMap[aColumn] = aMPM;
                                }
                                else if (aCurrentMapper.IsDbAssigned)
                                {
                                    aColumnMemberMap[aColumn] = aMPM;
                                }
                                else if (aMPM.IsDbAssigned)
                                {
                                    aColumnMemberMap[aColumn] = aCurrentMapper;
                                }
                                else if (aMPM is TBoldAbstractGenericAttributeMapper)
                                {
                                    aColumnMemberMap[aColumn] = aMPM;
                                }
                            }
                        }
                    }

                    foreach (AliasDefinition ad in aPM.Aliases)
                    {
                        foreach (DiscriminatorImplementation di in ad.Discriminators)
                        {
                            TBoldMemberPersistenceMapper aMPM = (TBoldMemberPersistenceMapper)aColumnMemberMap[di.ColumnRef.Column];
                            if (aMPM != null)
                            {
                                // A member whose column holds a discriminator is marked so its
                                // value is handled as part of the discriminator.
                                aMPM.ColumnsCoveredByDiscriminator = true;
                            }
                        }
                        foreach (KeyImplementation ki in ad.Keys)
                        {
                            // Built lazily so keys with no column held by a member get no entry.
                            ArrayList memberAndColumnIndex = null;
                            for (int k = 0; k < ki.KeyColumns.Count; k++)
                            {
                                TBoldMemberPersistenceMapper aMPM = (TBoldMemberPersistenceMapper)aColumnMemberMap[ki.KeyColumns[k].Column];
                                if (aMPM != null)
                                {
                                    // A single-column attribute sharing a key column must use a
                                    // compatible attribute mapping with the key's mapping at the
                                    // same position.
                                    if (aMPM is TBoldGenericSingleColumnAttributeMapper)
                                    {
                                        TBoldGenericSingleColumnAttributeMapper aGSCAM = (TBoldGenericSingleColumnAttributeMapper)aMPM;
                                        ISingleColumnAttributemapping aKeyAM = (ISingleColumnAttributemapping)ki.Key.Attributemappings[k];
                                        if (!aGSCAM.UsesCompatibleMapping(aKeyAM))
                                        {
                                            throw new Eco.Exceptions.InvalidMappingException(String.Format("Attribute {0}.{1} and key {2} have incompatible attribute mappings ({3} vs {4})",
                                                aPM.ExpressionName,
                                                aMPM.ExpressionName,
                                                ki.Key.Name,
                                                aGSCAM.Mapping.GetType().FullName,
                                                aKeyAM.GetType().FullName));
                                        }
                                    }
                                    else if (!(aMPM is TBoldEmbeddedSingleLinkDefaultMapper))
                                    {
                                        // Only single-column attributes and embedded single links
                                        // may share a column with a key.
                                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Attribute {0}.{1} has more than one column, and is mapped to an id ({2})",
                                            aPM.ExpressionName,
                                            aMPM.ExpressionName,
                                            ki.Key.Name));
                                    }
                                    // Key columns must be non-null, so a nullable generic
                                    // attribute cannot hold one.
                                    if ((aMPM is TBoldAbstractGenericAttributeMapper) && aMPM.AllowNull)
                                    {
                                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Attribute {0}.{1} is used as a key. It must not allow NULL",
                                            aPM.ExpressionName,
                                            aMPM.ExpressionName,
                                            ki.Key.Name));
                                    }

                                    // Copies this column's SQL type to the same column position of
                                    // every implementation of the key with the same AutoInc
                                    // setting, so their types match.
                                    foreach (KeyImplementation otherKeyImpl in ki.Key.KeyImplementations)
                                    {
                                        if (ki.AutoInc == otherKeyImpl.AutoInc)
                                            otherKeyImpl.KeyColumns[k].Column.SqlType = ki.KeyColumns[k].Column.SqlType;
                                    }

                                    aMPM.ColumnsCoveredByKey = true;
                                    // Auto-increment keys need no check here; the database assigns
                                    // them.
                                    if (ki.Key.IsAutoInc)
                                    {
                                    }
                                    else
                                    {
                                        // A member sharing a non-auto-increment key column must be
                                        // frozen, DB-assigned or an embedded link; otherwise a
                                        // mapping error is recorded and the constructor throws
                                        // later.
                                        if (!(aMPM.IsFrozen || aMPM.IsDbAssigned || aMPM is TBoldEmbeddedSingleLinkDefaultMapper))
                                            AddMappingError(String.Format("{0}.{1} is mapped to the same column as the key \"{1}\". {0}.{1} must have \"SaveAction = Freeze\" set in the model",
                                                aPM.ExpressionName,
                                                aMPM.ExpressionName,
                                                ki.Key.Name));
                                    }

                                    // Recorded per key implementation; with several columns, the
                                    // member of the last column decides.
                                    if (aMPM.IsDbAssigned)
                                        ki.ColumnsCoveredByMember = KeyCoverage.CoveredByDbAssigned;
                                    else
                                        ki.ColumnsCoveredByMember = KeyCoverage.CoveredByFrozen;

                                    if (memberAndColumnIndex == null)
                                    {
                                        memberAndColumnIndex = new ArrayList();
                                    }

                                    // Position of this key column within the member's own columns,
                                    // or -1 if the member does not reference it directly.
                                    int aColumnIndex = -1;
                                    for (int j = 0; j < aMPM.ColumnReferences.Count; j++)
                                    {
                                        if (aMPM.ColumnReferences[j].Column == ki.KeyColumns[k].Column)
                                        {
                                            aColumnIndex = j;
                                        }
                                    }

                                    bool isOrderColumn = false;
                                    if (aMPM is TBoldEmbeddedSingleLinkDefaultMapper)
                                    {
                                        TBoldEmbeddedSingleLinkDefaultMapper es = (TBoldEmbeddedSingleLinkDefaultMapper)aMPM;
                                        // Marks key columns that are the order column of an
                                        // embedded link.
                                        isOrderColumn = es.OrderColumn != null && ki.KeyColumns[k].Column == es.OrderColumn.Column;
                                    }

                                    memberAndColumnIndex.Add(new MemberIndexColumnIndex(aMPM.MemberIndex, aColumnIndex, isOrderColumn));
                                }
                            }
                            if (memberAndColumnIndex != null)
                            {
                                // Only one key implementation per key may map onto member
                                // attributes.
                                if (aPM.fMemberIndexListForKeyDefinition.ContainsKey(ki.Key))
                                {
                                    throw new Eco.Exceptions.InvalidMappingException(String.Format("Key {0}.{1} is implemented in multiple aliases where more than one key implementation is mapped to attributes", aPM.ExpressionName, ki.Key.Name));
                                }
                                aPM.fMemberIndexListForKeyDefinition.Add(ki.Key, memberAndColumnIndex);
                            }
                        }
                    }
                    foreach (KeyDefinition ki in aPM.KeyDefinitions)
                    {
                        // Non-id, non-auto-increment keys and id keys allocated from attributes
                        // need member-held values to build ids, so they must have an entry from
                        // the passes above.
                        if ((!(ki.IsId || ki.IsAutoInc)) || (ki.IsId && aPM.IdMapper.GetIdAllocationMode() == IdAllocationMode.FromAttributes))
                        {
                            if (!aPM.fMemberIndexListForKeyDefinition.ContainsKey(ki))
                            {
                                throw new Eco.Exceptions.InvalidMappingException(String.Format("Key {0} in class {1} has to be mapped to the same columns as some attribute", ki.Name, aPM.ExpressionName));
                            }
                        }
                    }
                }
            }

            // Checked only on classes that introduce an id mapper, since subclasses share it.
            for (int i = 0; i < ObjectPersistenceMappers.Length; i++)
                if (ObjectPersistenceMappers[i] != null && ObjectPersistenceMappers[i].IntroducesIdMapper)
                {
                    int autoIncKeyDefinitions = 0;
                    for (int j = 0; j < ObjectPersistenceMappers[i].IdKey.KeyImplementations.Count; j++)
                        if (ObjectPersistenceMappers[i].IdKey.KeyImplementations[j].AutoInc)
                            autoIncKeyDefinitions++;

                    // An auto-increment id mapper needs its id key to be auto-increment, with
                    // exactly one implementation marked AutoInc; a non-auto-increment mapper must
                    // have none marked.
                    if ((ObjectPersistenceMappers[i].IdMapper is IAutoIncIdMapper) && !ObjectPersistenceMappers[i].IdKey.IsAutoInc)
                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Class {0} has an AutoInc id mapper but none of the key implementations defines \"IsAutoInc\"", ObjectPersistenceMappers[i].ExpressionName));
                    if ((ObjectPersistenceMappers[i].IdMapper is IAutoIncIdMapper) && (autoIncKeyDefinitions > 1))
                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Class {0} has an AutoInc id mapper and more than one key implementation defines \"IsAutoInc\"", ObjectPersistenceMappers[i].ExpressionName));
                    if (!(ObjectPersistenceMappers[i].IdMapper is IAutoIncIdMapper) && (autoIncKeyDefinitions > 0))
                        throw new Eco.Exceptions.InvalidMappingException(String.Format("Key {0} (in class {1}) has key implementations that are \"IsAutoInc\", but the id mapper is not an AutoInc key mapper", ObjectPersistenceMappers[i].IdKey.Name, ObjectPersistenceMappers[i].ExpressionName));
                }
        }
        #endregion

        #region Initialize PS descriptions

        /// <summary>
        /// Expands the table name template using the database's identifier limits before ensuring
        /// the table exists in the definition.
        /// </summary>
        public TableDefinition InitializePSDescriptions_EnsureTable(DatabaseDefinition db, string TableName,
            IDatabase Database)
        {
            return db.EnsureTable(Common.ExpandName(TableName, "", Database.Config.MaxDbIdentifierLength, Database.Config, "", true));
        }
        /// <summary>
        /// Ensures the column and overwrites its type, nullability and default, so a repeated call
        /// replaces earlier settings.
        /// </summary>
        public ColumnDefinition InitializePSDescriptions_AddColumn(TableDefinition Table, string ColumnName,
            string ColumnType, bool AllowNull, string DefaultDbValue)
        {
            ColumnDefinition Result;
            Result = Table.EnsureColumn(ColumnName);
            Result.SqlType = ColumnType;
            Result.AllowNull = AllowNull;
            Result.DefaultValue = DefaultDbValue;
            return Result;
        }

        /// <summary>
        /// Adds system table descriptions to every database definition: the tables table always,
        /// the timestamp table when UseTimestampTable is set, and the last-clock and clock-log
        /// tables only when UseClockLog is also set.
        /// </summary>
        private void InitializePSDescriptions(IDatabaseCollection databases)
        {
            foreach (DatabaseDefinition dd in Mapping.Databases)
            {
                IDatabase db = databases.GetDatabase(dd.Name);
				// Column types come from each database's own attribute mappers, so the same system
				// table can have different SQL types per database.
				ISingleColumnAttributemapping stringMapping = db.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(string));
                string nameSqlType = stringMapping.ColumnType(db.Config.DefaultStringLength);

                // The table name is a template that InitializePSDescriptions_EnsureTable expands
                // with the database configuration.
                TableTable = InitializePSDescriptions_EnsureTable(dd, "<Prefix>_TABLES", db);
                ColumnDefinition TableColumn = InitializePSDescriptions_AddColumn(TableTable, "TABLENAME", nameSqlType, false, "");
                if (db.Config.TablesTableHasIndex)
                {
                    // Primary key index on the table name column, only when the configuration asks
                    // for one.
                    IndexDefinition index = new IndexDefinition(TableTable, Common.ExpandName("PK_<Name>", db.Config.DeQuoteName(TableTable.Name), db.Config.MaxIndexNameLength, db.Config, string.Empty, true));
                    index.Columns.Add(TableColumn);
                    index.IsPrimary = true;
                    TableTable.Indices.Add(index);
                }
                if (db.Config.UseTimestampTable)
                {
                    ISingleColumnAttributemapping intMapping = db.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(int));
					// -1 is passed as the length when asking for the int and DateTime column
					// types.
					string intSqlType = intMapping.ColumnType(-1);
					TimeStampTable = InitializePSDescriptions_EnsureTable(dd, "<Prefix>_TIMESTAMP", db);
                    // Starts at 0; GetNewTimeStamp increments this value for every save.
                    TimeStampTableTimeStampColumn = InitializePSDescriptions_AddColumn(TimeStampTable, "ECO_TIMESTAMP", intSqlType, false, "0");
                    // Clock columns default to the configured default date formatted with the
                    // configured format.
                    string clockDefaultSQL = db.Config.DefaultDateTime.ToString(db.Config.DateTimeFormat);
                    if (db.Config.UseClockLog)
                    {
                        ISingleColumnAttributemapping dateTimeMapping = db.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(DateTime));
                        string dateTimeSqlType = dateTimeMapping.ColumnType(-1);
                        LastClockTable = InitializePSDescriptions_EnsureTable(dd, "<Prefix>_LASTCLOCK", db);
                        LastClockTableLastTimeStampColumn = InitializePSDescriptions_AddColumn(LastClockTable, "LASTTIMESTAMP", intSqlType, false, "0");
                        LastClockTableLastClockColumn = InitializePSDescriptions_AddColumn(LastClockTable, "LASTCLOCKTIME", dateTimeSqlType, false, clockDefaultSQL);

                        ClockLogTable = InitializePSDescriptions_EnsureTable(dd, "<Prefix>_CLOCKLOG", db);
                        ClockLogTableLastTimeStampColumn = InitializePSDescriptions_AddColumn(ClockLogTable, "LASTTIMESTAMP", intSqlType, false, "0");
                        ClockLogTableThisTimeStampColumn = InitializePSDescriptions_AddColumn(ClockLogTable, "THISTIMESTAMP", intSqlType, false, "0");
                        ClockLogTableLastClockColumn = InitializePSDescriptions_AddColumn(ClockLogTable, "LASTCLOCKTIME", dateTimeSqlType, false, clockDefaultSQL);
                        ClockLogTableThisClockColumn = InitializePSDescriptions_AddColumn(ClockLogTable, "THISCLOCKTIME", dateTimeSqlType, false, clockDefaultSQL);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gives the mapper its own equivalence group on first visit and follows each of its
        /// embedded single links; a mapper that already has a group returns at once, so each mapper
        /// is expanded only once.
        /// </summary>
        private void RecurseConstrainedLinks(ClassPersistenceMapper objectMapper, List<ClassPersistenceMapper> stack)
        {
            if (objectMapper.EquivalenceGroup != null)
                return;
            objectMapper.EquivalenceGroup = new StaticDependencyEquivalenceGroup(objectMapper.ExpressionName, objectMapper);

			// Classes without embedded single links keep a group with no dependencies.
			if (!objectMapper.HasEmbeddedSingleLinks)
				return; 
			foreach (TBoldMemberPersistenceMapper mapper in objectMapper.MemberPersistenceMappers)
			{
				TBoldEmbeddedSingleLinkDefaultMapper sslm = mapper as TBoldEmbeddedSingleLinkDefaultMapper;
				if (sslm != null)
					ContraintsForEmbeddedLink(objectMapper, stack, sslm);
			}
        }

        /// <summary>
        /// Records that objectMapper's group depends on the group of each class the link can point
        /// at, when the link is constrained. A target already on the stack forms a cycle, and the
        /// groups from that stack position up are merged into one group marked ContainsCycles.
        /// </summary>
        private void ContraintsForEmbeddedLink(ClassPersistenceMapper objectMapper, List<ClassPersistenceMapper> stack, TBoldEmbeddedSingleLinkDefaultMapper singleLinkMapper)
        {
            bool constrained = singleLinkMapper.IsConstrained;
            if (singleLinkMapper.Key != null)
            {
                IdAllocationMode aim = singleLinkMapper.Key.KeyMapper.GetIdAllocationMode();
                // Links whose key is allocated after the update or from attributes also constrain
                // order, since the target's id must be known first.
                constrained = constrained || aim == IdAllocationMode.PostUpdate || aim == IdAllocationMode.FromAttributes;
            }

            if (!constrained)
                return;


            // The link may point at any subclass of its declared target, so every subclass is
            // handled.
            ClassPersistenceMapper aOM = ObjectPersistenceMappers[singleLinkMapper.OtherEndObjectPMIndex];
            foreach (ClassPersistenceMapper subOm in aOM.AllSubClassesIncludingSelf)
            {
                // Finds the first stack entry in the same group as the target, which is where a
                // cycle starts.
                int index = -1;
                for (int i = 0; i < stack.Count; i++)
                    if (stack[i].EquivalenceGroup == subOm.EquivalenceGroup)
                    {
                        index = i;
                        break;
                    }
                if (index != -1)
                {
                    // Example: stack [A, B] with B linking to A. Index is 0; A's group is merged
                    // into B's and every mapper of A's group is reassigned to B's, then the group
                    // is marked as cyclic.
                    for (int i = index; i < stack.Count; i++)
                    {
                        if (stack[i].EquivalenceGroup != objectMapper.EquivalenceGroup)
							{
                            objectMapper.EquivalenceGroup.Merge(stack[i].EquivalenceGroup);

                            StaticDependencyEquivalenceGroup aDEG = stack[i].EquivalenceGroup;
                            int j = 0;
                            // Group objects are held by each mapper, so every mapper pointing at
                            // the merged group must be redirected.
                            foreach (ClassPersistenceMapper aOM2 in ObjectPersistenceMappers)
                                if (aOM2 != null && aOM2.EquivalenceGroup == aDEG)
                                {
                                    aOM2.EquivalenceGroup = objectMapper.EquivalenceGroup;
                                    j++;
                                }
                        }
                    }
                    objectMapper.EquivalenceGroup.ContainsCycles = true;
                }
                else
                {
                    // The target is pushed only while its links are followed, so the stack holds
                    // exactly the current path.
                    stack.Add(subOm);
                    this.RecurseConstrainedLinks(subOm, stack);
                    stack.Remove(subOm);

                    // A different group after recursion becomes a dependency; the same group means
                    // recursion merged a cycle through this mapper.
                    if (objectMapper.EquivalenceGroup != subOm.EquivalenceGroup)
                    {
                        //creates dependency from sslm.UmlClass.EqivalenceGroup to sm.UmlClass.EqivalenceGroup
                        objectMapper.EquivalenceGroup.AddDependency(subOm.EquivalenceGroup);
                    }
                    else
                    {
                        objectMapper.EquivalenceGroup.ContainsCycles = true;
                    }
                }
            }
        }

		/// <summary>
		/// Starts the dependency search from every persistent class with a one-entry stack, then
		/// records the highest generation for PerformUpdate.
		/// </summary>
		private void CalculateStaticConstraintOrder()
        {
			foreach (ClassPersistenceMapper om in ObjectPersistenceMappers)
			{
				if (om != null)
				{
					List<ClassPersistenceMapper> stack = new List<ClassPersistenceMapper>();
					stack.Add(om);
					RecurseConstrainedLinks(om, stack);
				}
			}

			// Generations are computed by the group objects from the recorded dependencies; only
			// the maximum is kept here.
			m_HighestGeneration = 0;
			foreach (ClassPersistenceMapper om in ObjectPersistenceMappers)
			{
				if (om != null && om.EquivalenceGroup.Generation > m_HighestGeneration)
					m_HighestGeneration = om.EquivalenceGroup.Generation;
			}
		}

		#region Initialize Sql for PM
		/// <summary>
		/// Appends the system table script for the default database definition and then each class
		/// mapper's script to Script, using Database's configuration for all of it.
		/// </summary>
		public virtual void GenerateDatabaseScript(List<string> Script, IDatabase Database)
		{
			TBoldCreateDatabaseSupport.GenerateDatabaseScript(Mapping.DefaultDatabase, Database.Config, Script, TableTable);
			for (int i = 0; i < ObjectPersistenceMappers.Length; i++)
			{
				if (ObjectPersistenceMappers[i] != null)
				{
					ObjectPersistenceMappers[i].GenerateDatabaseScript(Script);
				}
			}
		}
		#endregion

		#region Update implementation
		/// <summary>
		/// Only optimistic locking is checked; every other precondition, including null, yields
		/// OkResult.
		/// </summary>
		private UpdateResult EnsurePrecondition(IDatabaseCollection Databases, UpdatePrecondition Precondition, IdTranslationList TranslationList)
		{
			if (Precondition is OptimisticLockingPrecondition)
				return EnsureOptimisticLocking(Databases, (OptimisticLockingPrecondition)Precondition, TranslationList);
			else return new OkResult();

		}

		/// <summary>
		/// Compares precondition values with the store and returns the differences as conflicts.
		/// Objects with assigned members, or timestamp -1, are grouped by class mapper and member
		/// list and compared with one fetch per group. Objects carrying a real timestamp are
		/// compared by timestamp through the root mapper. Each conflict is then fetched again with
		/// its differing members.
		/// </summary>
		private OptimisticLockingResult EnsureOptimisticLocking(IDatabaseCollection Databases, OptimisticLockingPrecondition Precondition, IdTranslationList TranslationList)
		{
			OptimisticLockingResult result = new OptimisticLockingResult();

			ObjectIdCollection timestampIds = new ObjectIdCollection();

			Hashtable precondMembers = new Hashtable();
			// Precondition datablocks may contain null entries, which are skipped.
			foreach (ObjectContents oc in Precondition.Datablock)
			{
				if (oc != null)
				{
					System.Collections.ArrayList updatedMembers = new System.Collections.ArrayList();
					// -1 and int.MaxValue mean no timestamp was recorded, so such objects are not
					// compared by timestamp.
					if (oc.Timestamp != -1 && oc.Timestamp != int.MaxValue)
					{
						timestampIds.Add(oc.ObjectId);
					}

					for (int i = 0; i < oc.MemberCount; i++)
					{
						if (oc.IsMemberAssigned(i))
						{
							updatedMembers.Add(i);
						}
					}

					// An object with no assigned members and timestamp -1 still forms a group with
					// an empty member list.
					if (updatedMembers.Count > 0 || oc.Timestamp == -1)
					{
						ClassPersistenceMapper aOM = ObjectPersistenceMappers[oc.ObjectId.ClassId];
						// A fresh HashKey holding a read-only copy of the list; identical class
						// and member lists find the existing group.
						HashKey hk = new HashKey(aOM, updatedMembers);
						ObjectIdCollection idList = (ObjectIdCollection)precondMembers[hk];
						if (idList == null)
						{
							idList = new ObjectIdCollection();
							precondMembers[hk] = idList;
						}
						idList.Add(oc.ObjectId);
					}
				}
			}
			foreach (HashKey testKey in precondMembers.Keys)
			{
				int[] aMemberList = new int[testKey.MemberList.Count];
				testKey.MemberList.CopyTo(aMemberList, 0);
				ObjectIdCollection idList = (ObjectIdCollection)precondMembers[testKey];
				// FetchMode.Compare adds an entry to result.Conflicts for each object whose stored
				// values differ.
				testKey.Mapper.PMMultiPurposeRetrieveExactIdList(Databases, idList, Precondition.Datablock, aMemberList, FetchMode.Compare, TranslationList, result.Conflicts, int.MaxValue, FetchStrategy.Always);
			}

			if (!timestampIds.IsEmpty)
			{
                // The member list for the timestamp comparison is the single value -2, passed as
                // is.
                ArrayList arrList = new ArrayList();
                int value = -2;
                arrList.Add(value);
				int[] memberList = new int[arrList.Count];
				arrList.CopyTo(memberList, 0);
				// The polymorphic root fetch covers timestamp ids of any class in one call.
				this.RootClassObjectPersistenceMapper.PMMultiPurposeRetrievePolymorphIdList(Databases, timestampIds, Precondition.Datablock, memberList, FetchMode.TimestampCompare, TranslationList, result.Conflicts, int.MaxValue, FetchStrategy.Always);
			}
			// Each conflict is fetched again with FetchMode.Normal for the members it holds, so
			// the result carries current stored values.
			foreach (ObjectContents oc in result.Conflicts)
			{
				if (oc != null)
				{
					ArrayList aArrList = new ArrayList();
					for (int i = 0; i < oc.MemberCount; i++)
					{
						if (oc.IsMemberAssigned(i))
						{
							aArrList.Add(i);
						}
					}

					ObjectIdCollection idList = new ObjectIdCollection();
					idList.Add(oc.ObjectId);
                    ClassPersistenceMapper aPM = this.ObjectPersistenceMappers[oc.ObjectId.ClassId];
                    int[] memberList = new int[aArrList.Count];
                    aArrList.CopyTo(memberList, 0);
					aPM.PMMultiPurposeRetrieveExactIdList(Databases, idList, result.Conflicts, memberList, FetchMode.Normal, TranslationList, result.Conflicts, int.MaxValue, FetchStrategy.Always);
				}
			}
			return result;
		}
        #endregion

		#region ClockLog
		/// <summary>
		/// Sets type and value of a named parameter that must already appear in the SQL text as
		/// :name.
		/// </summary>
		private static void GetNewTimeStamp_AddParam(IExecQuery q, string name, DbType dbtype, object value)
		{
			System.Data.IDataParameter Param = q.ParamByName(name);
			Param.DbType = dbtype;
			Param.Value = value;
		}

		/// <summary>
		/// Increments and returns the global save counter stored in the timestamp table, and
		/// updates the clock log when that is enabled. Uses the caller's transaction if one is
		/// open; otherwise it starts its own and commits or rolls back.
		/// </summary>
		protected virtual int GetNewTimeStamp(IDatabase Database)
		{
			int result = 0;
			bool haveTransaction = Database.InTransaction;
			if (!haveTransaction)
			{
				Database.StartTransaction();
			}
			IQuery q = Database.GetQuery();
			IExecQuery e = Database.GetExecQuery();
			try
			{
				// The increment is issued before the read, so the value read back is the new one.
				e.AssignSqlText("UPDATE " + Database.Config.QuoteName(TimeStampTable.SqlName) + " SET " + Database.Config.QuoteName(TimeStampTableTimeStampColumn.SqlName)
					+ " = " + Database.Config.QuoteName(TimeStampTableTimeStampColumn.SqlName) + " + 1");

				try
				{
					e.ExecSql();
					// The timestamp table is expected to hold one row; only the first row read is
					// used.
					q.AssignSqlText("SELECT " + Database.Config.QuoteName(TimeStampTableTimeStampColumn.SqlName)
						+ " FROM " + Database.Config.QuoteName(TimeStampTable.SqlName));

					q.Open();
					bool found = false;
					try
					{
						if (!q.Eof)
						{
							result = q[0].AsInt32;
							found = true;
						}
					}
					finally
					{
						q.Close();
					}
					// A missing row is created with 0, and the returned timestamp stays 0 for this
					// call.
					if (!found)
					{
						e.AssignSqlText("INSERT INTO " + Database.Config.QuoteName(TimeStampTable.SqlName) + " (" + Database.Config.QuoteName(TimeStampTableTimeStampColumn.SqlName) + ") VALUES (0)");

						e.ExecSql();
					}
					if (Database.Config.UseClockLog)
					{
                        q.AssignSqlText("SELECT " + Database.Config.QuoteName(LastClockTableLastTimeStampColumn.SqlName) + ", "
                            + Database.Config.QuoteName(LastClockTableLastClockColumn.SqlName) + " FROM " + Database.Config.QuoteName(LastClockTable.SqlName));
                        q.Open();
						bool found_1 = false;
						int currentStamp = 0;
						// Without a last-clock row the previous values are timestamp 0 and the
						// configured default date, and they are written as the first row.
						DateTime currentClock = Database.Config.DefaultDateTime;

						try
						{
							if (!q.Eof)
							{
								currentStamp = q[0].AsInt32;
								currentClock = (DateTime)q[1].Value;
								found_1 = true;
							}
						}
						finally
						{
							q.Close();
						}

						if (!found_1)
						{
							e.AssignSqlText("INSERT INTO " + Database.Config.QuoteName(LastClockTable.SqlName) + " (" + Database.Config.QuoteName("LASTTIMESTAMP") + ", " + Database.Config.QuoteName("LASTCLOCKTIME") + ") VALUES (:FIRSTTIMESTAMP, :FIRSTCLOCK)");

							GetNewTimeStamp_AddParam(e, "FIRSTTIMESTAMP", DbType.Int32, currentStamp);
							GetNewTimeStamp_AddParam(e, "FIRSTCLOCK", DbType.DateTime, currentClock);

							e.ExecSql();
						}

						DateTime newClock = GetCorrectTime();

						// Example: granularity one minute, last clock 10:00, now 10:02; the
						// two-minute gap exceeds it, so the last-clock row is updated and a log
						// row pairs the old timestamp and clock with the new ones.
						if (newClock.Subtract(currentClock) > ClockLogGranularity)
						{
							e.AssignSqlText("UPDATE " + Database.Config.QuoteName(LastClockTable.SqlName) + " SET " + Database.Config.QuoteName(LastClockTableLastTimeStampColumn.SqlName) + " = :NEWTIMESTAMP, " + Database.Config.QuoteName(LastClockTableLastClockColumn.SqlName) + " = :NEWCLOCK");

							GetNewTimeStamp_AddParam(e, "NEWTIMESTAMP", DbType.Int32, result);
							GetNewTimeStamp_AddParam(e, "NEWCLOCK", DbType.DateTime, newClock);

							e.ExecSql();

                            // Each clock-log row spans from the previous timestamp and clock to
                            // the current ones; PMTimeForTimestamp and PMTimestampForTime search
                            // these spans.
                            e.AssignSqlText("INSERT INTO " + Database.Config.QuoteName(ClockLogTable.SqlName) + " (" + Database.Config.QuoteName(ClockLogTableLastTimeStampColumn.SqlName)
                                    + ", " + Database.Config.QuoteName(ClockLogTableThisTimeStampColumn.SqlName) + ", " + Database.Config.QuoteName(ClockLogTableLastClockColumn.SqlName)
                                    + ", " + Database.Config.QuoteName(ClockLogTableThisClockColumn.SqlName) + ") VALUES (:LASTTIMESTAMP, :THISTIMESTAMP, :LASTCLOCK, :THISCLOCK)");

                            GetNewTimeStamp_AddParam(e, "LASTTIMESTAMP", DbType.Int32, currentStamp);
							GetNewTimeStamp_AddParam(e, "THISTIMESTAMP", DbType.Int32, result);
							GetNewTimeStamp_AddParam(e, "LASTCLOCK", DbType.DateTime, currentClock);
							GetNewTimeStamp_AddParam(e, "THISCLOCK", DbType.DateTime, newClock);

							e.ExecSql();
						}
					}
				}
				finally
				{
					Database.ReleaseQuery(q);
					Database.ReleaseExecQuery(e);
				}
				// Commit only when this call started the transaction, so a caller's transaction is
				// left open.
				if (!haveTransaction)
				{
					Database.Commit();
				}
			}
			catch (Exception)
			{
				// Likewise rollback only for a transaction started here; the exception is always
				// rethrown.
				if (!haveTransaction)
				{
					Database.RollBack();
				}
				throw;
			}
			return result;
		}
		#endregion

		#region ChangePointsSupport
		/// <summary>
		/// Returns the historic versions of the given objects between the condition's start and end
		/// versions. Ids are processed one class mapper at a time, then the collected ids are
		/// de-duplicated and sorted by timestamp.
		/// </summary>
		private void HandleChangePointsCondition(IDatabaseCollection Databases, ChangePointCondition aCPCond, ObjectIdList ResultList, int MaxResults, int Offset)
		{
			ObjectIdCollection IdsToProcess = new ObjectIdCollection();
			foreach (ObjectId id in aCPCond.ObjectIds)
			{
				// Unsaved objects have no history and are left out.
				if (id.IsStorable)
				{
					IdsToProcess.Add(id);
				}
			}

            using (ObjectIdCollection processNow = new ObjectIdCollection(IdsToProcess))
            {
                using (ObjectIdCollection processLater = new ObjectIdCollection(IdsToProcess.Count))
                {
                    while (!processNow.IsEmpty)
                    {
                        ClassPersistenceMapper aOM = SplitOnClassId(processNow, processLater);
                        IDatabase Database = Databases.GetDatabase(aOM.DbName);
                        BoldSQLQuery.TBoldSQLNameSpace aNameSpace = new BoldSQLQuery.TBoldSQLNameSpace(Database, PsMode.ObjectList);
                        IQuery q = Database.GetQuery();
                        try
                        {
                            // The class mapper writes the change-point query for the current group
                            // into q.
                            aOM.GetChangePointsQuery(q, processNow, aCPCond.StartVersion, aCPCond.EndVersion, aNameSpace);
                            DiscriminatorImplementationCollection dic;
                            if (aOM.MainAlias != null)
                                dic = aOM.MainAlias.Discriminators;
                            else dic = null;
                            // -1 is passed as history version, with the main alias discriminators
                            // when the class has a main alias.
                            aOM.GetListUsingQuery(Databases, ResultList, q, -1, MaxResults, Offset, dic);
                            // Adds further change points the query does not cover, into the same
                            // result list.
                            aOM.GetChangePoints(Databases, processNow, ResultList, aCPCond, aNameSpace);
                            // Advances inside the try so the query is released on every round.
                            processNow.ReplaceWithItemsFrom(processLater);
                        }
                        finally
                        {
                            Database.ReleaseQuery(q);
                        }
                    }
                }
            }

			SortAndFilterChangePointsList(ResultList);
		}

		/// <summary>
		/// Removes duplicate ids and reorders the list by timestamp with TimeStampComparer, in
		/// place.
		/// </summary>
		private void SortAndFilterChangePointsList(ObjectIdList IdList)
		{
			// Keyed by the id itself, so ids equal under ObjectId equality keep only one entry.
			Dictionary<ObjectId, ObjectId> aMap = new Dictionary<ObjectId, ObjectId>(IdList.Count);
			foreach (ObjectId id in IdList)
			{
				aMap[id] = id;
			}
			List<ObjectId> aVals = new List<ObjectId>(aMap.Values);
			aVals.Sort(new TimeStampComparer());
			IdList.Clear();
			foreach (ObjectId id in aVals)
			{
				IdList.Add(id);
			}
		}
		#endregion

		#region Time&Timestamp
		/// <summary>
		/// Sets type and value of a named parameter that must already appear in the SQL text as
		/// :name.
		/// </summary>
		private static void PMTimeForTimestamp_AddParam(IQuery q, string name, DbType dbtype, object value)
		{
			System.Data.IDataParameter Param = q.ParamByName(name);
			Param.DbType = dbtype;
			Param.Value = value;
		}

		/// <summary>
		/// Returns the logged clock time for a timestamp: the last-clock value of the clock-log row
		/// with LastTimeStamp &lt;= Timestamp &lt; ThisTimeStamp. Example: a row with LastTimeStamp
		/// 10 and ThisTimeStamp 15 answers timestamps 10 to 14. Without a matching row the current
		/// time from GetCorrectTime is returned.
		/// </summary>
		public void PMTimeForTimestamp(IDatabase Database, int Timestamp, out DateTime ClockTime)
		{
			// Conversion needs the clock-log table, so it throws when the clock log is off.
			if (!Database.Config.UseClockLog)
			{
				throw new InvalidOperationException("Clocklog is not enabled, unable to perform time/version conversions");
			}
			IQuery q = Database.GetQuery();
			try
			{
                q.AssignSqlText("SELECT " + Database.Config.QuoteName(ClockLogTableLastClockColumn.SqlName)
                + " FROM " + Database.Config.QuoteName(ClockLogTable.SqlName)
                 + " WHERE :TIME1 >= " + Database.Config.QuoteName(ClockLogTableLastTimeStampColumn.SqlName)
                 + " and :TIME2 < " + Database.Config.QuoteName(ClockLogTableThisTimeStampColumn.SqlName));
				PMTimeForTimestamp_AddParam(q, "TIME1", DbType.Int32, Timestamp);
                PMTimeForTimestamp_AddParam(q, "TIME2", DbType.Int32, Timestamp);
                q.Open();
				try
				{
					// Only the first matching row is used.
					if (!q.Eof)
					{
						ClockTime = (DateTime)q[0].Value;
					}
					else
					{
						ClockTime = GetCorrectTime();
					}
				}
				finally
				{
					q.Close();
				}
			}
			finally
			{
				Database.ReleaseQuery(q);
			}
		}

		/// <summary>
		/// Sets type and value of a named parameter that must already appear in the SQL text as
		/// :name.
		/// </summary>
		public void PMTimestampForTime_AddParam(IQuery q, string name, DbType dbtype, object value)
		{
			System.Data.IDataParameter Param = q.ParamByName(name);
			Param.DbType = dbtype;
			Param.Value = value;
		}

        /// <summary>
        /// Returns the timestamp in force at a clock time: ThisTimeStamp of the clock-log row with
        /// LastClock &lt; ClockTime &lt;= ThisClock. A time matching no row, such as one after the
        /// last logged change, gives int.MaxValue, meaning current data.
        /// </summary>
        public void PMTimestampForTime(IDatabase Database, DateTime ClockTime, out int Timestamp)
        {
            if (!Database.Config.UseClockLog)
            {
                throw new InvalidOperationException("Clocklog is not enabled, unable to perform time/version conversions");
            }
                IQuery q = Database.GetQuery();
                try
                {
                    // The same value is bound to two parameters because the SQL uses :TIME1 and
                    // :TIME2 for the two ends of the interval.
                    q.AssignSqlText("SELECT " + Database.Config.QuoteName(ClockLogTableThisTimeStampColumn.SqlName)
                        + " FROM " + Database.Config.QuoteName(ClockLogTable.SqlName)
                        + " WHERE :TIME1 > " + Database.Config.QuoteName(ClockLogTableLastClockColumn.SqlName)
                        + " and :TIME2 <= " + Database.Config.QuoteName(ClockLogTableThisClockColumn.SqlName));
                PMTimestampForTime_AddParam(q, "TIME1", DbType.DateTime, ClockTime);
                PMTimestampForTime_AddParam(q, "TIME2", DbType.DateTime, ClockTime);
                q.Open();
                    try
                    {
                        if (!q.Eof)
                        {
                            // Only the first matching row is used.
                            Timestamp = q[0].AsInt32;
                        }
                        else Timestamp = int.MaxValue;
                    }
                    finally
                    {
                        q.Close();
                    }

                }
                finally
                {
                    Database.ReleaseQuery(q);
                }

        }
        #endregion
    }
}
