/*
 * Loads association ends whose values live in another table rather than in the owner's row.
 * PMFetch splits the owner ids into blocks and passes each to ProcessSQL. ProcessSQL queries the
 * table of the closest other end, which is the far class or, when IsIndirect, the link class. It
 * matches on that class's embedded single link that points back at the owner, and records one
 * TTempLinkValues per row. PMFetch then sorts the rows and exactifies any ids whose class was not
 * known precisely. ProcessResult groups the rows per owner and hands each group to the subclass's
 * StuffValuesFromLists or, in compare mode, CompareValuesToLists.
 */
using System;
using System.Collections;
using System.Globalization;
using BoldPMappers.Units;
using Collections.Pooled;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Framework;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
  /// <summary>
  /// Subclass constructors must set ClosestOtherEndObjectMapperIndex, fClosestOtherEndMemberIndex,
  /// RemoteOtherEndObjectMapperIndex and fRemoteInnerLinkMemberIndex, because every mapper lookup
  /// below depends on them.
  /// </summary>
  public abstract class TBoldNonEmbeddedLinkDefaultMapper : TBoldLinkDefaultMapper
  {
    public TBoldNonEmbeddedLinkDefaultMapper(
          IClass umlClass,
          ClassPersistenceMapper Owner, 
          int MemberIndex, 
          IAssociationEnd associationEnd) : 
      base(umlClass,Owner,MemberIndex,associationEnd )
    {
      CustomFetch = true;
      // The end kind check narrows the base IsStoredInObject result: an end of any kind other than
      // Normal or ToLinkObject gets false even when the base said true.
      fIsStoredInObject = IsStoredInObject && (new ArrayList(
        new AssociationEndKind[] { AssociationEndKind.Normal, AssociationEndKind.ToLinkObject }
        ).Contains(associationEnd.AssociationEndKind));
    }

    /// <summary>
    /// Index of the class whose table holds the link rows: the far class for direct links, the
    /// association class for indirect ones. It is resolved through GetObjectPersistenceMapper.
    /// </summary>
    internal int ClosestOtherEndObjectMapperIndex{get; set;}

    /// <summary>
    /// Converts the stored member index into the position of that member's mapper in the closest
    /// class's MemberPersistenceMappers, which is how EmbeddingMapper and GetChangePoints find it.
    /// </summary>
    private int ClosestOtherEndMemberMapperIndex
    {
      get
      {
        return this.ClosestOtherEndObjectMapper.MemberMapperIndexByMemberIndex(fClosestOtherEndMemberIndex);
      }
    }
    /// <summary>
    /// Class of the object the link finally reaches; it equals the closest index for direct links
    /// and backs OtherEndObjectMapper.
    /// </summary>
    protected int RemoteOtherEndObjectMapperIndex { get; set; }

    /// <summary>
    /// Member index, in the closest class, of the embedded single link that points back at the
    /// owner.
    /// </summary>
    internal int fClosestOtherEndMemberIndex = 0;

    /// <summary>
    /// Member index, in the link class, of the embedded single link that points to the remote
    /// object. It is -1 for direct links, where it is not read because IsIndirect is false.
    /// </summary>
    internal int fRemoteInnerLinkMemberIndex = 0;

    public TBoldEmbeddedSingleLinkDefaultMapper RemoteInnerLinkMapper
    {
      get
      {
        // Only indirect links have a second hop; for direct ones the result is null, so callers
        // test IsIndirect first, as ProcessSQL does.
        if (this.IsIndirect)
        {
          var objectContentsMapper=GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex);
          return (TBoldEmbeddedSingleLinkDefaultMapper)objectContentsMapper.MemberPersistenceMappers[objectContentsMapper.MemberMapperIndexByMemberIndex(fRemoteInnerLinkMemberIndex)];
        }
        else
          return null;
      }
    }

    protected override bool CompareFields(ObjectContents ObjectContent,
                                          IField[] Fields,
                                          Datablock ValueSpace,
                                          IdTranslationList TranslationList,
                                          IDatabaseCollection Databases, 
                                          int TimeStamp)
    {
      // Link values have no columns in the owner's row, so there is nothing to compare field by
      // field; compare mode goes through PMFetch and CompareValuesToLists instead.
      throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "{0}.CompareFields: Can not be called for this class, it is not stored", GetType().Name));
    }

    public ClassPersistenceMapper ClosestOtherEndObjectMapper
    {
      get
      {
        return GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex);
      }
    }

    public bool IsIndirect
    {
      get;
      protected set;
    }


    /// <summary>
    /// Requires a non-null LinkClassObjectMapper: the base and both direct mappers return null, and
    /// the indirect single mapper returns the link class.
    /// </summary>
    public string LinkClassTablename
    {
      get
      {
        return LinkClassObjectMapper.MainAlias.Table.SqlName;
      }
    }

    public virtual ClassPersistenceMapper LinkClassObjectMapper
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// When true, ProcessSQL reads EmbeddingMapper.OrderColumn for each row; otherwise every row
    /// gets order value -1.
    /// </summary>
    public virtual bool Ordered
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// For direct links this is the closest class itself, so member prefetch fills the closest
    /// object; for indirect links it is the class beyond the link class.
    /// </summary>
    public override ClassPersistenceMapper OtherEndObjectMapper
    {
      get
      {
        return GetObjectPersistenceMapper(RemoteOtherEndObjectMapperIndex);
      }
    }

    /// <summary>
    /// False here, so PMFetch demands that each id's ClassId equal the owner's TopSortedIndex
    /// exactly.
    /// </summary>
    public override bool SupportsPolymorphicFetch
    {
      get
      {
        return false;
      }
    }


    /// <summary>
    /// Runs one select for a block of owner ids and appends one TTempLinkValues per returned row to
    /// resultList. Ids that could not be typed exactly are queued in RequiresExactification for
    /// PMFetch to resolve.
    /// </summary>
    private void ProcessSQL(
         IDatabaseCollection Databases,
         IQuery Query, 
         ArrayList resultList, 
         int TimeStamp, 
         ObjectIdCollection IdList, 
         TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper, 
         InexactIdList RequiresExactification, 
         IdTranslationList TranslationList, 
         FetchMode FetchMode, 
         Datablock ValueSpace, 
         FetchStrategy fetchStrategy)
    {
      // Without a mapping struct, the same member's mapper on each direct subclass is queried
      // instead. This recurses until subclasses with a mapping struct are reached, and rows from
      // all of them land in the same resultList.
      if (!EmbeddingMapper.HasMappingStruct)
      {
        for (int i = 0; i < EmbeddingMapper.ObjectPersistenceMapper.DirectSubClasses.Count; ++i)
        {
          ClassPersistenceMapper SubMapper = EmbeddingMapper.ObjectPersistenceMapper.DirectSubClasses[i];
          TBoldEmbeddedSingleLinkDefaultMapper SubDefMapper = (TBoldEmbeddedSingleLinkDefaultMapper)SubMapper.MemberPersistenceMappers[SubMapper.MemberMapperIndexByMemberIndex(EmbeddingMapper.MemberIndex)];
          ProcessSQL(Databases, Query, resultList, 
            TimeStamp, IdList, SubDefMapper, 
            RequiresExactification, 
                  TranslationList, FetchMode, 
                  ValueSpace, fetchStrategy);
        }
      }
      else
      {
        ObjectIdCollection localIdList;
        IKeyMapper orderExactifiedKeyMapper = null;
        // When the back-pointing link is keyed on something other than the id, the owners are
        // first fetched with an empty member list and FetchStrategy.Minimal. A key-based id is
        // then built from each owner's contents; for example, 3 owner ids give 3 key ids in
        // localIdList, in the same order.
        if (!EmbeddingMapper.Key.IsId)
        {
          Datablock tmpProcessBlock = new Datablock(IdList.Count);
          int[] MemberList = new int[0];
          ObjectPersistenceMapper.PMFetchPolymorphIdList(Databases, IdList, 
            tmpProcessBlock, MemberList, FetchMode.Normal, TranslationList, FetchStrategy.Minimal);
          localIdList = new ObjectIdCollection();
          foreach (ObjectId id in IdList)
          {
            var ol=tmpProcessBlock.GetObjectContents(id);
            orderExactifiedKeyMapper =EmbeddingMapper.Key.KeyMapper;
            ObjectId NewId = orderExactifiedKeyMapper.NewIdFromAttributes(
                                                         ol,
                                                         ObjectPersistenceMapper.MemberIndexListForKeyDefinition(EmbeddingMapper.Key), TranslationList);
            localIdList.Add(NewId);
          }
        }
        else
        {
          // Id-keyed links match on the owner ids directly, using the owner class's IdMapper.
          localIdList = IdList;
          orderExactifiedKeyMapper = ObjectPersistenceMapper.IdMapper;
        }
        IDatabase Database = Databases.GetDatabase(EmbeddingMapper.ObjectPersistenceMapper.DbName);
        var SelectQuery = new TSelectQuery(Database.Config);
        // The same prefix is passed when the primary key fields are extracted from each row, so
        // the two must agree.
        if (this.IsIndirect)
          SelectQuery.PrimaryKeyColumnPrefix = "LinkTBL_";
        // Each row's closest id is read through the alias's id key below, so an alias without one
        // cannot be handled.
        if (!EmbeddingMapper.Alias.HasIdKey)
        {
          throw new NotImplementedException("Links in aliases that does not contain an ID key is not yet supported");
        }
        KeyDefinition IdKey = EmbeddingMapper.Alias.IdKey.Key;
        // Used as a set so that a column shared by the embedding link and the remote inner link is
        // selected once; member columns are checked against it too.
        var fromIdColumnReferenceDictionary = new System.Collections.Generic.Dictionary<ColumnReference, ColumnReference>();
        foreach (ColumnReference colRef in EmbeddingMapper.ColumnReferences)
          if (!fromIdColumnReferenceDictionary.ContainsKey(colRef))
          {
            SelectQuery.Columns.Add(colRef);
            fromIdColumnReferenceDictionary[colRef] = colRef;
          }
        // For indirect links, the link row also carries the reference to the remote object, which
        // is needed to build RemoteId.
        if (this.IsIndirect)
          foreach (ColumnReference colRef in RemoteInnerLinkMapper.ColumnReferences)
            if (!fromIdColumnReferenceDictionary.ContainsKey(colRef))
            {
              SelectQuery.Columns.Add(colRef);
              fromIdColumnReferenceDictionary[colRef] = colRef;
            }

        // Build condition for the state that the object property had at the given timestamp 
        if (EmbeddingMapper.ObjectPersistenceMapper.Versioned)
        {
          SelectQuery.SetTimeStampCondition(TimeStamp, 
                                            EmbeddingMapper.ObjectPersistenceMapper.StartTimeAlias, 
                                            EmbeddingMapper.ObjectPersistenceMapper.StopTimeAlias);
        }

        // Despite the name, after filtering this list holds the far object's members to be read
        // along with the link rows.
        TBoldMemberPersistenceMapperList NonNeededMemberList = new TBoldMemberPersistenceMapperList(); 
        TSelectQuery MappingSelectQuery;
        bool buildMembers;
        // Member prefetch only happens when both the strategy and the mode are Normal; in every
        // other case buildMembers stays false and only link columns are read.
        if ((fetchStrategy == FetchStrategy.Normal) && (FetchMode == FetchMode.Normal) )
        {
          // Direct links read the far object's columns from the same query; indirect links need a
          // separate query on the remote class, which is joined in below.
          if (IsIndirect)
          {
            MappingSelectQuery = new TSelectQuery(Database.Config);
          }
          else
          {
            MappingSelectQuery = SelectQuery;
          }

            int[] MemberList = new int[0];

            // BuildMemberFetchLists is called with an empty requested list, and the members it
            // places in NonNeededMemberList are filtered next.
            OtherEndObjectMapper.BuildMemberFetchLists(
                                            MemberList,
                                            NonNeededMemberList, 
                                            null, 
                                            FetchMode);

            TBoldMemberPersistenceMapperList NeededMemberList = new TBoldMemberPersistenceMapperList();
          
            for (int i=0;i<NonNeededMemberList.Count;++i)
            {
              var map = NonNeededMemberList[i];
              if ((map.ColumnReferences != null) && (map.ColumnReferences.Count>0))
             {
                // Members whose columns are all covered by key or discriminator columns are
                // skipped. Of the remaining members' columns, only those not already in the set
                // are added, and the set is not updated here.
                if (!map.ColumnsCoveredByKey && !map.ColumnsCoveredByDiscriminator)
                {
                  NeededMemberList.Add(map);
                  for (int refI=0; refI < map.ColumnReferences.Count; ++refI)
                  {
                    var colRef = map.ColumnReferences[refI];
                    if (!fromIdColumnReferenceDictionary.ContainsKey(colRef))
                      MappingSelectQuery.Columns.Add(colRef);
                  }
                }
              }
            }
          NonNeededMemberList = NeededMemberList;

          // buildMembers decides whether each row also fills the far object's contents in
          // ValueSpace.
          buildMembers = NonNeededMemberList.Count>0;
          if (this.IsIndirect && buildMembers)
          {
            if (OtherEndObjectMapper.Versioned)
            {
              MappingSelectQuery.SetTimeStampCondition(TimeStamp, 
                                                       OtherEndObjectMapper.StartTimeAlias, 
                                                       OtherEndObjectMapper.StopTimeAlias);
            }

            // The remote query is joined to the link query on the remote inner link's key columns
            // within the embedding alias, matched to that link's key.
            KeyImplementation catch2Id = new KeyImplementation(EmbeddingMapper.Alias);
            catch2Id.KeyColumns.AddRange(RemoteInnerLinkMapper.KeyColumns);
            SelectQuery.AddColumnsFromQuery(MappingSelectQuery, catch2Id, RemoteInnerLinkMapper.Key);
          }
        }
        else
        {
          buildMembers = false;
        }

        // When the table's extent needs a discriminator, one IN condition is added per
        // discriminator, using the values from GetDiscriminatorValuesForSubtree, so that rows are
        // limited to the embedding class's subtree.
        if (EmbeddingMapper.ObjectPersistenceMapper.ExtentRequiresDiscriminator)
        {
          SelectQuery.CollectDiscriminators();
          foreach (DiscriminatorImplementation discImpl in EmbeddingMapper.Alias.Discriminators)
          {
            string discriminatorValues = EmbeddingMapper.ObjectPersistenceMapper.GetDiscriminatorValuesForSubtree(discImpl);
            SelectQuery.WhereClause.Add(
              string.Format("{0}.{1} IN ({2})", 
              Database.Config.QuoteName(discImpl.Alias.Name), 
              Database.Config.QuoteName(discImpl.ColumnRef.Column.SqlName), discriminatorValues)
            );
          }
        }

        // The owner ids, or the key ids built above, are matched against the embedding link's
        // columns using the matching key mapper.
        string SQLCommandText = SelectQuery.GenerateSql(localIdList, EmbeddingMapper.ColumnReferences, orderExactifiedKeyMapper, true, null, Query);

        Query.AssignSqlText(SQLCommandText);
        Query.Open();

        // The finally block closes the query even when building ids or member values throws.
        try
        {
          while (!Query.Eof)
          {
            TTempLinkValues values = new TTempLinkValues();
            IField[] fields = ObjectPersistenceMapper.ExtractFields(Query, 
                                                                    SelectQuery.PrimaryKeyImplementation.KeyColumns, 
                                                                    SelectQuery.PrimaryKeyColumnPrefix);
            // The closest object's class starts as the embedding class and is narrowed by each
            // discriminator column; a class without subclasses is exact from the start.
            int typeSortedIndex = EmbeddingMapper.ObjectPersistenceMapper.TopSortedIndex;
            bool exactClass = !EmbeddingMapper.ObjectPersistenceMapper.HasSubClasses;
            foreach(DiscriminatorImplementation discImpl in SelectQuery.TypeDiscriminatorImplementations)
            {
              DiscriminatorDef discriminator = discImpl.Discriminator;
              SystemPersistenceMapper.DetermineClassId(discriminator, 
                                                       Query.FieldByName(discImpl.ColumnRef.Column.UnquotedName), 
                                                       ref typeSortedIndex, 
                                                       ref exactClass);
            }

            values.ClosestId = EmbeddingMapper.ObjectPersistenceMapper.IdMapper.IdFromFields(fields, IdKey.Attributemappings, 
                                                                                             typeSortedIndex, 
                                                                                             TimeStamp);
            // An id whose class could not be pinned down is queued for Exactify in PMFetch.
            if (!exactClass)
              RequiresExactification.Add(new TInexactId(values.ClosestId, IdKey, this.SystemPersistenceMapper));

            fields = ObjectPersistenceMapper.ExtractFields(Query, EmbeddingMapper.ColumnReferences);
            // ObjectId identifies the owner of this row, read from the back-pointing link's
            // columns; ProcessResult groups rows by it.
            values.ObjectId = orderExactifiedKeyMapper.IdFromFields(fields, 
                                                                    EmbeddingMapper.Key.Attributemappings, 
                                                                    ObjectPersistenceMapper.TopSortedIndex, 
                                                                    TimeStamp);

            if (Ordered)
            {
              IField fieldOrder = Query.FieldByName(EmbeddingMapper.OrderColumn.Column.UnquotedName);
              // A null order column counts as position 0.
              if (fieldOrder.Value == null)
                values.Ordervalue = 0;
              else
                values.Ordervalue = fieldOrder.AsInt32;
            }
            else
            {
              values.Ordervalue = -1;
            }
            // A key-based owner id is not a real id yet, so it also goes through exactification.
            if (!EmbeddingMapper.Key.IsId)
            {
              RequiresExactification.Add(new TInexactId(values.ObjectId, EmbeddingMapper.Key, this.SystemPersistenceMapper));
            }

            ObjectId actualObj;
            // Indirect rows also yield the remote object's id; when the remote class has
            // subclasses, its class is uncertain and the id is queued for exactification.
            if (this.IsIndirect)
            {
              ClassPersistenceMapper remoteOtherEndObjectMapper = GetObjectPersistenceMapper(RemoteOtherEndObjectMapperIndex);
              fields = ObjectPersistenceMapper.ExtractFields(Query, RemoteInnerLinkMapper.ColumnReferences);
              values.RemoteId = OtherEndObjectMapper.IdMapper.IdFromFields(fields, 
                                                                           remoteOtherEndObjectMapper.IdKey.Attributemappings, 
                                                                           RemoteOtherEndObjectMapperIndex, 
                                                                           TimeStamp);
              if (remoteOtherEndObjectMapper.HasSubClasses) 
                RequiresExactification.Add(new TInexactId(values.RemoteId, remoteOtherEndObjectMapper.IdKey, this.SystemPersistenceMapper));
              
              // Prefetched members belong to the object the link finally reaches: the remote
              // object for indirect links, the closest object for direct ones.
              actualObj = values.RemoteId;
            }
            else
              actualObj = values.ClosestId;

            if (buildMembers)
            {
              ObjectContents destinationContent = ValueSpace.GetEnsuredObjectContents(actualObj);

              OtherEndObjectMapper.ValuesFromFieldsByMemberList(destinationContent,
                                                                RequiresExactification, 
                                                                Query, 
                                                                NonNeededMemberList);
              // For a versioned class, contents fetched at any timestamp other than int.MaxValue
              // are made read-only.
              if (OtherEndObjectMapper.Versioned && (TimeStamp != int.MaxValue))
                destinationContent.IsReadOnly = true;
            }

            resultList.Add(values);
            Query.Next();
          }
        }
        finally
        {
          Query.Close();
        }
      }
   }

    /// <summary>
    /// Finishes one owner. In compare mode it checks the collected ids against the member currently
    /// held (null if unassigned) and records a mismatch in FailureList; otherwise it stores them
    /// through StuffValuesFromLists.
    /// </summary>
    public void ProcessResult_ProcessResultForOneObject(Datablock ValueSpace, ObjectId CurrentObjectId, int MemberID, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList, FetchMode FetchMode, Datablock FailureList, ObjectIdCollection UnprocessedObjects)
    {
      ObjectContents ob = ValueSpace.GetEnsuredObjectContents(CurrentObjectId);
      if (FetchMode == FetchMode.Compare)
      {
        AssociationEnd MemberInterface;
        if (ob.IsMemberAssigned(MemberID))
          MemberInterface = (AssociationEnd)ob.GetMember(MemberID);
        else
          MemberInterface = null;

        bool Equal = CompareValuesToLists(CurrentObjectId, MemberInterface, ListOfClosestEnd, ListOfRemoteEnd, TranslationList);

        if (!Equal)
        {
          BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Optimistic Locking failed for {0}.{1} for the following objects", ObjectPersistenceMapper.ExpressionName, ExpressionName);
          BoldPMappers.Units.BoldPMappers.BoldPMLog("Id: " + CurrentObjectId.Key);
          FailureList.GetEnsuredObjectContents(CurrentObjectId);
        }
      }
      else
      {
        StuffValuesFromLists(ob, MemberID, ListOfClosestEnd, ListOfRemoteEnd);
      }
      // ProcessResult reuses the same two lists for every owner, so they must be emptied here;
      // removing the owner marks it as done.
      ListOfClosestEnd.Clear();
      ListOfRemoteEnd.Clear();
      UnprocessedObjects.Remove(CurrentObjectId);
    }

    /// <summary>
    /// Returns whether the fetched lists match the held member; ids from the member are passed
    /// through TranslationList before comparing.
    /// </summary>
    protected abstract bool CompareValuesToLists(
                            ObjectId OwningId, 
                            AssociationEnd MemberInterface,
                            ObjectIdList ListOfClosestEnd,
                            ObjectIdList ListOfRemoteEnd,
                            IdTranslationList TranslationList);

    /// <summary>
    /// Builds the member value from the fetched lists and assigns it at MemberIndex.
    /// </summary>
    protected abstract void StuffValuesFromLists(
                            ObjectContents ObjContents, 
                            int MemberIndex,
                            ObjectIdList ListOfClosestEnd,
                            ObjectIdList ListOfRemoteEnd);

    /// <summary>
    /// Expects rows with the same ObjectId to be adjacent; PMFetch sorts with TLinkValuesComparer
    /// before calling. For example, with rows for owners A, A, B, the two ids of A are flushed at
    /// the third row and B is flushed after the loop; an owner C with no rows is handled last with
    /// empty lists.
    /// </summary>
    private void ProcessResult(
                   ArrayList ResultList, 
                   Datablock ValueSpace, 
                   ObjectIdCollection IdList, 
                   IdTranslationList TranslationList, 
                   int TimeStamp, 
                   FetchMode FetchMode, 
                   Datablock FailureList)
    {
      // A copy, so that owners can be ticked off without touching IdList.
      ObjectIdCollection notprocessed = IdList.Clone();
      ObjectIdList ClosestRelationList = new ObjectIdList();
      ObjectIdList RemoteRelationList = new ObjectIdList();
      int memberID = MemberIndex;
      if (ResultList.Count > 0)
      {
        ObjectId ObjId = (ResultList[0] as TTempLinkValues).ObjectId;
        for (int i=0;i<ResultList.Count;++i)
        {
          TTempLinkValues values = ResultList[i] as TTempLinkValues;
          if (!ObjId.Equals(values.ObjectId))
          {
            // IdById looks the owner up in notprocessed by the row's ObjectId, so the id passed on
            // comes from that collection.
            ProcessResult_ProcessResultForOneObject(ValueSpace, notprocessed.IdById(ObjId), memberID, 
              ClosestRelationList, RemoteRelationList, TranslationList, FetchMode, FailureList, notprocessed);
            ObjId = values.ObjectId;
          }
          // Each id carries the row's order value, which is -1 when the end is unordered.
          ClosestRelationList.Add(values.ClosestId,values.Ordervalue);
          if (this.IsIndirect)
          {
            RemoteRelationList.Add(values.RemoteId, values.Ordervalue);
          }
        }
        ProcessResult_ProcessResultForOneObject(ValueSpace, notprocessed.IdById(ObjId), memberID, 
              ClosestRelationList, RemoteRelationList, TranslationList, FetchMode, FailureList, notprocessed);
      }

      // Owners that returned no rows are still processed with empty lists, so their member is set,
      // or compared, as empty.
      while (!notprocessed.IsEmpty)
      {
        ProcessResult_ProcessResultForOneObject(ValueSpace, notprocessed.Any, memberID, 
              ClosestRelationList, RemoteRelationList, TranslationList, FetchMode, FailureList, notprocessed);
      }
    }

    /// <summary>
    /// Rewrites all three ids of every row after exactification, so that grouping and storing use
    /// the exact ids.
    /// </summary>
    public void PMFetch_ApplyTranslationListToLinkValues(IdTranslationList ExactifyList, ArrayList ResultList)
    {
      for (int i = 0; i < ResultList.Count; ++i)
      {
        TTempLinkValues values = (TTempLinkValues)(ResultList[i]);
        values.ObjectId = ExactifyList.TranslateToNewId(values.ObjectId);
        values.ClosestId = ExactifyList.TranslateToNewId(values.ClosestId);
        values.RemoteId = ExactifyList.TranslateToNewId(values.RemoteId);
      }
    }

    public override void PMFetch(IDatabaseCollection Databases, ObjectIdCollection IdList, Datablock ValueSpace, FetchMode FetchMode, IdTranslationList TranslationList, Datablock FailureList, FetchStrategy fetchStrategy)
    {
      // Nothing to fetch; this also keeps IdList.Any from being read on an empty list.
      if (IdList.Count == 0)
        return;

      int objectClassId = ObjectPersistenceMapper.TopSortedIndex;
      int TimeStamp = IdList.Any.Timestamp;

      foreach (ObjectId ObjId in IdList)
      {
        // Since SupportsPolymorphicFetch is false in this class, the else branch applies unless a
        // subclass overrides it: every id must carry exactly the owner's TopSortedIndex and the
        // timestamp of IdList.Any.
        if (SupportsPolymorphicFetch)
        {
          if (!(SystemPersistenceMapper.ObjectPersistenceMappers[ObjId.ClassId].EcoIsA(ObjectPersistenceMapper)))
          {
            throw new EcoInternalErrorException(String.Format("{0}.PMFetch: Not homogenous Object-list", 
                                                  GetType().Name));
          }
        }
        else
        {
          if (ObjId.ClassId != objectClassId)
            throw new EcoInternalErrorException(String.Format("{0}.PMFetch: Not homogenous Object-list", 
                                                    GetType().Name));
        }
        if (ObjId.Timestamp != TimeStamp)
          throw new EcoInternalErrorException(String.Format("{0}.PMFetch: Object list contains multiple timestamps", 
                                                  GetType().Name));
      }

      ArrayList _ResultList = new ArrayList();
      InexactIdList _RequiresExactification = new InexactIdList();

      // The clone is consumed by ExtractIds, while the original IdList is kept for ProcessResult.
      using (ObjectIdCollection _IdList = IdList.Clone())
      {
        IDatabase Database = Databases.GetDatabase(OtherEndObjectMapper.DbName);
        IQuery Query = Database.GetQuery();
        try
        {
          while (!_IdList.IsEmpty)
          {
            // Each round removes a part sized by FetchBlockSize, clears the previous round's
            // parameters and appends that part's rows to the shared result list.
            ObjectIdCollection part = _IdList.ExtractIds(Database.Config.FetchBlockSize);
            Query.ClearParams();
            ProcessSQL(
              Databases, Query, _ResultList, TimeStamp, part, EmbeddingMapper(),
                  _RequiresExactification, TranslationList, FetchMode, ValueSpace, fetchStrategy);
          }

          // Sorting brings rows of one owner together for ProcessResult.
          _ResultList.Sort(new TLinkValuesComparer());
          BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Fetched {0} ids for {1} non-embedded links {2}.{3}",
            _ResultList.Count, IdList.Count, ObjectPersistenceMapper.ExpressionName, ExpressionName);

          // Exactify resolves the queued ids into a translation list. That list is applied both to
          // the collected rows and to ValueSpace, where prefetched contents were stored under the
          // inexact ids.
          if (_RequiresExactification.Count > 0)
          {
            IdTranslationList ExactifyList = new IdTranslationList();
            SystemPersistenceMapper.Exactify(Databases, _RequiresExactification, ExactifyList, TimeStamp);
            PMFetch_ApplyTranslationListToLinkValues(ExactifyList, _ResultList);
            ValueSpace.ApplyTranslationList(ExactifyList);
          }

          ProcessResult(_ResultList, ValueSpace, IdList, TranslationList, TimeStamp, FetchMode, FailureList);
        }
        finally
        {
          // The query is released on every path, including failures inside ProcessSQL.
          Database.ReleaseQuery(Query);
        }
      }
    }

    /// <summary>
    /// Change points for this end come from the back-pointing embedded link on the closest class.
    /// </summary>
    internal override void GetChangePoints(IDatabaseCollection Databases, ObjectIdCollection SourceList, 
                               ObjectIdList ResultList, ChangePointCondition Condition, 
                               BoldSQLQuery.TBoldSQLNameSpace __NameSpace)
    {
      ClassPersistenceMapper closestOtherEndObjectMapper = GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex);
      TBoldEmbeddedSingleLinkDefaultMapper closestOtherEndMemberMapper = 
         (TBoldEmbeddedSingleLinkDefaultMapper)closestOtherEndObjectMapper.MemberPersistenceMappers[ClosestOtherEndMemberMapperIndex];
      closestOtherEndMemberMapper.GetNonEmbeddedChangePoints(Databases, SourceList, ResultList, Condition, __NameSpace);
    }

    /// <summary>
    /// The embedded single link on the closest class that points back at the owner and whose
    /// columns ProcessSQL matches; the as-cast yields null for a mapper of another type.
    /// </summary>
    public TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper()
    {
      var o=GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex);
      return (o.MemberPersistenceMappers[ClosestOtherEndMemberMapperIndex] as TBoldEmbeddedSingleLinkDefaultMapper);
    }
  }
}
