/*
 * Maps a single-valued association end whose link is stored as key columns in the owning object's
 * row, optionally followed by an order column. BuildMappingStructs resolves the referenced key,
 * copies the key columns into KeyColumns and then appends any order column, so the order value
 * always sits at index Key.KeyColumnCount in both fields and parameters. ValueToParams writes a
 * link, ValueFromFields reads one back and queues inexact ids for later exactification, and
 * CompareFields checks stored fields against the in-memory end. GetNonEmbeddedChangePoints builds
 * two historic SQL queries that find the times at which a link to each source object began or
 * ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BoldSQLQuery;
using Eco.Exceptions;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Support;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
    public class TBoldEmbeddedSingleLinkDefaultMapper: TBoldLinkDefaultMapper
    {
        /// <summary>
        /// Position of the opposite association end among all structural features;
        /// OtherEndMemberPMIndex translates it into the other end mapper's member-mapper index on
        /// each access.
        /// </summary>
        int fOtherEndMemberIndex;
        int fColumnCount;
        /// <summary>
        /// Int32 mapper used only to write the order number; it stays unset unless
        /// BuildMappingStructs found both an alias and an order column.
        /// </summary>
        ISingleColumnAttributemapping fInt32Mapper;
        public int OtherEndObjectPMIndex { get; private set; }
        public int OtherEndMemberPMIndex { get { return OtherEndObjectMapper.MemberMapperIndexByMemberIndex(fOtherEndMemberIndex); } }
        /// <summary>
        /// True when the other end's class has no subtypes, so an id read from a link column
        /// already names the exact class.
        /// </summary>
        public bool OtherEndExact { get; private set; }
        bool fIsInnerLink;
        /// <summary>
        /// Column holding the sequence number of this object within the opposite, ordered end; null
        /// when the link carries no ordering.
        /// </summary>
        public ColumnReference OrderColumn { get; private set; }
        public bool ContainsOrderingInfo { get { return OrderColumn != null; } }
        public KeyDefinition Key { get; private set; }
        /// <summary>
        /// Holds only the key columns, whereas ColumnReferences may also end with OrderColumn.
        /// </summary>
        public ColumnReferenceCollection KeyColumns { get; private set; }
        public bool IsConstrained { get; private set; }
        public override ClassPersistenceMapper OtherEndObjectMapper
        {
            get
            {
                return GetObjectPersistenceMapper(OtherEndObjectPMIndex);
            }
        }

        /// <summary>
        /// Reads the other end's id from the stored fields, exactifying it when subclasses use
        /// differing key definitions, and then compares it with the in-memory end; a null id
        /// matches only a null end.
        /// </summary>
        protected override bool CompareFields(ObjectContents ObjectContent, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList, IDatabaseCollection Databases, int TimeStamp)
        {
            bool result;
            SingleAssociationEnd SingleAssociationEnd = (SingleAssociationEnd)GetValue(ObjectContent);
            // The timestamp argument is int.MaxValue here, whereas ValueFromFields passes the
            // owning object's own timestamp.
            ObjectId ObjectId = OtherEndObjectMapper.IdMapper.IdFromFields(Fields, OtherEndObjectMapper.IdKey.Attributemappings, OtherEndObjectMapper.TopSortedIndex, int.MaxValue);
            // With differing key definitions the subclass cannot be known from the fields alone,
            // so a one-id exactification looks up the real id before the comparison.
            if (OtherEndObjectMapper.HasSubClasses && !(OtherEndObjectMapper.AllSubclassesHasSameKeyDef)) {
                var InexactIdList = new InexactIdList();
                InexactIdList.Add(new TInexactId(ObjectId, OtherEndObjectMapper.IdKey, SystemPersistenceMapper));
                var TranslationList2 = new IdTranslationList();
                SystemPersistenceMapper.Exactify(Databases, InexactIdList, TranslationList2, TimeStamp);
                ObjectId = TranslationList2.TranslateToNewId(ObjectId);
            }
            if (ObjectId == null) {
                result = SingleAssociationEnd.Id == null;
            } else if (SingleAssociationEnd.Id == null) {
                result = false;
            } else {
                // When every subclass shares a key definition, only the key values are compared,
                // so a stored id whose class is the base class still equals an in-memory id of a
                // subclass.
                if (OtherEndObjectMapper.HasSubClasses && OtherEndObjectMapper.AllSubclassesHasSameKeyDef) {
                    if (ObjectId.Key == null)
                        result = SingleAssociationEnd.Id.Key == null;
                    else
                        result = ObjectId.Key.Equals(SingleAssociationEnd.Id.Key);
                } else {
                    result = ObjectId.Equals(SingleAssociationEnd.Id);
                }
            }
            // The order number is checked only after the ids match; an unassigned end counts as
            // equal no matter what the order column holds.
            if ((result && ContainsOrderingInfo)) {
                if (SingleAssociationEnd.Id == null)
                    result = true;
                else
                    result = Fields[Key.KeyColumnCount].AsInt32 == SingleAssociationEnd.OrderNo;
            }
            return result;
        }

        /// <summary>
        /// Writes the link's key values and, when present, the order number into the parameter
        /// array, converting temporary ids to storable ones first.
        /// </summary>
        public override void ValueToParams(ObjectContents ObjectContent, Datablock ValueSpace, System.Data.IDataParameter[] __Params, IdTranslationList TranslationList, TDatabaseCollection Databases)
        {
            ObjectId ObjectId;
            SingleAssociationEnd SingleAssociationEnd = (SingleAssociationEnd)GetEnsuredValue(ObjectContent);
            IKeyMapper Mapper;
            if (SingleAssociationEnd.Id != null) {
                // Translates the temporary id into the id produced by this save's id generation,
                // if one was recorded.
                ObjectId = TranslationList.TranslateToNewId(SingleAssociationEnd.Id);
                if (!ObjectId.IsStorable) {
                    //Some links are stored in the "wrong" direction in the system table. Thus, they are not discovered in the normal id-generation process
                    //in TBoldSystemPersistenceMapper.
                    using (ObjectIdCollection ObjectIdCollection = new ObjectIdCollection())
                    {
                        ObjectIdCollection.Add(ObjectId);
                        SystemPersistenceMapper.GenerateNewIds(Databases.Databases, ValueSpace, ObjectIdCollection, TranslationList);
                    }
                    ObjectId = TranslationList.TranslateToNewId(SingleAssociationEnd.Id);
                }
                // Still not storable means the other object has no persistent id yet; a
                // constrained link reports this as an internal error, an unconstrained one as a
                // mapping problem for the user.
                if (!ObjectId.IsStorable) {
                    if (IsConstrained) {
                        throw new EcoInternalErrorException(String.Format("Internal Error: When storing link {0}.{1}, the link referred to an internal object id. The object at the other end must be stored first.", 
                            ObjectPersistenceMapper.ExpressionName,
                            ExpressionName
                        ));
                    } else {
                        throw new EcoException(String.Format("When storing link {0}.{1}, the link referred to an internal object id. The object at the other end must be stored first. Please mark the link as a constrained link in the OR-mapping",
                            ObjectPersistenceMapper.ExpressionName,
                            ExpressionName
                        ));
                    }
                }
            } else {
                ObjectId = null;
            }
            // A link on a secondary key writes that key's values; a link on the id writes the
            // other end's id columns.
            if (!Key.IsId) {
                Mapper = Key.KeyMapper;
            } else {
                Mapper = OtherEndObjectMapper.IdMapper;
            }
            // Inner links must always refer to an object, so a null id fails here, before any
            // parameter is written.
            if (fIsInnerLink && ObjectId == null) {
                throw new EcoException(String.Format("Attempt to store Link object with link {0}.{1} unassigned",
                            ObjectPersistenceMapper.ExpressionName,
                            ExpressionName
                        ));
            }
            Mapper.IdToParameters(ObjectId, __Params);
            // The order parameter follows the key parameters, matching the position where
            // BuildMappingStructs appended OrderColumn.
            if (ContainsOrderingInfo) {
                fInt32Mapper.ValueToParameter(SingleAssociationEnd.OrderNo, __Params[Key.KeyColumnCount]);
            }
        }

        /// <summary>
        /// Rebuilds the in-memory end from fetched fields; an absent or null order column gives an
        /// order number of -1.
        /// </summary>
        public override void ValueFromFields(ObjectContents ObjectContent, InexactIdList RequiresExactification, IField[] Fields)
        {
            int OrderNo;
            IKeyMapper Mapper;
            ObjectId ObjectId;
            if ((ContainsOrderingInfo)) {
                object LocValue = Fields[Key.KeyColumnCount].Value;
                if (LocValue == null)
                    OrderNo = -1;
                else
                    OrderNo = Convert.ToInt32(LocValue);
            } else {
                OrderNo = -1;
            }
            if ((!Key.IsId)) {
                Mapper = Key.KeyMapper;
            } else {
                Mapper = OtherEndObjectMapper.IdMapper;
            }
            // The id is stamped with the owning object's timestamp, so historic versions refer to
            // the other end at the same point in time.
            ObjectId = Mapper.IdFromFields(Fields, Key.Attributemappings, OtherEndObjectMapper.TopSortedIndex, ObjectContent.ObjectId.Timestamp);
            // Ids that may name a superclass, or that hold secondary-key values instead of an id,
            // are queued so the caller can resolve the exact id later.
            if (ObjectId != null && ((OtherEndObjectMapper.HasSubClasses) || ((!Key.IsId)))) {
                RequiresExactification.Add(new TInexactId(ObjectId, Key, this.SystemPersistenceMapper));
            }
            ObjectContent.SetMember(MemberIndex, new SingleAssociationEnd(ObjectId, OrderNo));
        }

        /// <summary>
        /// Resolves the link's key definition on the other end's mapper and sets up the column
        /// lists; base.BuildMappingStructs must run before KeyColumns is copied from
        /// ColumnReferences.
        /// </summary>
        public override void BuildMappingStructs(StructuralFeatureDefinition def, IDatabaseCollection Databases)
        {
            SingleLinkDefinition SingleLinkDef = (SingleLinkDefinition)def;
            Key = OtherEndObjectMapper.KeyDefinitions[SingleLinkDef.Key.Name];
            if (Key == null) {
                throw new InvalidMappingException(string.Format(@"Single link {0}.{1} refers to a key ""{2}"", but this key does not exist in {3}",
                    ObjectPersistenceMapper.ExpressionName,
                    ExpressionName,
                    SingleLinkDef.Key.Name,
                    OtherEndObjectMapper.ExpressionName
                ));
            }
            // Secondary-key links are flagged on both the system mapper and the owning class
            // mapper.
            if (!Key.IsId) {
                SystemPersistenceMapper.HasSecondaryKeyLinks = true;
                ObjectPersistenceMapper.HasSecondaryKeyLinks = true;
            }
            base.BuildMappingStructs(def, Databases);
            IsConstrained = SingleLinkDef.IsConstrained;
            //This is a weird temporary hack. In reality these two lists should be two different lists from the beginning, but normal
            //link handling does not require the extra column
            KeyColumns = new ColumnReferenceCollection();
            KeyColumns.AddRange(ColumnReferences);
            // The order column is added only when this member has an alias, that is, when it is
            // stored in a table of this class.
            if (Alias != null) {
                if (SingleLinkDef.OrderColumn != null) {
                    OrderColumn = SingleLinkDef.OrderColumn;
                    IDatabase Database = Databases.GetDatabase(ObjectPersistenceMapper.DbName);
                    fInt32Mapper = Database.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(int));
                    // Appended after KeyColumns was copied, so ColumnReferences ends up as key
                    // columns plus one order column, e.g. two key columns give the order column
                    // index 2.
                    ColumnReferences.Add(OrderColumn);
                }
            }
        }
      
        /// <summary>
        /// Validates that a given link definition names a key and records facts about both ends; a
        /// null SingleLinkDef skips validation and leaves fColumnCount at zero.
        /// </summary>
        public TBoldEmbeddedSingleLinkDefaultMapper(SingleLinkDefinition SingleLinkDef, IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IAssociationEnd associationEnd) : base(umlClass, Owner, MemberIndex, associationEnd)
        {
            IClass otherEndType = associationEnd.Class_;
            fIsInnerLink = (associationEnd.AssociationEndKind == AssociationEndKind.InnerLink);
            if (!(SingleLinkDef == null)) {
                if (SingleLinkDef.Key == null) {
                    if (umlClass.TypeSystem.AllClasses.GetItemByName(SingleLinkDef.OtherEnd.Name) == null) {
                        throw new InvalidMappingException(string.Format(@"Single link {0}.{1} refers to a key ""{2}.{3}"", but the class ""{4}"" does not exist in the model",
                            ObjectPersistenceMapper.ExpressionName,
                            ExpressionName,
                            SingleLinkDef.OtherEnd.Name,
                            SingleLinkDef.Key.Name,
                            SingleLinkDef.OtherEnd.Name
                        ));
                    } else {
                        throw new InvalidMappingException(string.Format(@"Single link {0}.{1} refers to a key ""{2}"", but this key does not exist in {3}",
                            ObjectPersistenceMapper.ExpressionName,
                            ExpressionName,
                            SingleLinkDef.Key.Name,
                            SingleLinkDef.OtherEnd.Name
                        ));
                    }
                }
                // A sequentially ordered opposite end needs one extra column for the order number,
                // e.g. a one-column key gives fColumnCount 2.
                if (associationEnd.OppositeEnd.Ordering == OrderingKind.Sequential) {
                    fColumnCount = SingleLinkDef.Key.Signature.Count + 1;
                } else {
                    fColumnCount = SingleLinkDef.Key.Signature.Count;
                }
            }
            // Only Normal and InnerLink ends can be stored in the object; any other kind keeps
            // fIsStoredInObject false even when the base says it is stored.
            fIsStoredInObject = IsStoredInObject && new ArrayList(new object[] {
AssociationEndKind.Normal,
AssociationEndKind.InnerLink}).Contains(associationEnd.AssociationEndKind);
            // The other end's class index doubles as the index of its object persistence mapper.
            OtherEndObjectPMIndex = otherEndType.InternalIndex;
            OtherEndExact = (otherEndType.SubTypes.Count == 0);
            fOtherEndMemberIndex = associationEnd.OppositeEnd.IndexInAllStructuralFeatures;
        }

        /// <summary>
        /// Runs the query and adds one id per row to ResultList: the first IdKey.KeyColumnCount
        /// columns form the id and the next column holds a timestamp, to which AddTime is added.
        /// </summary>
        public void GetNonEmbeddedChangePoints_FetchIds(IDatabaseCollection Databases, ObjectIdList ResultList, TBoldSQLQuery SQLQuery, int AddTime)
        {
            IDatabase Database = Databases.GetDatabase(ObjectPersistenceMapper.DbName);
            IQuery Query = Database.GetQuery();
            try {
                var sb = new List<string>();
                SQLQuery.GenerateSQL(sb);
                Query.AssignSqlText(EcoSupport.StringsToLines(sb));
                Query.Open();
                try {
                    while ((!(Query.Eof))) {
                        int ObjectIdTimestamp = Query[ObjectPersistenceMapper.IdKey.KeyColumnCount].AsInt32;
                        // Rows whose timestamp column equals int.MaxValue produce no id.
                        if (ObjectIdTimestamp != int.MaxValue) {
                            IField[] Fields = new IField[ObjectPersistenceMapper.IdKey.KeyColumnCount];
                            for (int J = 0; J < ObjectPersistenceMapper.IdKey.KeyColumnCount; J++) {
                                Fields[J] = Query[J];
                            }
                            ObjectId ObjectId = ObjectPersistenceMapper.IdMapper.IdFromFields(Fields, OtherEndObjectMapper.IdKey.Attributemappings, OtherEndObjectMapper.TopSortedIndex, ObjectIdTimestamp + AddTime);
                            ResultList.Add(ObjectId);
                            //This temporary id *may* be the "wrong" subclass
                            if (!(OtherEndExact)) {
                                var InexactIdList = new InexactIdList();
                                InexactIdList.Add(new TInexactId(ObjectId, OtherEndObjectMapper.IdKey, this.SystemPersistenceMapper));
                                var TranslationList = new IdTranslationList();
                                SystemPersistenceMapper.Exactify(Databases, InexactIdList, TranslationList, ObjectIdTimestamp + AddTime);
                                ResultList.ApplyTranslationList(TranslationList);
                            }
                        }
                        Query.Next();
                    }
                } finally {
                    // Query is closed before it is released, and both happen even when reading or
                    // exactifying throws.
                    Query.Close();
                }
            } finally {
                Database.ReleaseQuery(Query);
            }
        }

        /// <summary>
        /// Selects the first link column from this member's table for rows whose link refers to an
        /// object in SourceList; historic rows are included so that past versions can be found.
        /// </summary>
        public TBoldSQLQuery GetNonEmbeddedChangePoints_MakeMainQuery(ObjectIdCollection SourceList, out TBoldSQLAliasReference NewAliasRef, IDatabase Database, TBoldSQLNameSpace __NameSpace)
        {
            var MainQuery = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, Database.Config, __NameSpace);
            MainQuery.IgnoreHistoricObjects = false;
            NewAliasRef = MainQuery.AddAliasReference(Alias);
            var AColumnReference = NewAliasRef.GetColumnReference(ColumnReferences[0].Column.SqlName);
            MainQuery.AddColumnToRetrieve(AColumnReference);
            MainQuery.AddWCF(TBoldSQLWCFBinaryInfix.CreateWCFForIdCollection(AColumnReference, SourceList));
            return MainQuery;
        }

        /// <summary>
        /// Joins two aliases column by column on the key pair found for their definitions; a
        /// missing pair throws instead of producing an unjoined query.
        /// </summary>
        public void GetNonEmbeddedChangePoints_AddKeyJoin(TBoldSQLAliasReference Alias1, TBoldSQLAliasReference Alias2, TBoldSQLQuery Query)
        {
            var JoinKey = TKeyJoinPair.FindJoinKey(Alias1.AliasDefinition, Alias2.AliasDefinition);
            if (!(JoinKey == null)) {
                for (int I = 0; I < JoinKey.Key1.KeyColumns.Count; I++) {
                    Query.AddJoin(Alias1.GetColumnReference(JoinKey.Key1.KeyColumns[I].Column.SqlName), Alias2.GetColumnReference(JoinKey.Key2.KeyColumns[I].Column.SqlName), false);
                }
            } else {
                throw new NotImplementedException(string.Format("Alias {0} and {1} does not share any common key implementation", Alias1.AliasName, Alias2.AliasName));
            }
        }

        /// <summary>
        /// Adds to Query a NOT EXISTS subquery over a second copy of this table that has the same
        /// link value and the same key as JoinAliasRef; the caller adds the time condition that
        /// makes it mean "no adjacent version points at the same object".
        /// </summary>
        public TBoldSQLQuery GetNonEmbeddedChangePoints_MakeSubQuery(TBoldSQLQuery Query, TBoldSQLAliasReference JoinAliasRef, out TBoldSQLAliasReference NewAliasRef, Eco.Persistence.Connection.IDatabase Database, BoldSQLQuery.TBoldSQLNameSpace __NameSpace)
        {
            var SubQuery = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, Database.Config, __NameSpace);
            SubQuery.IgnoreHistoricObjects = false;
            NewAliasRef = SubQuery.AddAliasReference(Alias);
            SubQuery.AddJoin(NewAliasRef.GetColumnReference(ColumnReferences[0].Column.SqlName), JoinAliasRef.GetColumnReference(ColumnReferences[0].Column.SqlName), false);
            GetNonEmbeddedChangePoints_AddKeyJoin(NewAliasRef, JoinAliasRef, SubQuery);
            Query.AddWCF(new TBoldSQLWCFUnaryPrefix(new TBoldSQLWCFExists(SubQuery, NewAliasRef), "not"));
            return SubQuery;
        }

        /// <summary>
        /// Adds a join between the rootclass-table and the given alias and returns a reference to the root class table
        /// </summary>
        /// <param name="Query">The query the root class table is added to</param>
        /// <param name="AliasRef">The alias the root class table is joined with</param>
        public TBoldSQLAliasReference GetNonEmbeddedChangePoints_JoinRootTableInto(TBoldSQLQuery Query, TBoldSQLAliasReference AliasRef)
        {
            TBoldSQLAliasReference RootClassAliasRef = Query.AddAliasReference(SystemPersistenceMapper.RootClassObjectPersistenceMapper.MainAlias);
            GetNonEmbeddedChangePoints_AddKeyJoin(RootClassAliasRef, AliasRef, Query);
            // Joining on TIMESTAMPSTART ties the root table row to the exact version of the link
            // row, so its TIMESTAMPSTOP bounds that version.
            Query.AddJoin(RootClassAliasRef.GetColumnReference("TIMESTAMPSTART"), AliasRef.GetColumnReference("TIMESTAMPSTART"), false);

            return RootClassAliasRef;
        }

        /// <summary>
        /// Requires nextAliasRef to start exactly one step after firstAliasRef stops, e.g. a stop
        /// of 14 matches only a start of 15.
        /// </summary>
        public void GetNonEmbeddedChangePoints_AddConsecutiveTimeJoin(TBoldSQLQuery Query, TBoldSQLAliasReference firstAliasRef, TBoldSQLAliasReference nextAliasRef)
        {
            var LFirstStart = nextAliasRef.GetColumnReference("TIMESTAMPSTART");
            var LFirstEnd = firstAliasRef.GetColumnReference("TIMESTAMPSTOP");
            Query.AddWCF(new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(LFirstStart), new TBoldSQLWCFInteger(1), "-"), new TBoldSQLWCFColumnRef(LFirstEnd), "="));
        }

        /// <summary>
        /// Finds the times at which a link to each SourceList object was made or removed; when this
        /// class has no table for the link, each direct subclass's mapper at the same member-mapper
        /// index is asked instead.
        /// </summary>
        internal void GetNonEmbeddedChangePoints(IDatabaseCollection Databases, ObjectIdCollection SourceList, ObjectIdList ResultList, ChangePointCondition Condition, TBoldSQLNameSpace __NameSpace)
        {
            if (!HasMappingStruct) {
                for (int I = 0; I < ObjectPersistenceMapper.DirectSubClasses.Count; I++) {
                    var Mapper = (TBoldEmbeddedSingleLinkDefaultMapper)ObjectPersistenceMapper.DirectSubClasses[I].MemberPersistenceMappers[ObjectPersistenceMapper.MemberMapperIndexByMemberIndex(MemberIndex)];
                    Mapper.GetNonEmbeddedChangePoints(Databases, SourceList, ResultList, Condition, __NameSpace);
                }
            } else {
                TBoldSQLAliasReference Alias1;
                TBoldSQLAliasReference Alias2;
                var Database = Databases.GetDatabase(ObjectPersistenceMapper.DbName);
                // First pass: a version whose next version no longer points at the same object
                // ends the link, so its TIMESTAMPSTOP is fetched with AddTime 1; e.g. stop 14
                // gives a change point at 15.
                var Query = GetNonEmbeddedChangePoints_MakeMainQuery(SourceList, out Alias1, Database, __NameSpace);
                var SubQuery = GetNonEmbeddedChangePoints_MakeSubQuery(Query, Alias1, out Alias2, Database, __NameSpace);
                var RootClassAliasRef = GetNonEmbeddedChangePoints_JoinRootTableInto(Query, Alias1);
                GetNonEmbeddedChangePoints_AddConsecutiveTimeJoin(SubQuery, RootClassAliasRef, Alias2);
                Query.AddColumnToRetrieve(RootClassAliasRef.GetColumnReference("TIMESTAMPSTOP"));
                GetNonEmbeddedChangePoints_FetchIds(Databases, ResultList, Query, 1);
                // Second pass: a version with no previous version pointing at the same object
                // begins the link, so its own TIMESTAMPSTART is fetched with AddTime 0.
                Query = GetNonEmbeddedChangePoints_MakeMainQuery(SourceList, out Alias1, Database, __NameSpace);
                SubQuery = GetNonEmbeddedChangePoints_MakeSubQuery(Query, Alias1, out Alias2, Database, __NameSpace);
                // Here the root table joins the subquery's alias, so the consecutive-time
                // condition tests that alias's stop against the main row's start.
                RootClassAliasRef = GetNonEmbeddedChangePoints_JoinRootTableInto(SubQuery, Alias2);
                GetNonEmbeddedChangePoints_AddConsecutiveTimeJoin(SubQuery, RootClassAliasRef, Alias1);
                Query.AddColumnToRetrieve(Alias1.GetColumnReference("TIMESTAMPSTART"));
                GetNonEmbeddedChangePoints_FetchIds(Databases, ResultList, Query, 0);
            }
        }

    }

}
