using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using static BoldPMappers.Units.BoldPMappers;
using BoldSQLQuery;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.UmlRt;
using Eco.Persistence.ORMapping;
using System.Reflection;
using Eco.Persistence.Impl;
using Collections.Pooled;
using System.Data.Common;
using Eco.Ocl;
using Eco.Framework;
using Eco.Exceptions;

namespace Eco.Persistence.Impl
{
    /// <summary>
    /// This is the base for all members in all ObjectMappers
    /// and it assumes that the storage in the object itself is an ObjectIdSystem.
    /// </summary>
    public abstract class TBoldMemberPersistenceMapper
    {
        /// <summary>
        /// Typeof(ContentType) ?? null
        /// </summary>
        public Type ContentType
        {
            get { return fContentType; }
        }

        public bool CustomCreateUpDate { get; private set; }

        /// <summary>
        /// Tells if the member uses custom fetch methods
        /// </summary>
        public bool CustomFetch { get; protected set; }

        /// <summary>
        /// This member should not be fetched before it is needed, or if another member in this class is requested.
        /// </summary>
        public bool DelayedFetch
        {
            get { return fDelayedFetch; }
        }

        /// <summary>
        /// Name used in OCL for this member
        /// </summary>
        public string ExpressionName { get; private set; }

        /// <summary>
        /// this tells if information for the member is stored in the object, that is, as an attribute
        /// or an "association end", and not in another object(e.g. associations in relational dbs,
        /// in which case this is false)
        /// </summary>
        public bool IsStoredInObject
        {
            get { return fIsStoredInObject; }
        }

        /// <summary>
        /// The index of this member in the class
        /// </summary>
        public int MemberIndex { get; private set; }

        /// <summary>
        /// Is this member defined by a superclass
        /// </summary>
        public bool IsInherited { get; set; }

        /// <summary>
        /// The type of default sql value for this attribute
        /// </summary>
        public string ModeledDefaultDbValue { get; protected set; }

        /// <summary>
        /// The ObjectMapper we are a part of
        /// </summary>
        public ClassPersistenceMapper ObjectPersistenceMapper { get; private set; }

        /// <summary>
        /// Used to test what to do when fetching objects when we arrive at a subclass by a superclass query
        /// </summary>
        public virtual bool SupportsPolymorphicFetch
        {
            get { return false;}
        }

        /// <summary>
        /// The system-wide persistencemapper.
        /// </summary>
        public SystemPersistenceMapper SystemPersistenceMapper
        {
            get { return ObjectPersistenceMapper.SystemPersistenceMapper; }
        }

        private Type fContentType = null;

        private bool fDelayedFetch = false;

        internal bool fIsStoredInObject = false;

        /// <summary>
        /// Class constructor that takes:
        /// - IMember: The member instance in the model this Persistence mapper represents
        /// - TBoldObjectPersistenceMapper: The owner of this member
        /// - Integer: Index in the owners list of members
        /// </summary>
        /// <param name="UMLMember"></param>
        /// <param name="Owner"></param>
        /// <param name="MemberIndex"></param>
        /// <remarks>
        /// Checks if the member should be registred in different registers
        /// </remarks>
        public TBoldMemberPersistenceMapper(IClass umlClass, ClassPersistenceMapper owner, int memberIndex, IStructuralFeature structuralFeature)
        {
            ObjectPersistenceMapper = owner;
            CustomFetch = false;
            // The member counts as inherited when the superclass mapper also maps the same member
            // index, where -1 means it does not.
            IsInherited = (owner.SuperClassMapper != null && (owner.SuperClassMapper.MemberMapperIndexByMemberIndex(memberIndex) != -1));
            CustomCreateUpDate = false;
            MemberIndex = memberIndex;
            ExpressionName = InitialExpressionName(structuralFeature);
            HasMappingStruct = false;
            // Virtual call from the constructor. Overrides run before the subclass constructor
            // body, so they must not depend on subclass fields.
            Init3fields(structuralFeature, umlClass, out fDelayedFetch, out fIsStoredInObject, out fContentType);
            ModeledDefaultDbValue = String.Empty;
            // A null feature means no model member. Such mappers are non-nullable by default, and
            // subclasses may set other values later.
            if (structuralFeature == null)
            {
                AllowNull = false;
            }
            else if (structuralFeature is IAttribute)
            {
                var attr = (IAttribute)structuralFeature;
                ModeledDefaultDbValue = attr.DefaultDbValue;
                AllowNull = attr.AllowNull;
            }
            else
            {
                // Association ends allow null by default.
                AllowNull = true;
            }
            if (structuralFeature != null)
            {
                // SaveAction is checked once at construction. Both flags default to false and are
                // never cleared again.
                if (structuralFeature.SaveAction == SaveAction.DBAssigned)
                    IsDbAssigned = true;
                if (structuralFeature.SaveAction == SaveAction.Frozen)
                    IsFrozen = true;
            }
        }


        /// <summary>
        /// If NeedCustom is true, this should be overridden to do an insert of all values in the ValueSpace
        /// that is not "IsDbDefault(raw)".
        /// </summary>
        /// <remarks>Called when the databasemanager wants custom treatment</remarks>
        public virtual void PMCreate(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
        {
            // The base throws, so a mapper that asks for custom create handling must override
            // this.
            throw new NotSupportedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "This method is abstract, implement custom method as {0}.{1}", this.GetType().Name, "PMCreate"));
        }

        /// <summary>
        /// If NeedCustom is true, this should be overridden to do an update of all values in the ValueSpace
        /// that is not "IsDbDefault(raw)".
        /// </summary>
        /// <remarks>Called when the databasemanager wants custom treatment</remarks>
        public virtual void PMUpdate(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
        {
            throw new NotSupportedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "This method is abstract, implement custom method as {0}.{1}", this.GetType().Name, "PMUpDate"));
        }

        /// <summary>
        /// If NeedCustom is true, this should be overridden to do a deletion of all Data stored in an external blob
        /// that is not stored in the object itself.
        /// For example, this is used for BoldImageMapper to delete images in an external file-DB.
        /// </summary>
        /// <remarks>Called when the databasemanager wants custom treatment</remarks>
        public virtual void PMDelete(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
        {
            throw new NotSupportedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "This method is abstract, implement custom method as {0}.{1}", this.GetType().Name, "PMDelete"));
        }

        protected virtual string InitialExpressionName(IStructuralFeature StructuralFeature)
        {
            return StructuralFeature.Name;
        }

        // override this to parametrize the type of PersistenceMapper
        protected virtual void Init3fields(IStructuralFeature StructuralFeature, IClass umlClass, out bool DelayedFetch, out bool IsStoredInObject, out Type ContentType)
        {
            // Throws if StructuralFeature is null, so a subclass built without a feature must
            // override this method.
            ContentType = StructuralFeature.Type_.ObjectType;
            DelayedFetch = StructuralFeature.IsDelayedFetch;

            if (StructuralFeature is IAttribute)
            {
                IsStoredInObject = StructuralFeature.Persistent;
            }
            else // association end
            {
                IAssociationEnd end = (IAssociationEnd)StructuralFeature;
                // An association end is stored in the object only when it is persistent and either
                // marked as stored in the object or a composition.
                IsStoredInObject = StructuralFeature.Persistent &&
                    (StructuralFeature.IsStoredInObject || (end.AssociationEndKind == AssociationEndKind.InnerLink));
            }
        }

        public virtual bool IsDirty(ObjectContents ObjContents)
        {
            return ObjContents.IsMemberAssigned(this.MemberIndex);
        }

        public Object GetValue(ObjectContents ObjContents)
        {
            // An index of -1 means the member has no slot in ObjectContents, so null is returned
            // instead of a value.
            if (this.MemberIndex == -1)
            {
                return null;
            }
            else
            {
                return ObjContents.GetMember(MemberIndex);
            }
        }

        public Object GetEnsuredValue(ObjectContents ObjContents)
        {
            if (this.MemberIndex == -1)
            {
                return null;
            }
            else
            {
                return ObjContents.GetMember(MemberIndex);
            }
        }

        ///<summary>
        /// Mimics the behaviour of BOLD:OnPrefetchNotification
        /// </summary>
        public virtual bool ShouldFetch(ObjectContents ObjContents)
        {
            return true;
        }

        /// <summary>
        /// Must be overridden for non-IObjectMemberMapper storages to store values in __Params as appropriate
        /// </summary>
        public virtual void ValueToParams(
            ObjectContents ObjContents,
            Datablock ValueSpace,
#pragma warning disable
            IDataParameter[] __Params,
#pragma warning restore
            IdTranslationList TranslationList,
            TDatabaseCollection Databases
            )
        {
            Debug.Assert(!(this is IObjectMemberMapper), "This is the object mapper, should not arrive here");
            throw new EcoException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}: Abstract error", this.GetType().Name, "ValueToParams"));
        }

        /// <summary>
        /// Fetches the value of mapped field(s) from the Fields array into oObject Datablock.
        /// </summary>
        public virtual void ValueFromFields(ObjectContents ObjContents, InexactIdList RequiresExactification, IField[] Fields)
        {
            Debug.Assert(!(this is IObjectMemberMapper), "This is the object mapper, should not arrive here");
            throw new EcoException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}: Abstract error", this.GetType().Name, "ValueFromFields"));
        }

        /// <summary>
        /// A version of ValueFromFields that makes it easier to override for members that need only one field at a time.
        /// </summary>
        /// <remarks>
        /// Note that by overriding ValueFromField instead of fetching values in ValueFromFields, you lose the speed.
        /// However, the code is simpler, since you don't have to handle the array and implement a loop.        
        /// </remarks>
        public virtual void ValueFromField(ObjectContents ObjContents, InexactIdList RequiresExactification, IField Field)
        {
            // Wraps the single field in a one-element array, so the array-based ValueFromFields
            // does the work.
            IField[] __Fields = new IField[1];
            __Fields[0] = Field;
            ValueFromFields(ObjContents, RequiresExactification, __Fields);
        }

        /// <summary>
        /// Transfers the value in an Eco.DataRepresentation.Datablock.ObjectContents object as Query parameters.
        /// In other words, we create the query with the @<parameter>'s, and now we provide the values for execution of the query.
        /// </summary>
        public void ValueToQuery(
            ObjectContents ObjContents,
            Datablock ValueSpace,
            IExecQuery Query,
            IdTranslationList TranslationList,
            TDatabaseCollection Databases)
        {
            IDataParameter __Param;
            // The parameter array runs parallel to ColumnReferences. Readonly columns leave a null
            // slot, so ValueToParams must skip nulls and must not shift indexes.
            IDataParameter[] __Params = new IDataParameter[ColumnReferences.Count];
            for (int i = 0; i < ColumnReferences.Count; i++)
            {
                if (ColumnReferences[i].IsReadonly)
                    __Param = null; // Should not assign these parameters
                else
                    __Param = Query.ParamByName(ColumnReferences[i].Column.ParamName);
                __Params[i] = __Param;
            }
            ValueToParams(ObjContents, ValueSpace, __Params, TranslationList, Databases);
        }

        public virtual void ValueFromQuery(
            ObjectContents ObjContents, 
            InexactIdList RequiresExactification, 
            IDataSet DataSet)
        {
            // When ShouldFetch returns false, the member is left unset rather than cleared.
            if (ShouldFetch(ObjContents))
                if (ColumnReferences.Count == 1)
                {
                    // Columns are looked up by unquoted name. A column missing from the result set
                    // is an internal error, not a null value.
                    IField __Field = DataSet.FieldByName(ColumnReferences[0].Column.UnquotedName);
                    if (__Field != null)
                    {
                        ValueFromField(ObjContents, RequiresExactification, __Field);
                    }
                    else
                    {
                        throw new EcoInternalErrorException(String.Format("{0}.{1}: Some columns not found in table ({2}:{3})", GetType().Name, "ValueFromQuery", 0, ColumnReferences[0].Column.SqlName));
                    }
                }
                else
                {
                    IField[] __Fields = new IField[ColumnReferences.Count];
                    for (int i = 0; i < ColumnReferences.Count; i++)
                    {
                        IField __Field = DataSet.FieldByName(ColumnReferences[i].Column.UnquotedName);
                        if (__Field != null)
                        {
                            __Fields[i] = __Field;
                        }
                        else
                        {
                            throw new EcoInternalErrorException(String.Format("{0}.{1}: Some columns not found in table ({2}:{3})", GetType().Name, "ValueFromQuery", i, ColumnReferences[i].Column.SqlName));
                        }
                    }
                    ValueFromFields(ObjContents, RequiresExactification, __Fields);
                }
        }

        public virtual void GenerateDatabaseScript(IList<string> Script)
        {
            // Override to generate structures that cannot be handled in this class:
            // - Check constraints
            // - Index constraints
            // - Triggers
            // - Utility objects
        }

        public virtual void CreatePersistentStorage(IDatabase Database)
        {
            // override this if your member data can't be stored in the master
            // object.  Placeholder for creating files, slices and whatever,
            // since this isn't to be done at runtime.
        }

        // Placeholder
        protected virtual string PesudoMemberRootColumnName()
        {
            return String.Empty;
        }

        /// <summary>
        /// Fetches part of an object (this particular member) and puts it in ValueSpace.
        /// Sometimes errors will occur during the fetch, and no exception will be thrown in this
        /// case. Instead, we should add an ObjectId telling what went wrong to FailureList if the
        /// Member is serious enough. FailureList may be nil, which means no errors occurred.
        /// </summary>
        public virtual void PMFetch(
            Eco.Persistence.Connection.IDatabaseCollection Databases,
            ObjectIdCollection IdList,
            Datablock ValueSpace,
            FetchMode FetchMode,
            IdTranslationList TranslationList,
            Eco.DataRepresentation.Datablock FailureList, 
            FetchStrategy fetchStrategy
        )
        {
            InexactIdList inExact = new InexactIdList();

            // Works on a clone, because ExtractIds removes ids and the caller's IdList is still
            // needed for the timestamp used in Exactify below.
            ObjectIdCollection NeedsFetch = IdList.Clone();
            IDatabase Database = Databases.GetDatabase(ObjectPersistenceMapper.DbName);
            Eco.Persistence.Connection.IQuery query = Database.GetQuery();
            try
            {
                while (!NeedsFetch.IsEmpty) // Fetch block-wise
                {
                    TSelectQuery _Query = new TSelectQuery(Database.Config);
                    // Each round takes at most FetchBlockSize ids. With a block size of 100, 250
                    // ids run as 3 queries holding 100, 100 and 50 ids.
                    ObjectIdCollection PartialNeedsFetch = NeedsFetch.ExtractIds(Database.Config.FetchBlockSize);
                    for (int i = 0; i < ColumnReferences.Count; i++)
                    {
                        _Query.Columns.Add(ColumnReferences[i]);
                    }
                    if (ObjectPersistenceMapper.Versioned)
                    {
                        // The timestamp of an arbitrary id in the block is used, so every id in
                        // one block is expected to share the same timestamp.
                        _Query.SetTimeStampCondition(PartialNeedsFetch.Any.Timestamp, ObjectPersistenceMapper.StartTimeAlias, ObjectPersistenceMapper.StopTimeAlias);
                    }
                    String sqltext = _Query.GenerateSql(PartialNeedsFetch, null, ObjectPersistenceMapper.IdMapper, true, ObjectPersistenceMapper.PrimaryAlias, query);
                    query.AssignSqlText(sqltext);
                    query.Open();
                    try
                    {
                        while (!query.Eof)
                        {
                            // The key fields are read from the first KeyColumnCount result
                            // columns. This assumes the generated SQL selects the key columns
                            // ahead of the member columns.
                            IField[] Fields = new IField[ObjectPersistenceMapper.IdKey.KeyColumnCount];
                            for (int i = 0; i < ObjectPersistenceMapper.IdKey.KeyColumnCount; i++)
                            {
                                Fields[i] = query[i];
                            }
                            var __ObjectId = ObjectPersistenceMapper.IdMapper.IdFromFields(Fields, ObjectPersistenceMapper.IdKey.Attributemappings, ObjectPersistenceMapper.TopSortedIndex, PartialNeedsFetch.Any.Timestamp);
                            ObjectId typedObjectId = PartialNeedsFetch.IdById(__ObjectId);
                            // A row whose id was not requested means the SQL or the id mapping is
                            // inconsistent, so the fetch stops rather than writing into an
                            // unexpected object.
                            if (typedObjectId == null)
                            {
                                throw new EcoInternalErrorException(String.Format("{0}.PMFetch: Database returned object we didn't ask for (ID: {1})", GetType().Name, query[0].AsInt32));
                            }
                            else
                            {
                                ValueFromQuery(ValueSpace.GetEnsuredObjectContents(typedObjectId), inExact, query);
                            }
                            query.Next();
                        }
                    }
                    finally
                    {
                        // Closed in every round, even on error, so the same query object can be
                        // reused for the next block.
                        query.Close();
                    }
                }
                IdTranslationList __TranslationList = new IdTranslationList();
                // Ids collected as inexact while reading are resolved after all blocks have been
                // read, and the resulting translations are applied to ValueSpace.
                SystemPersistenceMapper.Exactify(Databases, inExact, __TranslationList, IdList.Any.Timestamp);
                ValueSpace.ApplyTranslationList(__TranslationList);
            }
            finally
            {
                // The query always goes back to the database pool, even when the fetch fails.
                Database.ReleaseQuery(query);
            }
        }

        /// <summary>
        /// Same as CompareFields, but should 'reassemble' values from the field(s) so that they
        /// look as if they'd been fetched with a query that uses the appropriate table(s) in the
        /// from clause.
        /// Compare one object towards it's corresponding data in a field set.
        /// </summary>
        internal Boolean CompareFieldsForMember(
            ObjectContents ObjContents,
            IDataSet DataSet,
            Datablock ValueSpace,
            IdTranslationList TranslationList,
            Eco.Persistence.Connection.IDatabaseCollection Databases,
            Int32 Timestamp
            )
        {
            Boolean Result;
            IField[] __Fields = new IField[ColumnReferences.Count];
            for (int i = 0; i < ColumnReferences.Count; i++)
            {
                IField __Field = DataSet.FieldByName(ColumnReferences[i].Column.UnquotedName);
                if (__Field != null)
                {
                    __Fields[i] = __Field;
                }
                else
                {
                    throw new EcoInternalErrorException(String.Format("{0}.CompareFields: Some columns not found in table ({1}:{2})", GetType().Name, i, ColumnReferences[i].Column.SqlName));
                }
            }
            Result = CompareFields(ObjContents, __Fields, ValueSpace, TranslationList, Databases, Timestamp);
            // A false result means the stored row no longer matches the value that was loaded. It
            // is logged before returning, and the caller decides what to do.
            if (!Result)
                BoldPMLogFmtx(
                    "Optimistic Locking Failed for {0}.{1} (ID: {2})",
                    ObjectPersistenceMapper.ExpressionName,
                    ExpressionName,
                    ObjContents.ObjectId.Key.ToString()
                );
            return Result;
        }

        /// <summary>
        /// Protected methods allow client code in member mappers to manipulate the state
        /// of the objectcontents element directly
        /// </summary>
        protected abstract Boolean CompareFields(
            ObjectContents ObjContents,
            IField[] Fields,
            Datablock ValueSpace,
            IdTranslationList TranslationList,
            Eco.Persistence.Connection.IDatabaseCollection Databases,
            Int32 Timestamp
        );

        /// <summary>
        /// Returns all the change points between two objectids
        /// This method needs an off-line test to verify that it doesn't leave objholder queries.
        /// </summary>
        internal virtual void GetChangePoints(
            Eco.Persistence.Connection.IDatabaseCollection Databases,
            ObjectIdCollection SourceList,
            ObjectIdList ResultList,
            ChangePointCondition Condition,
            TBoldSQLNameSpace __NameSpace)
        {
            // NOT supported on all mappers. 
            throw new NotSupportedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.GetChangePoints: not supported on this member", this.GetType().Name));
        }

        protected virtual Boolean SupportsComparingWithoutValue()
        {
            return false;
        }

        public virtual void BuildMappingStructs(StructuralFeatureDefinition def, IDatabaseCollection Databases)
        {
            // Also called for Behavioural features, if for no other reason than for the same to be easily subclassed as for associations.
            if (!IsStoredInObject)
                throw new InvalidMappingException(String.Format("Member {0}.{1} is not stored in the object, and should not have a mapping defined", ObjectPersistenceMapper.ExpressionName, ExpressionName));
            // ColumnReferences is always replaced, even when def is null. In that case the member
            // has no columns and HasMappingStruct stays false.
            ColumnReferences = new ColumnReferenceCollection();

            if (def != null)
            {
                // Alias names are resolved against the owner's aliases. An unknown name is
                // rejected here, at mapping time, rather than at query time.
                Alias = ObjectPersistenceMapper.Aliases[def.Alias.Name];
                if (Alias == null)
                {
                    throw new InvalidMappingException(String.Format("Persistence mapping for member {0}.{1} refers to an alias that does not exist ({2})", ObjectPersistenceMapper.ExpressionName, ExpressionName, def.Alias.Name));
                }
                HasMappingStruct = true;
                for (int i = 0; i < def.Columns.Count; i++)
                {
                    // Columns that are readonly in the definition are flagged here, so
                    // ValueToQuery passes no parameter for them.
                    ColumnReferences.Add(new ColumnReference(Alias, def.Columns[i]) { IsReadonly=def.ReadonlyColumns.Contains(def.Columns[i]) });
                }
            }
        }

        public bool HasMappingStruct { get; private set; }

        /// <summary>
        /// Alias containing references to columns for storage of this member
        /// </summary>
        public AliasDefinition Alias { get; private set; }

        /// <summary>
        /// The columns containing information about this member
        /// </summary>
        public ColumnReferenceCollection ColumnReferences { get; private set; }


        /// <summary>
        /// This member is part of a value that cannot be NULL and thus does not get IsDBDefault set
        /// The class that contains it should set this value after construction.
        /// </summary>
        public bool ColumnsCoveredByKey
        {
            get;
            internal set;
        }

        /// <summary>
        /// Tells the storage system that one of the columns for this member is part of a discriminator columns.
        /// This is created to support joinall when older types are discriminated for a supertype.
        /// It helps to use non-nullable fields as discriminators, to avoid too many joins per query.
        /// </summary>
        public bool ColumnsCoveredByDiscriminator
        {
            get;
            internal set;
        }

        public bool AllowNull
        {
            get;
            protected set;
        }

        public bool IsDbAssigned { get; private set; }
        public bool IsFrozen { get; private set; }
        public virtual bool IsPseudoMember { get { return false; } }


        public virtual string BooleanTrueString => String.Empty;
    }

    public class ClassMapperList : List<ClassPersistenceMapper>
    {
    }

    public class TBoldMemberPersistenceMapperList : List<TBoldMemberPersistenceMapper>
    {
        public TBoldMemberPersistenceMapper GetPseudoMember(string Name)
        {
            foreach (TBoldMemberPersistenceMapper member in this)
            {
                if (member.IsPseudoMember && member.ExpressionName == Name)
                    return member;
            }
            return null;
        }
    }
}
