/*
 * Maps one persistent model class onto SQL tables and runs that class's reads and writes. The
 * constructor links the mapper into its superclass chain and creates one member mapper per
 * persistent attribute or association end. BuildMappingStructs then resolves keys, key mappers,
 * discriminators and aliases (tables), copying whatever the superclass mapper already built.
 * Fetching goes through PMFetchPolymorphIdList and PMFetchExactIDList, which group ids by class
 * and timestamp, issue block-sized SELECTs and fill a Datablock through the member mappers.
 * Exactify and ExactifyByExtent narrow ids whose class is only approximately known, and PMCreate,
 * PMUpdate and PMDelete emit INSERT, UPDATE and DELETE statements alias by alias, with versioned
 * classes closing rows by stop time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Eco.Interfaces;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Framework;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Support;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
    /// <summary>
    /// Holds the mapping state of one class; most properties are set once by the constructor and
    /// BuildMappingStructs, and are read afterwards by the fetch, exactify and write methods,
    /// including those of subclass mappers that copy from this one.
    /// </summary>
    public class ClassPersistenceMapper
    {
        /// <summary>
        /// Indexed by position in the UML class's AllStructuralFeatures. Each entry holds the
        /// position of that feature's mapper in MemberPersistenceMappers, or -1 when the feature
        /// got no mapper. FillInMembers fills it.
        /// </summary>
        private int[] m_MemberMapperIndexByMemberIndex;
        /// <summary>
        /// Positions in MemberPersistenceMappers of the first and second InnerLink association-end
        /// mappers of a link class. The constructor sets both to -1 before FillInMembers, which
        /// assigns them in the order the InnerLink ends are met.
        /// </summary>
        private int m_LinkRoleMapperIndex1 = 0;
        private int m_LinkRoleMapperIndex2 = 0;
        /// <summary>
        /// Set by BuildMappingStructs only when this class's own definition has an id key;
        /// otherwise it stays null until the IdMapper getter copies the superclass's mapper into
        /// it.
        /// </summary>
        private IKeyMapper m_IdMapper = null;

        /// <summary>
        /// The UML class name; used to build the text of the mapping and runtime error messages in
        /// this class.
        /// </summary>
        public string ExpressionName { get; private set; }

        public bool HasSubClasses { get; private set; }

        public bool IsLinkClass { get; private set; }

        /// <summary>
        /// Returns null for classes that are not association classes; otherwise returns the mapper
        /// stored at the first InnerLink position recorded by FillInMembers.
        /// </summary>
        public TBoldMemberPersistenceMapper LinkClassRole1
        {
            get
            {
                if (!IsLinkClass)
                    return null;
                else
                    return MemberPersistenceMappers[m_LinkRoleMapperIndex1];
            }
        }

        /// <summary>
        /// Same as LinkClassRole1, but for the second InnerLink association end met while the
        /// members were filled in.
        /// </summary>
        public TBoldMemberPersistenceMapper LinkClassRole2
        {
            get
            {
                if (!IsLinkClass)
                    return null;
                else
                    return MemberPersistenceMappers[m_LinkRoleMapperIndex2];
            }
        }

        public AliasDefinition MainAlias { get; private set; }

        /// <summary>
        /// Resolves a feature index to a mapper position in three ways. An index past the table
        /// gives -1. A non-negative index is read straight from the table. A negative index is
        /// looked up by scanning the mappers for a matching MemberIndex. Example: the timestamp
        /// member is built with -2 in the position where other mappers get their feature index, so
        /// MemberMapperIndexByMemberIndex(-2) scans the list and returns its position, or -1 when
        /// no timestamp column is used.
        /// </summary>
        public int MemberMapperIndexByMemberIndex(int MemberIndex)
        {
            if (MemberIndex >= m_MemberMapperIndexByMemberIndex.Length)
                return -1;
            else if (MemberIndex >= 0)
                return m_MemberMapperIndexByMemberIndex[MemberIndex];
            else
            {
                for (int i = 0; i < MemberPersistenceMappers.Count; i++)
                {
                    if (MemberPersistenceMappers[i].MemberIndex == MemberIndex)
                        return i;
                }
                return -1;
            }
        }

        /// <summary>
        /// Member mappers in feature order, holding only the features that got a mapper, followed
        /// by the timestamp member when the database config asks for one.
        /// </summary>
        public TBoldMemberPersistenceMapperList MemberPersistenceMappers { get; private set; }

        public ClassPersistenceMapper SuperClassMapper { get; private set; }

        /// <summary>
        /// Filled by each subclass mapper's constructor, which adds itself to its superclass's
        /// list.
        /// </summary>
        public ClassMapperList DirectSubClasses { get; private set; }

        /// <summary>
        /// Starts with this mapper itself. Each subclass constructor then appends itself to this
        /// list on every ancestor, so an ancestor's list covers its whole subtree in construction
        /// order.
        /// </summary>
        public ClassMapperList AllSubClassesIncludingSelf { get; private set; }

        public SystemPersistenceMapper SystemPersistenceMapper { get; private set; }

        /// <summary>
        /// The UML class's InternalIndex. It serves as the class id written into ObjectIds and as
        /// the index into SystemPersistenceMapper.ObjectPersistenceMappers.
        /// </summary>
        public int TopSortedIndex { get; private set; }

        public bool Versioned { get; private set; }

        /// <summary>
        /// Own aliases first, followed by every alias inherited from the superclass mapper, as
        /// BuildMappingStructs adds them.
        /// </summary>
        public AliasCollection Aliases { get; private set; }

        /// <summary>
        /// Own discriminator definitions first, then those copied from the superclass mapper.
        /// </summary>
        public DiscriminatorDefCollection Discriminators { get; private set; }

        public KeyDefinitionCollection KeyDefinitions { get; private set; }

        /// <summary>
        /// Returns the class's own id mapper when it has one. Otherwise, on first read, it caches
        /// the superclass's IdMapper, which resolves the same way in turn, so a class without its
        /// own id key uses the nearest ancestor's mapper.
        /// </summary>
        public IKeyMapper IdMapper
        {
            get
            {
                if (m_IdMapper == null && SuperClassMapper != null)
                    m_IdMapper = SuperClassMapper.IdMapper;
                return m_IdMapper;
            }
        }

        /// <summary>
        /// Set by BuildMappingStructs, either to this class's own key with IsId or to the
        /// superclass's IdKey.
        /// </summary>
        public KeyDefinition IdKey { get; private set; }

        public bool IsAbstract { get; private set; }

        public AliasDefinition StartTimeAlias { get; private set; }

        public AliasDefinition StopTimeAlias { get; private set; }

        /// <summary>
        /// When true, PMFetchWithCondition does not query this class's tables and instead asks each
        /// direct subclass to fetch.
        /// </summary>
        public bool HasAbstractMembers { get; internal set; }

        /// <summary>
        /// True only when this class's own definition supplies the id key. CreatePersistentStorage
        /// initializes the id mapper's database objects only in that case, so a shared mapper is
        /// set up once, by the class that introduces it.
        /// </summary>
        public bool IntroducesIdMapper { get; private set; }

        /// <summary>
        /// Assigned and read outside this class; this class neither assigns nor reads it.
        /// </summary>
        public StaticDependencyEquivalenceGroup EquivalenceGroup { get; set; }

        public bool HasEmbeddedSingleLinks { get; private set; }

        public bool HasSecondaryKeyLinks { get; set; }

        public bool AllSubclassesHasSameKeyDef { get; set; }

        public string DbName { get; private set; }

        public Eco.UmlRt.IClass UmlClass { get; private set; }

        /// <summary>
        /// Starts true in BuildMappingStructs and is ANDed with the flag of each own alias. It
        /// therefore stays true when the class has no own aliases, or when every own alias requires
        /// it. PMFetchWithCondition then limits the extent query to the discriminator values of
        /// this class's subtree.
        /// </summary>
        public bool ExtentRequiresDiscriminator { get; private set; }

        /// <summary>
        /// Maps a KeyDefinition to an ArrayList of member indices. It is assigned through its
        /// internal setter; this class only reads it, through MemberIndexListForKeyDefinition, when
        /// building secondary key values for inserts.
        /// </summary>
        internal Hashtable fMemberIndexListForKeyDefinition { get; set; }

        /// <summary>
        /// The last alias in Aliases that carries an id key. Own aliases come before inherited
        /// ones, so when both exist the most ancestral id-bearing alias wins. Select queries pass
        /// it to GenerateSql.
        /// </summary>
        internal AliasDefinition PrimaryAlias { get; private set; }

        internal OptimisticLockingMode OptimisticLockingMode { get; private set; }

        /// <summary>
        /// Walks the subclass tree depth-first and collects, on each path, the first mapper that
        /// has more aliases than this one; it does not descend below a collected mapper. Example:
        /// this mapper has 1 alias, child A inherits only that 1, and A's child B adds one for 2; B
        /// is collected and B's own subclasses are not visited. The first call passes this mapper,
        /// whose count equals its own, so it is never collected itself.
        /// </summary>
        private void FindExtendingMappers(ClassPersistenceMapper classMapper, ClassMapperList extendingMappers)
        {
            if (classMapper.Aliases.Count > Aliases.Count)
            {
                extendingMappers.Add(classMapper);
            }
            else
            {
                foreach (ClassPersistenceMapper subMapper in classMapper.DirectSubClasses)
                {
                    FindExtendingMappers(subMapper, extendingMappers);
                }
            }
        }

        /// <summary>
        /// Decides the class of ids by checking which subclass tables contain them. For each
        /// extending mapper, its aliases are queried for the ids still unresolved, in blocks of
        /// FetchBlockSize. Each row found maps the requested id to an id carrying that mapper's
        /// class index. Ids found under a mapper that has subclasses of its own go back for another
        /// round, and ids found nowhere are kept as this class.
        /// </summary>
        internal void ExactifyByExtent(IDatabaseCollection databases, InexactIdList ids,
            IdTranslationList translationList, int Timestamp)
        {
            InexactIdList RequiresFurtherExactification = new InexactIdList();
            // A clone, so removals while ids are being located leave the caller's list intact; the
            // original list is still needed to look up each requested id.
            InexactIdList RemainingIds = ids.Clone();
            ClassMapperList ExtendingMappers = new ClassMapperList();
            // Starting from this mapper, so every extending mapper found is strictly below this
            // class.
            FindExtendingMappers(this, ExtendingMappers);

            foreach (ClassPersistenceMapper ExtendingMapper in ExtendingMappers)
            {
                if (!RemainingIds.IsEmpty)
                {
                    // Only ids not located by an earlier extending mapper are queried, so in this
                    // loop each id gets at most one translation.
                    ObjectIdCollection IdsToCheck = RemainingIds.CloneToIdCollection();
                    IDatabase Database = databases.GetDatabase(ExtendingMapper.DbName);
                    TSelectQuery SQuery = new TSelectQuery(Database.Config);
                    SQuery.AddAliases(ExtendingMapper.Aliases);
                    IQuery Query = Database.GetQuery();
                    try
                    {
                        while (!IdsToCheck.IsEmpty)
                        {
                            // The loop depends on ExtractIds taking the block out of IdsToCheck;
                            // the loop ends once every id has been sent in some block.
                            ObjectIdCollection IdListBlock = IdsToCheck.ExtractIds(Database.Config.FetchBlockSize);
                            // GenerateSql adds parameters for the block to Query, so earlier block
                            // parameters are cleared first.
                            Query.ClearParams();
                            string SqlText = SQuery.GenerateSql(IdListBlock, null, IdMapper, true, PrimaryAlias, Query);
                            Query.AssignSqlText(SqlText);
                            Query.Open();
                            try
                            {
                                while (!Query.Eof)
                                {
                                    IField[] IdFields = ExtractFields(Query, SQuery.PrimaryKeyImplementation.KeyColumns);
                                    // The row exists in the extending mapper's tables, so the id
                                    // is rebuilt carrying that mapper's TopSortedIndex as its
                                    // class.
                                    TInexactId FoundId = new TInexactId(
                                        IdMapper.IdFromFields(IdFields, IdKey.Attributemappings, ExtendingMapper.TopSortedIndex, Timestamp),
                                        IdKey, SystemPersistenceMapper);
                                    TInexactId RequestedId = ids.FindIdIgnoreDescr(FoundId);
                                    // Every row must match a requested id; an unrequested row
                                    // points to a query or mapping mismatch and stops the whole
                                    // operation.
                                    if (RequestedId == null)
                                    {
                                        throw new EcoInternalErrorException(string.Format(
                                            "{0}.ExactifyByExtent: Database returned object we didn't ask for (ID: {1})",
                                            GetType().Name, FoundId.InnerId.Key.ToString()));
                                    }
                                    translationList.AddTranslation(RequestedId.InnerId, FoundId.InnerId);
                                    // The found class has subclasses, so the object may still
                                    // belong to a deeper class; the id is queued for a further
                                    // round.
                                    if (ExtendingMapper.HasSubClasses)
                                        RequiresFurtherExactification.Add(RequestedId);
                                    RemainingIds.Remove(RequestedId);
                                    Query.Next();
                                }
                            }
                            finally
                            {
                                Query.Close();
                            }
                        }
                    }
                    finally
                    {
                        Database.ReleaseQuery(Query);
                    }
                }
            }

            // The queued ids go through the system mapper with the same translation list, so each
            // refinement adds to the translations already recorded here.
            if (RequiresFurtherExactification.Count != 0)
            {
                SystemPersistenceMapper.Exactify(databases, RequiresFurtherExactification, translationList, Timestamp);
            }

            // The ids left over exist in no extending table. An abstract class cannot hold them
            // itself, so that raises an error. Otherwise each must use the id key and is
            // translated to the same key carrying this class's index. A secondary key cannot be
            // turned into an id without a row, so it raises an error instead.
            if (RemainingIds.Count != 0)
            {
                if (IsAbstract)
                    throw new InvalidMappingException(string.Format(
                        "Invalid mapping, Unable to determine the type of the following IDs ({0}) of approx (abstract) type {1}",
                        RemainingIds.CommaSeparatedIdList(), ExpressionName));
                foreach (TInexactId StrayId in RemainingIds.Values)
                {
                    if (!StrayId.KeyDef.IsId)
                        throw new InvalidMappingException(string.Format(
                            "Unable to determine the type of the following secondary key ({0}) of approx type {1}. This is probably a \"stray pointer\"",
                            StrayId.InnerId.Key.ToString(), ExpressionName));
                    translationList.AddTranslation(StrayId.InnerId, StrayId.InnerId.CloneWithClassId(TopSortedIndex));
                }
            }
        }

        /// <summary>
        /// Returns true when at least one value of the discriminator belongs to a class whose
        /// ClassId is not below TopSortedIndex; Exactify reads only such discriminator columns.
        /// Example: values registered for classes 3 and 7, this class at 5, gives true because of
        /// 7; values only for 2 and 3 gives false.
        /// </summary>
        private bool CanExactifyClass(DiscriminatorDef discriminator, int TopSortedIndex)
        {
            foreach (DiscriminatorValue discValue in discriminator.Values)
            {
                if (discValue.Class_.ClassId >= TopSortedIndex)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Narrows inexact ids by reading, for the requested rows, the discriminator columns that
        /// can separate this class's descendants and, for secondary keys, the key columns.
        /// DetermineClassId turns the discriminator values into a class index and an exactness
        /// flag. Ids that are still inexact go to another Exactify round, and ids no row answered
        /// fall back to ExactifyByExtent.
        /// </summary>
        internal void Exactify(IDatabaseCollection Databases, InexactIdList IdList,
            IdTranslationList TranslationList, int Timestamp)
        {
            IDatabase Database = Databases.GetDatabase(DbName);
            TSelectQuery SQuery = new TSelectQuery(Database.Config);
            ObjectIdCollection IdsToFetch = IdList.CloneToIdCollection();
            InexactIdList NotFoundIds = IdList.Clone();
            InexactIdList StillInexactIds = new InexactIdList();
            DiscriminatorDefCollection UsedDiscriminators = new DiscriminatorDefCollection();
            ColumnReferenceCollection KeyColumns = null;
            KeyImplementation KeyImpl = null;
            // The key definition of one id is used for the whole list, so all ids passed in are
            // handled as ids of that one key.
            KeyDefinition KeyDef = IdList.Any().KeyDef;
            IKeyMapper KeyMapper = IdMapper;

            // Adds each alias that holds a discriminator able to narrow the class.
            // UsedDiscriminators keeps a discriminator shared by several aliases from being
            // selected twice.
            foreach (AliasDefinition Alias in Aliases)
            {
                foreach (DiscriminatorImplementation discImpl in Alias.Discriminators)
                {
                    if (!UsedDiscriminators.Contains(discImpl.Discriminator) &&
                        CanExactifyClass(discImpl.Discriminator, TopSortedIndex))
                    {
                        SQuery.AddAlias(Alias);
                        UsedDiscriminators.Add(discImpl.Discriminator);
                    }
                }
                // For secondary keys, the first alias that carries an id key and implements the
                // requested key supplies the key columns and key mapper. The KeyColumns == null
                // test makes only that first match count, and its key columns are added to the
                // select list so the secondary key can be rebuilt from each row.
                if (!KeyDef.IsId)
                {
                    foreach (KeyImplementation keyImpl in Alias.Keys)
                    {
                        if (KeyColumns == null && Alias.HasIdKey && keyImpl.Key == KeyDef)
                        {
                            KeyMapper = keyImpl.Key.KeyMapper;
                            KeyImpl = keyImpl;
                            SQuery.AddAlias(Alias);
                            SQuery.Columns.AddRange(KeyImpl.KeyColumns);
                            KeyColumns = keyImpl.KeyColumns;
                        }
                    }
                }
            }

            // With neither a primary alias nor a selected alias there is nothing to query; every
            // id then remains in NotFoundIds and goes to ExactifyByExtent below.
            if (PrimaryAlias != null || SQuery.Aliases.Count > 0)
            {
                IQuery Query = Database.GetQuery();
                try
                {
                    while (!IdsToFetch.IsEmpty)
                    {
                        ObjectIdCollection IdListBlock = IdsToFetch.ExtractIds(Database.Config.FetchBlockSize);
                        Query.ClearParams();
                        // For secondary keys the WHERE clause is built from the secondary key's
                        // columns and mapper; for id keys KeyColumns is null and KeyMapper is
                        // still IdMapper.
                        string SqlText = SQuery.GenerateSql(IdListBlock, KeyColumns, KeyMapper, true, PrimaryAlias, Query);
                        Query.AssignSqlText(SqlText);
                        Query.Open();
                        try
                        {
                            while (!Query.Eof)
                            {
                                // Each row starts as this class and is exact only if the class has
                                // no subclasses. Each discriminator column can then raise
                                // IdClassId or set HasExactId through DetermineClassId.
                                int IdClassId = TopSortedIndex;
                                bool HasExactId = !HasSubClasses;
                                foreach (DiscriminatorImplementation discImpl in SQuery.TypeDiscriminatorImplementations)
                                {
                                    SystemPersistenceMapper.DetermineClassId(discImpl.Discriminator,
                                        Query.FieldByName(discImpl.ColumnRef.Column.UnquotedName),
                                        ref IdClassId, ref HasExactId);
                                }

                                // A row is used when the discriminators moved the class below this
                                // one, when the class is exact, or when the lookup is by secondary
                                // key and the row's id is needed anyway. Example: this class at 5
                                // with subclasses and discriminators that say nothing more leaves
                                // IdClassId at 5 with HasExactId false, so the row is skipped and
                                // the id stays in NotFoundIds for the extent check.
                                if (IdClassId > TopSortedIndex || HasExactId || !KeyDef.IsId)
                                {
                                    // The array is sized by the id key's column count and filled
                                    // from the primary key implementation's columns, in their
                                    // order, since IdFromFields reads them positionally against
                                    // IdKey.Attributemappings.
                                    IField[] Fields = new IField[IdKey.KeyColumnCount];
                                    for (int i = 0; i < SQuery.PrimaryKeyImplementation.KeyColumns.Count; i++)
                                    {
                                        Fields[i] = Query.FieldByName(SQuery.PrimaryKeyImplementation.KeyColumns[i].Column.UnquotedName);
                                    }
                                    TInexactId FoundId = new TInexactId(
                                        IdMapper.IdFromFields(Fields, IdKey.Attributemappings, IdClassId, Timestamp),
                                        IdKey, SystemPersistenceMapper);

                                    TInexactId RequestedId;
                                    // For secondary keys, the requested id is found by rebuilding
                                    // the secondary key from the row's key columns, so the
                                    // translation maps that secondary key id to the object's real
                                    // id.
                                    if (!KeyDef.IsId)
                                    {
                                        Fields = new IField[KeyImpl.Key.KeyColumnCount];
                                        for (int i = 0; i < KeyImpl.KeyColumns.Count; i++)
                                        {
                                            Fields[i] = Query.FieldByName(KeyImpl.KeyColumns[i].Column.UnquotedName);
                                        }
                                        TInexactId SecondaryId = new TInexactId(
                                            KeyMapper.IdFromFields(Fields, KeyImpl.Key.Attributemappings, IdClassId, Timestamp),
                                            KeyImpl.Key, SystemPersistenceMapper);
                                        RequestedId = IdList.FindIdIgnoreDescr(SecondaryId);
                                    }
                                    else
                                    {
                                        RequestedId = IdList.FindIdIgnoreDescr(FoundId);
                                    }

                                    if (RequestedId == null)
                                    {
                                        throw new EcoInternalErrorException(string.Format(
                                            "{0}.Exactify: Database returned object we didn't ask for (ID: {1})",
                                            GetType().Name, FoundId.InnerId.Key.ToString()));
                                    }
                                    // The requested id leaves NotFoundIds even when its class is
                                    // still inexact; that case is handled by the next round rather
                                    // than the extent fallback.
                                    TranslationList.AddTranslation(RequestedId.InnerId, FoundId.InnerId);
                                    NotFoundIds.Remove(RequestedId);
                                    if (!HasExactId)
                                    {
                                        StillInexactIds.Add(RequestedId);
                                    }
                                }
                                Query.Next();
                            }
                        }
                        finally
                        {
                            Query.Close();
                        }
                    }
                }
                finally
                {
                    Database.ReleaseQuery(Query);
                }
            }

            // Partly resolved ids are refined first; ids no row answered are then located by
            // probing the subclass tables.
            if (!StillInexactIds.IsEmpty)
            {
                SystemPersistenceMapper.Exactify(Databases, StillInexactIds, TranslationList, Timestamp);
            }
            if (!NotFoundIds.IsEmpty)
            {
                SystemPersistenceMapper.ExactifyByExtent(Databases, NotFoundIds, TranslationList, Timestamp);
            }
        }

        /// <summary>
        /// Sets up database storage for this class. Only a class that introduces its id mapper
        /// initializes it. For auto-increment id mappers, every auto-increment key implementation
        /// of every alias, own or inherited, gets its field initialized. Each non-null member
        /// mapper then creates its own storage.
        /// </summary>
        public void CreatePersistentStorage(IDatabase Database)
        {
            if (IntroducesIdMapper)
            {
                IdMapper.InitializeDatabase(Database);
                if (IdMapper is IAutoIncIdMapper)
                {
                    foreach (AliasDefinition Alias in Aliases)
                    {
                        foreach (KeyImplementation keyImpl in Alias.Keys)
                        {
                            if (keyImpl.AutoInc)
                            {
                                string TableName = keyImpl.Alias.Table.SqlName;
                                // Auto-increment keys are handled as single-column keys; only the
                                // first key column is passed on.
                                string ColumnName = keyImpl.KeyColumns[0].Column.SqlName;
                                ((IAutoIncIdMapper)IdMapper).InitializeAutoIncField(TableName, ColumnName, Database);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
                if (MemberPersistenceMappers[i] != null)
                {
                    MemberPersistenceMappers[i].CreatePersistentStorage(Database);
                }
            }
        }

        /// <summary>
        /// Resolves key definitions and their key mappers, discriminators, aliases, the main and
        /// primary alias, and the versioning aliases from ClassDef, merging in what the superclass
        /// mapper already built. The superclass mapper must have run this first, because its
        /// KeyDefinitions, Discriminators, Aliases, MainAlias and IdKey are copied here. With a
        /// null ClassDef only inherited structures are taken.
        /// </summary>
        internal void BuildMappingStructs(ClassDefinition ClassDef, IDatabase Database)
        {
            Aliases = new AliasCollection();
            KeyDefinitions = new KeyDefinitionCollection();
            Discriminators = new DiscriminatorDefCollection();
            PersistenceMapperDictionary MapperDictionary = null;
            if (Database != null)
            {
                MapperDictionary = Database.Config.PersistenceMappers.GetMapperDictionary();
            }

            if (ClassDef != null)
            {
                // The definition's ClassId is aligned with TopSortedIndex, so discriminator values
                // registered by class id and CanExactifyClass use the same numbering as ObjectIds.
                ClassDef.ClassId = TopSortedIndex;
            }

            if (ClassDef != null)
            {
                foreach (KeyDefinition KeyDef in ClassDef.Keys)
                {
                    KeyDefinitions.Add(KeyDef);
                    if (KeyDef.IsId)
                        IdKey = KeyDef;

                    // Looks up the key mapper by name: first among the configured key mappers,
                    // then by the default mapper name; any other name raises an error pointing at
                    // the KeyMappers configuration.
                    KeyMapperDefinition KeyMapperDef = Database.Config.KeyMappers.FindByName(KeyDef.KeyMapperName);
                    System.Type MapperType = null;
                    if (KeyMapperDef != null)
                    {
                        MapperType = KeyMapperDef.Mapper;
                    }
                    else if (KeyDef.KeyMapperName == DefaultEcoIdMapper.DefaultKeyMapperName)
                    {
                        MapperType = typeof(DefaultEcoIdMapper);
                    }

                    if (MapperType == null)
                    {
                        throw new InvalidMappingException(string.Format(
                            "No key mapper found for \"{0}\". Please update your persistence handle (property SqlDatabaseConfig.KeyMappers)",
                            KeyDef.KeyMapperName));
                    }

                    // A fresh instance per key definition, which requires a public parameterless
                    // constructor on the mapper type; an object that is not an IKeyMapper is
                    // rejected.
                    object KeyMapper = Activator.CreateInstance(MapperType);
                    if (!(KeyMapper is IKeyMapper))
                    {
                        throw new InvalidMappingException(string.Format(
                            "The key mapper configured for {0} ({1}) does not implement the interface IKeyMapper",
                            KeyDef.KeyMapperName, MapperType.ToString()));
                    }
                    KeyDef.SetKeyMapper((IKeyMapper)KeyMapper);
                    // The list is cleared and rebuilt as one single-column mapping per signature
                    // entry, in signature order, so Initialize receives the full list and repeated
                    // builds do not append duplicates.
                    KeyDef.Attributemappings.Clear();
                    for (int i = 0; i < KeyDef.Signature.Count; i++)
                    {
                        ISingleColumnAttributemapping Mapping = MapperDictionary.FindEnsuredSingleColumnMappingByName(KeyDef.Signature[i]);
                        KeyDef.Attributemappings.Add(Mapping);
                    }
                    KeyDef.KeyMapper.Initialize(Database.Config, KeyDef.Attributemappings);
                }
            }

            // Own keys are listed before inherited ones.
            if (SuperClassMapper != null)
            {
                foreach (KeyDefinition KeyDef in SuperClassMapper.KeyDefinitions)
                {
                    KeyDefinitions.Add(KeyDef);
                }
            }

            if (ClassDef != null)
            {
                // Each own discriminator gets its single-column mapping from its signature before
                // being listed, ahead of the inherited ones.
                foreach (DiscriminatorDef Discriminator in ClassDef.Discriminators)
                {
                    Discriminator.Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByName(Discriminator.Signature);
                    Discriminators.Add(Discriminator);
                }
            }

            if (SuperClassMapper != null)
            {
                foreach (DiscriminatorDef Discriminator in SuperClassMapper.Discriminators)
                {
                    Discriminators.Add(Discriminator);
                }
            }

            if (ClassDef != null)
            {
                // Registers each of this class's own discriminator values under this class's index
                // on its discriminator.
                foreach (DiscriminatorValue discValue in ClassDef.DiscriminatorValues)
                {
                    DiscriminatorDef Discriminator = discValue.Discriminator;
                    Discriminator.SetDiscriminatorValuesByClassId(TopSortedIndex, discValue);
                }
            }

            // A superclass value marked final is copied to this class, replacing any own value set
            // just above. Example: the parent's value for a discriminator is final, so rows of
            // this class are written and matched with the parent's value.
            if (SuperClassMapper != null)
            {
                foreach (DiscriminatorDef Discriminator in Discriminators)
                {
                    DiscriminatorValue discValue = Discriminator.DiscriminatorValuesByClassId(SuperClassMapper.TopSortedIndex);
                    if (discValue != null && discValue.IsFinal)
                    {
                        Discriminator.SetDiscriminatorValuesByClassId(TopSortedIndex, discValue);
                    }
                }
            }

            // An own id key needs ClassDef.Id; the class then introduces the id mapper taken from
            // that key. A class without one inherits the superclass's IdKey.
            if (IdKey != null)
            {
                if (ClassDef.Id == null)
                    throw new InvalidMappingException(string.Format(
                        "Class {0} has a key with IsId=true, but the Id-property of the ClassDef is empty", ExpressionName));
                m_IdMapper = ClassDef.Id.KeyMapper;
                IntroducesIdMapper = true;
                // the id table is in the root class's database alone: every new id is taken there (ReserveNewIds)
                m_IdMapper.InitializePSDescriptions(SystemPersistenceMapper.Mapping.Databases[SystemPersistenceMapper.RootClassObjectPersistenceMapper.DbName]);
            }
            else if (SuperClassMapper != null)
            {
                IdKey = SuperClassMapper.IdKey;
            }

            // Concrete classes need at least one key and an id key; abstract classes may have
            // neither.
            if (!IsAbstract && KeyDefinitions.Count == 0)
            {
                throw new InvalidMappingException(string.Format(
                    "Class {0} does not define any keys", ExpressionName));
            }
            if (!IsAbstract && IdKey == null)
            {
                throw new InvalidMappingException(string.Format(
                    "Class {0} does not define any of its keys as id", ExpressionName));
            }

            // Each own alias is added to the system-wide alias set, where a name already present
            // raises an error, so alias names are unique across all classes. Each key gets its
            // constant columns' mappers and SQL types (from the mapper's first column type).
            // Auto-increment keys are marked, and aliases that implement the id key are flagged.
            ExtentRequiresDiscriminator = true;
            if (ClassDef != null)
            {
                foreach (AliasDefinition Alias in ClassDef.Aliases)
                {
                    Aliases.Add(Alias);
                    ExtentRequiresDiscriminator = ExtentRequiresDiscriminator && Alias.ExtentRequiresDiscriminator;
                    if (SystemPersistenceMapper.Aliases.Contains(Alias))
                    {
                        throw new InvalidMappingException(string.Format(
                            "Duplicate alias name \"{0}\" in mapping file", Alias.Name));
                    }
                    SystemPersistenceMapper.Aliases.Add(Alias);
                    foreach (KeyImplementation keyImpl in Alias.Keys)
                    {
                        foreach (ConstantColumnDefinition ccDef in keyImpl.ConstantColumns)
                        {
                            ccDef.Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByName(ccDef.Signature);
                            ccDef.ColumnRef.Column.SqlType = ccDef.Mapper.ColumnType(0);
                        }
                        if (keyImpl.AutoInc)
                        {
                            keyImpl.Key.MarkAutoInc();
                        }
                        if (keyImpl.Key == null)
                            throw new System.Exception("This Persistence mapping would leave " + keyImpl.Alias.Table.Name + " without a valid key - please fix");
                        if (keyImpl.Key.IsId)
                        {
                            Alias.MarkHasIdKey();
                        }
                    }
                    // The first alias becomes main. Any later alias flagged IsMainAlias replaces
                    // it, and so does one with an id key while the current main has none. Example:
                    // own aliases A (no id key), B (id key) and C (no id key) end with B as main.
                    if (MainAlias == null || Alias.IsMainAlias || (!MainAlias.HasIdKey && Alias.HasIdKey))
                    {
                        MainAlias = Alias;
                    }
                }
            }

            // A class without its own aliases uses the superclass's main alias.
            if (MainAlias == null && SuperClassMapper != null)
            {
                MainAlias = SuperClassMapper.MainAlias;
            }

            if (SuperClassMapper != null)
            {
                foreach (AliasDefinition Alias in SuperClassMapper.Aliases)
                {
                    Aliases.Add(Alias);
                }
            }

            // Runs over own and inherited aliases. For versioned classes the last alias with a
            // start or stop column wins, so an inherited alias can replace an own one. Every
            // non-main alias must be joinable to the main alias by a key, and a join through a
            // secondary key is limited to a single column without discriminators or constants,
            // since PMUpdate and PMDelete build their IN (SELECT ...) clauses from KeyColumns[0]
            // alone.
            foreach (AliasDefinition Alias in Aliases)
            {
                if (Versioned)
                {
                    if (Alias.StartTimeColumn != null)
                    {
                        StartTimeAlias = Alias;
                    }
                    if (Alias.StopTimeColumn != null)
                    {
                        StopTimeAlias = Alias;
                    }
                }
                if (Alias.HasIdKey)
                {
                    PrimaryAlias = Alias;
                }
                if (Alias != MainAlias)
                {
                    TKeyJoinPair keyJoinPair = TKeyJoinPair.FindJoinKey(MainAlias, Alias);
                    if (keyJoinPair == null)
                    {
                        throw new InvalidMappingException(string.Format(
                            "Unable to find join between alias {0} and main alias {1} in class {2}. Main alias must implement one of the keys in alias {3}",
                            Alias.Name, MainAlias.Name, ExpressionName, Alias.Name));
                    }
                    if (!keyJoinPair.Key2.Key.IsId &&
                        (keyJoinPair.Key2.KeyColumns.Count > 1 ||
                         keyJoinPair.Key2.DiscriminatorColumns.Count > 0 ||
                         keyJoinPair.Key2.ConstantColumns.Count > 0))
                    {
                        throw new InvalidMappingException(string.Format(
                            "In class {0}, alias {1} the complexity of the secondary key {2} is unsupported. Currently, secondary keys must be single column, and no discriminators or constant columns",
                            ExpressionName, Alias.Name, keyJoinPair.Key2.Key.Name));
                    }
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        //  Constructor fills in dynamically generated mapper structures
        ///////////////////////////////////////////////////////////////////////////////

        public ClassPersistenceMapper(Eco.UmlRt.IClass umlClass, ClassDefinition classDef,
            SystemPersistenceMapper Owner, IDatabaseCollection Databases)
        {
            // The superclass mapper must already be registered in ObjectPersistenceMappers; its
            // lists, flags and AllSubClassesIncludingSelf are updated here, and
            // BuildMappingStructs later copies from it.
            UmlClass = umlClass;
            IsLinkClass = umlClass.IsAssociationClass;
            IsAbstract = umlClass.IsAbstract;
            MemberPersistenceMappers = new TBoldMemberPersistenceMapperList();
            DirectSubClasses = new ClassMapperList();
            AllSubClassesIncludingSelf = new ClassMapperList();
            SystemPersistenceMapper = Owner;

            ExpressionName = umlClass.Name;
            TopSortedIndex = umlClass.InternalIndex;
            m_LinkRoleMapperIndex1 = -1;
            m_LinkRoleMapperIndex2 = -1;
            if (umlClass.Versioned)
                Versioned = true;
            Eco.UmlRt.IClass superClass = umlClass.SuperClass;

            // Picks the database: the definition's explicit database first, then the database of
            // any alias's table, then the only database when the mapping or the collection holds
            // exactly one. Otherwise "<UNKNOWN>" remains, Database stays null, FillInMembers gets
            // no mapper dictionary and no timestamp member is added.
            DbName = "<UNKNOWN>";
            IDatabase Database = null;

            if (classDef != null && classDef.Database != null)
            {
                DbName = classDef.Database.Name;
            } else if (classDef != null && classDef.AllAliases.Any != null)
            {
                DbName = classDef.AllAliases.Any.Table.Database.Name;
            } else if (classDef?.Mapping.Databases.Count == 1 || Databases.GetNames().Count == 1)
            {
                DbName = Databases.GetNames()[0];
            }

            if (DbName != "<UNKNOWN>")
                Database = Databases.GetDatabase(DbName);

            // Self first, so this list always starts with this mapper; the loop below appends this
            // mapper to every ancestor's list.
            AllSubClassesIncludingSelf.Add(this);

            if (superClass != null)
            {
                // NOTE: We must use InternalIndex since SuperClass may point to an interface, not a
                //   persistent class
                SuperClassMapper = SystemPersistenceMapper.ObjectPersistenceMappers[superClass.InternalIndex];
                if (SuperClassMapper == null)
                    throw new EcoException(string.Format(
                                               "Class {0} has a non-persistent super class {1}",
                                               umlClass.Name, superClass.Name));

                // Marks the superclass as having subclasses, which makes its own rows start out
                // inexact in Exactify and GetListUsingQuery.
                SuperClassMapper.HasSubClasses = true;
                SuperClassMapper.DirectSubClasses.Add(this);
                for (ClassPersistenceMapper Run = SuperClassMapper; Run != null; Run = Run.SuperClassMapper)
                {
                    Run.AllSubClassesIncludingSelf.Add(this);
                }
            }

            // Members are filled before the timestamp member is appended, so feature positions in
            // m_MemberMapperIndexByMemberIndex are unaffected by it.
            FillInMembers(umlClass, classDef, Database);
            OptimisticLockingMode = umlClass.OptimisticLockingMode;

            if (Database !=null 
                && Database.Config.UseTimestampColumn)
            {
                // Built with -2 in the position where other mappers get their feature index. No
                // table entry points at it, so MemberMapperIndexByMemberIndex finds it only by its
                // linear scan.
                MemberPersistenceMappers.Add(new TBoldTimeStampMember(umlClass, this, -2, null));

            }
        }

        public virtual void PMFetchPolymorphIdList(IDatabaseCollection databases, ObjectIdCollection idList,
            Datablock dataBlock, int[] memberIdList, FetchMode fetchMode, IdTranslationList translationList,
            FetchStrategy fetchStrategy)
        {
            // AllObjects is a working copy that is consumed group by group; all three collections
            // are disposed in the finally block.
            ObjectIdCollection AllObjects = new ObjectIdCollection(idList);
            ObjectIdCollection ObjectsToFetch = new ObjectIdCollection(AllObjects.Count);
            ObjectIdCollection RemainingObjects = new ObjectIdCollection(AllObjects.Count);
            try
            {
                while (!AllObjects.IsEmpty)
                {
                    ObjectsToFetch.Clear();
                    RemainingObjects.Clear();
                    // Starts from the mapper of an arbitrary id's class.
                    ClassPersistenceMapper Mapper = SystemPersistenceMapper.ObjectPersistenceMappers[AllObjects.Any.ClassId];
                    // When several ids request a single member, the nearest common superclass
                    // mapper of all their classes is computed. If that mapper maps the member and
                    // its mapper supports polymorphic fetch, every id is fetched in one pass and
                    // RemainingObjects stays empty. Example: ids of classes 7 and 9 both below
                    // class 4, which defines the member, are fetched once through class 4's
                    // mapper.
                    if (AllObjects.Count > 1 && memberIdList != null && memberIdList.Length == 1)
                    {
                        foreach (ObjectId Id in AllObjects)
                        {
                            Mapper = Mapper.LeastCommonSuperMapper(SystemPersistenceMapper.ObjectPersistenceMappers[Id.ClassId]);
                        }
                        int MemberMapperIndex = Mapper.MemberMapperIndexByMemberIndex(memberIdList[0]);
                        if (MemberMapperIndex != -1)
                        {
                            TBoldMemberPersistenceMapper MemberMapper = Mapper.MemberPersistenceMappers[MemberMapperIndex];
                            if (MemberMapper.SupportsPolymorphicFetch)
                                ObjectsToFetch.Add(AllObjects);
                        }
                    }
                    // Otherwise the ids are split by class: one group stays in ObjectsToFetch for
                    // the returned mapper, the rest goes to RemainingObjects, and the outer loop
                    // handles it next.
                    if (ObjectsToFetch.Count == 0)
                    {
                        ObjectsToFetch.ReplaceWithItemsFrom(AllObjects);
                        Mapper = SystemPersistenceMapper.SplitOnClassId(ObjectsToFetch, RemainingObjects);
                    }
                    Mapper.PMFetchExactIDList(databases, ObjectsToFetch, dataBlock, memberIdList, fetchMode,
                        translationList, fetchStrategy);
                    AllObjects.ReplaceWithItemsFrom(RemainingObjects);
                }
            }
            finally
            {
                AllObjects.Dispose();
                ObjectsToFetch.Dispose();
                RemainingObjects.Dispose();
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        //  Constructor utility functions
        ///////////////////////////////////////////////////////////////////////////////

        private void FillInMembers(Eco.UmlRt.IClass umlClass, ClassDefinition classDef, IDatabase database)
        {
            // Walks every structural feature by index i. Persistent attributes get a generic
            // attribute mapper, persistent association ends get a link mapper chosen by their
            // kind, and anything else gets no mapper. The feature index i is handed to each mapper
            // and recorded in the lookup table.
            PersistenceMapperDictionary MapperDictionary = null;
            m_MemberMapperIndexByMemberIndex =
                new int[umlClass.AllStructuralFeatures.Count];
            if (database != null)
                MapperDictionary = database.Config.PersistenceMappers.GetMapperDictionary();

            for (int i = 0; i < umlClass.AllStructuralFeatures.Count; i++)
            {
                IStructuralFeature Member = umlClass.AllStructuralFeatures[i];

                TBoldMemberPersistenceMapper AMapper = null;
                 
                if (Member.FeatureType == FeatureType.Attribute)
                {
                    IAttribute attr = (IAttribute)Member;
                    if (attr.Persistent)
                    {
                        AttributeDefinition attrDef = null;

                        // An attribute without a definition is allowed only in abstract classes;
                        // the mapper name then stays empty and FindMapping searches by the
                        // qualified "Class.attribute" name and the attribute's type.
                        string AttributeMapper = "";

                        if (classDef != null)
                            attrDef = (AttributeDefinition) classDef.AllFeatures[attr.Name];

                        if (attrDef == null && !IsAbstract)
                            throw new InvalidMappingException(string.Format(
                                                                  "Attribute {0}.{1} has no persistence mapping", ExpressionName,
                                                                  attr.Name));
                                                                  
                        if (attrDef != null)
                            AttributeMapper = attrDef.AttributeMapper;

                        Object UnCastedMapper = MapperDictionary.FindMapping(
                            AttributeMapper, umlClass.Name + "." + attr.Name,
                            attr.Type_.ObjectType);

                        // Single-column mappings are tested first, so a mapping that implements
                        // both interfaces gets the single-column mapper; any other result raises
                        // an error.
                        if (UnCastedMapper is ISingleColumnAttributemapping)
                            AMapper = new TBoldGenericSingleColumnAttributeMapper(
                                attrDef, umlClass, this, i,
                                (ISingleColumnAttributemapping) UnCastedMapper, attr);
                        else if (UnCastedMapper is IAttributemapping)
                            AMapper = new TBoldGenericAttributeMapper(
                                attrDef, umlClass, this, i,
                                (IAttributemapping) UnCastedMapper, attr);
                        else
                            throw new InvalidMappingException(
                                InterfacesStringRes.sUnableToFindMapperForAttribute(ExpressionName,
                                attr.Name, AttributeMapper, attr.Type_.ObjectType));
                    }
                }
                else if (Member.FeatureType == FeatureType.AssociationEnd)
                {
                    IAssociationEnd AssocEnd = (IAssociationEnd) Member;
                    // An end to a link object is mapped when its main association end is
                    // persistent, even if the end itself is not flagged persistent.
                    if (AssocEnd.Persistent || (AssocEnd.AssociationEndKind == AssociationEndKind.ToLinkObject &&
                                                AssocEnd.MainAssociationEnd.Persistent))
                    {
                        switch (AssocEnd.AssociationEndKind)
                        {
                            case AssociationEndKind.Normal:
                            {
                                // Ends of associations that have an association class are indirect
                                // and go through the link object; multi-valued and single-valued
                                // ends use separate mapper types.
                                bool Indirect = (AssocEnd.AssociationClass != null);
                                if (!AssocEnd.Multiplicity.IsSingle)
                                {
                                    if (Indirect)
                                        AMapper = new TBoldIndirectMultiLinkDefaultMapper(umlClass, this, i, AssocEnd);
                                    else
                                        AMapper = new TBoldDirectMultiLinkDefaultMapper(umlClass, this, i, AssocEnd);
                                }
                                else //if single
                                {
                                    // A single link stored in this object's own row needs a
                                    // SingleLinkDefinition (except in abstract classes) and sets
                                    // HasEmbeddedSingleLinks, which other parts of the code read.
                                    if (AssocEnd.IsStoredInObject)
                                    {
                                        SingleLinkDefinition linkDef = null;
                                        if (classDef != null)
                                            linkDef = (SingleLinkDefinition) classDef.AllFeatures[AssocEnd.Name];
                                        if (linkDef == null && !IsAbstract)
                                            throw new InvalidMappingException(string.Format(
                                                                                  "Single link {0}.{1} has no persistence mapping",
                                                                                  ExpressionName, AssocEnd.Name));

                                        AMapper = new TBoldEmbeddedSingleLinkDefaultMapper(linkDef,
                                                                                           umlClass, this, i,
                                                                                           AssocEnd);
                                        HasEmbeddedSingleLinks = true;
                                    }
                                    else
                                    {
                                        if (Indirect)
                                            AMapper = new TBoldIndirectSingleLinkDefaultMapper(umlClass, this, i,
                                                                                               AssocEnd);
                                        else
                                            AMapper = new TBoldDirectSingleLinkDefaultMapper(umlClass, this, i,
                                                                                             AssocEnd);
                                    }
                                }
                                break;
                            }
                            case AssociationEndKind.ToLinkObject:
                            {
                                if (AssocEnd.Multiplicity.IsSingle)
                                    AMapper = new TBoldDirectSingleLinkDefaultMapper(umlClass, this, i,
                                                                                     AssocEnd);
                                else
                                    AMapper = new TBoldDirectMultiLinkDefaultMapper(umlClass, this, i,
                                                                                    AssocEnd);
                                break;
                            }
                            // Inner links of a link class are always stored in the link object, so
                            // their definition is required even for abstract classes.
                            case AssociationEndKind.InnerLink:
                            {
                                SingleLinkDefinition linkDef = null;
                                if (classDef != null)
                                    linkDef = (SingleLinkDefinition) classDef.AllFeatures[AssocEnd.Name];
                                if (linkDef == null)
                                    throw new InvalidMappingException(string.Format(
                                                                          "Link object single link {0}.{1} has no persistence mapping",
                                                                          ExpressionName, AssocEnd.Name));

                                AMapper = new TBoldEmbeddedSingleLinkDefaultMapper(linkDef,
                                                                                   umlClass, this, i,
                                                                                   AssocEnd);
                                HasEmbeddedSingleLinks = true;

                                // MemberPersistenceMappers.Count equals the position this mapper
                                // receives when it is added below, so the first InnerLink end
                                // becomes role 1 and the next one role 2.
                                if (m_LinkRoleMapperIndex1 == -1)
                                    m_LinkRoleMapperIndex1 = MemberPersistenceMappers.Count;
                                else
                                    m_LinkRoleMapperIndex2 = MemberPersistenceMappers.Count;
                                break;
                            }
                        }
                    }
                }
                // The table entry is written before Add, so it holds the new mapper's position;
                // features without a mapper get -1.
                if (AMapper != null)
                {
                    m_MemberMapperIndexByMemberIndex[i] = MemberPersistenceMappers.Count;
                    MemberPersistenceMappers.Add(AMapper);
                }
                else
                {
                    m_MemberMapperIndexByMemberIndex[i] = -1;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        //  Really computational utilities
        ///////////////////////////////////////////////////////////////////////////////

        public bool EcoIsA(ClassPersistenceMapper ObjectPMapper)
        {
            // True when ObjectPMapper is this mapper or any ancestor on its superclass chain.
            // Example: for chain C→B→A, C.EcoIsA(A) is true and A.EcoIsA(C) is false.
            if (this == ObjectPMapper)
                return true;
            else if (SuperClassMapper == null)
                return false;
            else
                return SuperClassMapper.EcoIsA(ObjectPMapper);
        }

        private void BuildMemberFetchLists_TestAdd(TBoldMemberPersistenceMapper MemberMapper,
            TBoldMemberPersistenceMapperList DefaultFetchMemberList,
            TBoldMemberPersistenceMapperList CustomFetchMemberList,
            bool includeDelayed)
        {
            // Null mappers are skipped, and delayed-fetch mappers are skipped unless they were
            // asked for by name. Custom-fetch mappers go to the custom list, all others to the
            // default list; a null target list drops the mapper.
            if (MemberMapper == null)
                return;

            // in order to only retrieve a minimal set of data, we skip some data-members
            // when looking at default fetch members; delayed fetch members will not be fetched by
            // default, but from the database when needed.
            if (MemberMapper.DelayedFetch && !includeDelayed)
                return;

            TBoldMemberPersistenceMapperList MemberList =
                MemberMapper.CustomFetch ? CustomFetchMemberList : DefaultFetchMemberList;
            if (MemberList != null)
                MemberList.Add(MemberMapper);
        }

        public void BuildMemberFetchLists(int[] MemberIdList,
            TBoldMemberPersistenceMapperList DefaultFetchMemberList,
            TBoldMemberPersistenceMapperList CustomFetchMemberList, FetchMode FetchMode)
        {
            // IncludeAll stays true unless at least one requested index maps to a mapper here.
            // Example: [3, 99] with only 3 mapped adds member 3 alone, delayed or not; [99] or an
            // empty list adds every non-delayed mapper.
            bool IncludeAll = true;
            int Index;
            if (MemberIdList.Length != 0)
            {
                for (int i = 0; i < MemberIdList.Length; i++)
                {
                    Index = MemberMapperIndexByMemberIndex(MemberIdList[i]);
                    if (Index >= 0)
                    {
                        BuildMemberFetchLists_TestAdd(MemberPersistenceMappers[Index],
                            DefaultFetchMemberList, CustomFetchMemberList, true);
                        IncludeAll = false;
                    }
                    else
                    {
                        // leave task of filling up DefaultFetchMemberList and refining
                        // CustomFetchMemberList to the caller
                    }
                }
            }
            if (IncludeAll)
            {
                foreach (TBoldMemberPersistenceMapper aMemberMapper in MemberPersistenceMappers)
                {
                    BuildMemberFetchLists_TestAdd(aMemberMapper, DefaultFetchMemberList,
                        CustomFetchMemberList, false);
                }
            }
        }

        internal ClassPersistenceMapper LeastCommonSuperClassMapper(ClassPersistenceMapper ObjectMapper)
        {
            ClassPersistenceMapper Run;
            // Walks up from ObjectMapper until reaching a mapper that this mapper is a kind of,
            // which gives the nearest common ancestor of the two. Example: this is C below B below
            // A, ObjectMapper is D below B, and the walk stops at B.
            for (Run = ObjectMapper; !(EcoIsA(Run)); Run = Run.SuperClassMapper)
            {
            }
            return Run;
        }

        private ClassPersistenceMapper LeastCommonSuperMapper(ClassPersistenceMapper ObjectPMapper)
        {
            // If either mapper is an ancestor of the other, that ancestor is returned directly;
            // otherwise the search runs from the superclass.
            if (EcoIsA(ObjectPMapper))
                return ObjectPMapper;
            else if (ObjectPMapper.EcoIsA(this))
                return this;
            else
                return SuperClassMapper.LeastCommonSuperClassMapper(ObjectPMapper);
        }

        ///////////////////////////////////////////////////////////////////////////////
        //  Database utilities
        ///////////////////////////////////////////////////////////////////////////////

        public void ValuesFromFieldsByMemberList(ObjectContents ObjContents, InexactIdList RequiresExactification,
            IDataSet DataSet, TBoldMemberPersistenceMapperList memberList)
        {
            // Each member mapper reads its columns from the current row into ObjContents and may
            // add ids that need exactification. Any exception is rethrown with the class and
            // member names in the message and the original kept as inner exception.
            for (int i = 0; i < memberList.Count; i++)
            {
                TBoldMemberPersistenceMapper memMapper = memberList[i];
                try
                {
                    memMapper.ValueFromQuery(ObjContents, RequiresExactification, DataSet);
                }
                catch (System.Exception e)
                {
                    throw new InvalidOperationException(String.Format("Error retrieving data for {0}.{1}: {2}", ExpressionName, memMapper.ExpressionName, e.Message), e);
                }
            }
        }

        public IField[] ExtractFields(IQuery Query, ColumnReferenceCollection ColumnReferences)
        {
            // An empty prefix, so fields are looked up by the bare column names.
            return ExtractFields(Query, ColumnReferences, "");
        }

        public IField[] ExtractFields(IQuery Query, ColumnReferenceCollection ColumnReferences,
            string columnPrefix)
        {
            // One field per column reference, in the same order, looked up by prefix plus unquoted
            // column name, so callers can match them positionally to key attribute mappings.
            IField[] IdFields = new IField[ColumnReferences.Count];
            for (int i = 0; i < ColumnReferences.Count; i++)
            {
                IdFields[i] = Query.FieldByName(columnPrefix +
                                                ColumnReferences[i].Column.UnquotedName);
            }
            return IdFields;
        }

        public void ValuesToParamsByMemberList(ObjectId Id, Datablock ValueSpace, IExecQuery Query,
            TBoldMemberPersistenceMapperList memberList, IdTranslationList TranslationList,
            TDatabaseCollection Databases)
        {
            // Each member mapper binds its own parameters from the object's contents; ids in link
            // values are handled through TranslationList.
            ObjectContents ObjContents = ValueSpace.GetObjectContents(Id);
            for (int i = 0; i < memberList.Count; i++)
            {
                memberList[i].ValueToQuery(ObjContents, ValueSpace,
                    Query, TranslationList, Databases);
            }
        }

        /// <summary>
        /// Member mappers without null entries each add their own script lines after the id
        /// mapper's setup.
        /// </summary>
        public virtual void GenerateDatabaseScript(IList<string> Script)
        {
            // if this class introduces an IdMapper, ensure that the needed "anchor" is set up in the database
            if (IdMapper != null && (SuperClassMapper == null || SuperClassMapper.IdMapper == null))
            {
                IdMapper.InitializeDatabaseScript(Script);
            }
            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
                if (this.MemberPersistenceMappers[i] != null)
                {
                    this.MemberPersistenceMappers[i].GenerateDatabaseScript(Script);
                }
            }
        }

        internal void GetListUsingQuery(IDatabaseCollection databases, ObjectIdList resultList, IQuery aQuery,
            int timestamp, int maxAnswers, int offset, DiscriminatorImplementationCollection discriminators)
        {
            // Ids whose class could not be settled from the row, collected for one exactify call
            // after the query is closed.
            InexactIdList Ids = new InexactIdList();

            aQuery.Open();
            try
            {

                // Rows before the offset are skipped by moving the cursor. Example: offset 20 and
                // maxAnswers 10 return rows 21 through 30.
                if (offset > 0)
                {
                    aQuery.MoveBy(offset);
                }
                // Counts down per row and stops at zero, so a negative maxAnswers never reaches
                // zero and returns every remaining row, while zero returns none.
                var moreAnswers = maxAnswers;
                while (!aQuery.Eof && moreAnswers != 0)
                {
                    int IdClassId = TopSortedIndex;
                    bool HasExactId = !HasSubClasses;

                    if (discriminators != null)
                    {
                        foreach (DiscriminatorImplementation impl in discriminators)
                        {
                            SystemPersistenceMapper.DetermineClassId(impl.Discriminator,
                                aQuery.FieldByName(impl.ColumnRef.Column.UnquotedName),
                                ref IdClassId, ref HasExactId);
                        }
                    }

                    int RowTimeStamp;
                    // A timestamp of -1 means each row carries its own version, read from the
                    // TIMESTAMPSTART column; otherwise every id gets the given timestamp.
                    if (timestamp == -1)
                    {
                        RowTimeStamp = aQuery.FieldByName("TIMESTAMPSTART").AsInt32;
                    }
                    else
                    {
                        RowTimeStamp = timestamp;
                    }

                    // Id columns are read by position, so the select list is expected to start
                    // with the id key's columns.
                    IField[] IdFields = new IField[IdKey.KeyColumnCount];
                    for (int j = 0; j < IdKey.KeyColumnCount; j++)
                    {
                        IdFields[j] = aQuery[j];
                    }

                    ObjectId Id = IdMapper.IdFromFields(IdFields, IdKey.Attributemappings,
                        IdClassId, RowTimeStamp);
                    if (!HasExactId)
                        Ids.Add(new TInexactId(Id, IdKey, SystemPersistenceMapper));

                    resultList.Add(Id);
                    aQuery.Next();
                    moreAnswers--;
                }
            }
            finally
            {
                aQuery.Close();
            }

            // Inexact ids are resolved in one batch and the result list is rewritten with the
            // translated ids.
            if (Ids.Count > 0)
            {
                IdTranslationList TranslationList = new IdTranslationList();
                SystemPersistenceMapper.Exactify(databases, Ids, TranslationList, timestamp);
                resultList.ApplyTranslationList(TranslationList);
            }
        }

        /// <summary>
        /// Closes the open version of each object by setting TIMESTAMPSTOP to the current timestamp
        /// minus one on rows whose stop is still Int32.MaxValue. Either every alias table is
        /// updated or only the stop-time alias's table, depending on the UML class's setting.
        /// Example: at current timestamp 42 the open rows get stop 41, while new rows inserted by
        /// PMCreate start at 42.
        /// </summary>
        private void PMUpdateStopTime(TDatabaseCollection Databases, ObjectIdCollection IdList)
        {
            var DatabaseRt = Databases.GetDatabaseRT(DbName);
            IDatabase Database=DatabaseRt.Database;
            IExecQuery Query = Database.GetExecQuery();
            try
            {
                if (UmlClass.VersionedStopTimeOnAllTables)
                {
                    foreach (AliasDefinition Alias in Aliases)
                    {
                        string iidlwf = IdMapper.IdListToWhereFragment(IdList, Query, Alias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Database.Config));
                        Query.AssignSqlText(string.Format("UPDATE {0} SET {1} = {2} WHERE {3} AND ({4} = {5})",
                           Database.Config.QuoteName(Alias.Table.SqlName),
                           Database.Config.QuoteName("TIMESTAMPSTOP"),
                           DatabaseRt.CurrentTimeStamp - 1, iidlwf,
                           Database.Config.QuoteName("TIMESTAMPSTOP"), Int32.MaxValue));
                        Query.ExecSql();
                    }
                }
                else
                {
                    string iidlwf = IdMapper.IdListToWhereFragment(IdList, Query, StopTimeAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Database.Config));
                    Query.AssignSqlText(string.Format("UPDATE {0} SET {1} = {2} WHERE {3} AND ({4} = {5})",
                       Database.Config.QuoteName(StopTimeAlias.Table.SqlName),
                       Database.Config.QuoteName("TIMESTAMPSTOP"),
                       DatabaseRt.CurrentTimeStamp - 1, iidlwf,
                       Database.Config.QuoteName("TIMESTAMPSTOP"), Int32.MaxValue));
                    Query.ExecSql();
                }
            }
            finally
            {
                Database.ReleaseExecQuery(Query);
            }
        }

        public void PMCreate_CreateInAlias(TDatabaseCollection Databases, AliasDefinition Alias, IExecQuery aQuery,
            TDatabaseRT DatabaseRT, ObjectIdList SortedIdList, Datablock ValueSpace,
            IdTranslationList TranslationList, bool containsDependencies)
        {
            // Builds one parameterized INSERT for the alias, then runs it once per id inside a SQL
            // batch, binding fresh parameter values each time.
            List<String> BothList = new List<string>();
            SqlDatabaseConfig Config = DatabaseRT.Database.Config;

            TBoldMemberPersistenceMapperList memberList = new TBoldMemberPersistenceMapperList();

            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
                TBoldMemberPersistenceMapper memberMapper = MemberPersistenceMappers[i];
                // Takes members stored in this object's row that live in this alias, are not
                // database-assigned, are not custom-written and are not covered by a discriminator
                // column. With containsDependencies, embedded single links are left out of this
                // insert.
                if (memberMapper != null && memberMapper.IsStoredInObject && !memberMapper.IsDbAssigned && !memberMapper.CustomCreateUpDate && memberMapper.Alias == Alias && !memberMapper.ColumnsCoveredByDiscriminator )
                {
                    if (!containsDependencies || !(memberMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                        memberList.Add(memberMapper);
                }
            }

            List<string> ColumnList = new List<string>();
            List<string> ParamList = new List<string>();
            BothList.Clear();
            aQuery.ClearParams();

            foreach (KeyImplementation keyImpl in Alias.Keys)
            {
                // Auto-increment key columns are filled by the database, and keys covered by
                // frozen members are skipped; the same test is repeated when binding, so columns
                // and parameters stay aligned.
                if (keyImpl.AutoInc==false && keyImpl.ColumnsCoveredByMember != KeyCoverage.CoveredByFrozen)
                {
                    for (int i = 0; i < keyImpl.KeyColumns.Count; i++)
                    {
                        ColumnList.Add(Config.QuoteName(keyImpl.KeyColumns[i].Column.SqlName));
                        ParamList.Add(keyImpl.KeyColumns[i].Column.ParamName);
                    }
                }
            }

            foreach (KeyImplementation keyImpl in Alias.Keys)
            {
                foreach (ConstantColumnDefinition ccDef in keyImpl.ConstantColumns)
                {
                    ColumnList.Add(Config.QuoteName(ccDef.ColumnRef.Column.SqlName));
                    ParamList.Add(ccDef.ColumnRef.Column.ParamName);
                }
            }

            foreach (DiscriminatorImplementation disc in Alias.Discriminators)
            {
                ColumnList.Add(Config.QuoteName(disc.ColumnRef.Column.SqlName));
                ParamList.Add(disc.ColumnRef.Column.ParamName);
            }

            for (int i = 0; i < memberList.Count; i++)
            {
                for (int j = 0; j < memberList[i].ColumnReferences.Count; j++)
                {
                    // Read-only column references are neither listed nor given parameters.
                    if (!memberList[i].ColumnReferences[j].IsReadonly)
                    {
                        ColumnList.Add(Config.QuoteName(memberList[i].ColumnReferences[j].Column.SqlName));
                        ParamList.Add(memberList[i].ColumnReferences[j].Column.ParamName);
                    }
                }

            }

            if (Alias.StartTimeColumn != null)
            {
                ColumnList.Add(Config.QuoteName(Alias.StartTimeColumn.Column.SqlName));
                ParamList.Add(Alias.StartTimeColumn.Column.ParamName);
            }

            if (Alias.StopTimeColumn != null)
            {
                ColumnList.Add(Config.QuoteName(Alias.StopTimeColumn.Column.SqlName));
                ParamList.Add(Alias.StopTimeColumn.Column.ParamName);
            }

            BothList.Add(string.Format("INSERT INTO {0} ({1}) ",
                Config.QuoteName(Alias.Table.SqlName),
                EcoSupport.SeparateStringCollection(ColumnList, ", ", "", "")));

            // Parameter names get a leading colon in the VALUES list, matching the names
            // ParamByName is called with when binding.
            for (int i = 0; i < ParamList.Count; i++)
            {
                ParamList[i] = string.Format(":{0}", ParamList[i]);
            }

            BothList.Add(string.Format("VALUES ({0}) ",
                EcoSupport.SeparateStringCollection(ParamList, ", ", "", "")));

            // The SQL text is assigned once; only parameter values change per object within the
            // batch.
            aQuery.AssignSqlText(EcoSupport.StringsToLines(BothList));
            aQuery.StartSqlBatch();
        
            try
            {
                foreach (ObjectId OID in SortedIdList)
                {
                    foreach (KeyImplementation keyImpl in Alias.Keys)
                    {
                        if (keyImpl.AutoInc==false && keyImpl.ColumnsCoveredByMember != KeyCoverage.CoveredByFrozen)
                        {
                            IKeyMapper keyToUse;
                            ObjectId sourceId;

                            // The id key takes the object's translated new id. Other keys are
                            // computed by their own key mapper from the object's attributes listed
                            // for that key.
                            if (Alias.HasIdKey && keyImpl == Alias.IdKey)
                            {
                                sourceId = TranslationList.TranslateToNewId(OID);
                                keyToUse = IdMapper;
                            }
                            else
                            {
                                keyToUse = keyImpl.Key.KeyMapper;
                                ObjectContents objContents = ValueSpace.GetObjectContents(OID);
                                sourceId =
                                    keyToUse.NewIdFromAttributes(objContents, MemberIndexListForKeyDefinition(keyImpl.Key),
                                        TranslationList);
                            }

                            IDataParameter[] Params = new IDataParameter[keyImpl.KeyColumns.Count];
                            for (int i = 0; i < keyImpl.KeyColumns.Count; i++)
                            {
                                IDataParameter Param =
                                    aQuery.ParamByName(keyImpl.KeyColumns[i].Column.ParamName);
                                Params[i] = Param;
                            }

                            
                            keyToUse.IdToParameters(sourceId, Params);
                        }
                    }
                    foreach (DiscriminatorImplementation disc in Alias.Discriminators)
                    {
                        FillDiscriminatorParameter(disc, aQuery);
                    }
                    foreach (KeyImplementation keyImpl in Alias.Keys)
                    {
                        foreach (ConstantColumnDefinition ccDef in keyImpl.ConstantColumns)
                        {
                            IDataParameter param = aQuery.ParamByName(ccDef.ColumnRef.Column.ParamName);
                            ccDef.Mapper.StringToParameter(ccDef.Value, param);
                        }
                    }
                    ValuesToParamsByMemberList(OID, ValueSpace, aQuery, memberList, TranslationList, Databases);

                    // A versioned class requires the timestamp table and starts the row at the
                    // current timestamp; other classes start at 0. The stop column is set to
                    // Int32.MaxValue, the open-row marker that PMUpdateStopTime matches.
                    if (Alias.StartTimeColumn != null)
                    {
                        IDataParameter Param =
                            aQuery.ParamByName(Alias.StartTimeColumn.Column.ParamName);
                        Param.DbType = DbType.Int32;
                        if (Versioned)
                        {
                          if (!DatabaseRT.Database.Config.UseTimestampTable)
                          {
                            throw new InvalidOperationException(
                              InterfacesStringRes.sUMVUseTimeStampRequired);
                          }
                          Param.Value = DatabaseRT.CurrentTimeStamp;
                        }
                        else
                        {
                          Param.Value = 0; //new not versioned objects use timestamp 0
                        }
                    }

                    if (Alias.StopTimeColumn != null)
                    {
                        IDataParameter Param = aQuery.ParamByName(Alias.StopTimeColumn.Column.ParamName);
                        Param.DbType = DbType.Int32;
                        Param.Value = Int32.MaxValue;
                    }
                    aQuery.ExecSql();

                    // After each insert, every auto-increment key reads back the generated value
                    // with its mapper's retrieval query, and the translation from the object's
                    // temporary id to an id carrying this class's index and timestamp
                    // Int32.MaxValue is recorded.
                    foreach (KeyImplementation keyImpl in Alias.Keys)
                    {
                        if (keyImpl.AutoInc)
                        {
                            IKeyMapper KeyMapper = keyImpl.Key.KeyMapper;
                            IField[] Fields = new IField[1];

                            IQuery Query = DatabaseRT.Database.GetQuery();
                            try
                            {
                                Query.AssignSqlText(
                                    ((IAutoIncIdMapper)KeyMapper).GetAutoIncValueRetrievalQuery(
                                       DatabaseRT.Database.Config.QuoteName(Alias.Table.SqlName),
                                       DatabaseRT.Database.Config.QuoteName(keyImpl.KeyColumns[0].Column.SqlName)
                                        ));
                                Query.Open();
                                Fields[0] = Query[0];
                                ObjectId Id = IdMapper.IdFromFields(Fields, IdKey.Attributemappings, TopSortedIndex, Int32.MaxValue);
                                TranslationList.AddTranslation(OID, Id);
                            }
                            finally
                            {
                                Query.Close();
                                DatabaseRT.Database.ReleaseQuery(Query);
                            }
                        }
                    }

                }
                // The batch ends only after every object has been inserted; any exception fails
                // the batch and is rethrown.
                aQuery.EndSqlBatch();
            }
            catch (System.Exception)
            {
                aQuery.FailSqlBatch();
                throw;
            }

            // At most about every 15 seconds, judged by the shared static LastGC, forces a full
            // garbage collection under a lock on the type, waits for finalizers and adds the time
            // spent to gctimer.
            if (LastGC.AddSeconds(15) < DateTime.Now)
            {
                lock (typeof(ClassPersistenceMapper))
                {
                    DateTime time = DateTime.Now;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    TimeSpan span = DateTime.Now - time;
                    gctimer += span;
                    LastGC = DateTime.Now;
                }
            }
        }

        public void PMCreate(TDatabaseCollection Databases, ObjectIdCollection IdList,
            Datablock ValueSpace, IdTranslationList TranslationList, bool containsDependencies)
        {
            // Ids are sorted so rows are inserted in id order.
            ObjectIdList SortedIdList = new ObjectIdList(IdList);
            SortedIdList.Sort();
            var DBrt = Databases.GetDatabaseRT(DbName);
            IExecQuery Query = DBrt.Database.GetExecQuery();
            try
            {
                // Aliases whose id key is auto-increment are inserted first, so the
                // database-generated ids are in TranslationList before the other aliases translate
                // each object's id with TranslateToNewId.
                if (IdKey.IsAutoInc)
                {
                    foreach (AliasDefinition Alias in Aliases)
                    {
                        // create the correct ID in this alias, and translate IDs of other objects corresponding to this one
                        if (Alias.HasIdKey && Alias.IdKey.AutoInc)
                        {
                            PMCreate_CreateInAlias(Databases, Alias, Query, DBrt, SortedIdList, ValueSpace, TranslationList, containsDependencies);
                        }
                    }
                }
                foreach (AliasDefinition Alias in Aliases)
                {
                    // accomodate keys of this alias that aren't autoincs
                    if ( ( !Alias.HasIdKey || !Alias.IdKey.AutoInc) )
                    {
                        PMCreate_CreateInAlias(Databases, Alias, Query, DBrt, SortedIdList, ValueSpace, TranslationList, containsDependencies);
                    }
                }
            }
            finally
            {
                DBrt.Database.ReleaseExecQuery(Query);
            }

            // Members with custom create logic write their data after all aliases are inserted.
            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
                if (MemberPersistenceMappers[i] != null && MemberPersistenceMappers[i].IsStoredInObject &&
                    MemberPersistenceMappers[i].CustomCreateUpDate)
                {
                    MemberPersistenceMappers[i].PMCreate(DBrt.Database, IdList, ValueSpace, TranslationList);
                }
            }

        }

        private void FillDiscriminatorParameter(DiscriminatorImplementation disc, IExecQuery aQuery)
        {
            // Binds the discriminator value registered for this class, converted by the
            // discriminator's mapper; a class with no registered value raises a mapping error.
            IDataParameter Param = aQuery.ParamByName(disc.ColumnRef.Column.ParamName);

            ClassPersistenceMapper Mapper = this;
            DiscriminatorValue discValue =  disc.Discriminator.DiscriminatorValuesByClassId(Mapper.TopSortedIndex);
            if (discValue == null)
                throw new InvalidMappingException(string.Format(
                    "Discriminator {0} has no defined value for class {1}", disc.Discriminator.Name, ExpressionName));
            disc.Discriminator.Mapper.StringToParameter(discValue.Value, Param);
        }

        private void PMTemporalUpdate(TDatabaseCollection Databases, ObjectIdCollection IdList,
                                     Datablock ValueSpace, IdTranslationList TranslationList)
        {
          // Versioned classes reject mappings where single links refer to secondary keys.
          if (SystemPersistenceMapper.HasSecondaryKeyLinks)
          {
              throw new InvalidMappingException("Temporal databases can not have single links that refer to secondary keys");
          }

          // create target ObjectIds collection for call to PMUpdateStopTime
          ObjectIdCollection TargetObjectIds = new ObjectIdCollection();

          // A versioned update closes the current row and inserts a complete new one, so members
          // not loaded in ValueSpace are fetched first to make the new row whole.
          foreach (ObjectId Id in IdList)
          {
            // add to target ObjectIds collection
            TargetObjectIds.Add(Id);

            ObjectContents Contents = ValueSpace.GetObjectContents(Id);

            TBoldMemberPersistenceMapperList NonAssignedMemberMapper = new TBoldMemberPersistenceMapperList();
            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
              TBoldMemberPersistenceMapper Mapper = MemberPersistenceMappers[i];
              // Only members stored in the row with a feature index of zero or more are checked,
              // so the timestamp member (index -2) is never refetched here.
              if (Mapper.IsStoredInObject && (Mapper.MemberIndex >= 0) && (!Contents.IsMemberAssigned(Mapper.MemberIndex)))
              {
                NonAssignedMemberMapper.Add(Mapper);
              }
            }

            if (NonAssignedMemberMapper.Count != 0)
            {
              int[] NonAssignedMemberIndices = new int[NonAssignedMemberMapper.Count];
              for (int i = 0; i < NonAssignedMemberMapper.Count; i++)
              {
                NonAssignedMemberIndices[i] = NonAssignedMemberMapper[i].MemberIndex;
              }

              ObjectIdCollection idc = new ObjectIdCollection();
              idc.Add(Id);

              // The missing members are fetched into the same ValueSpace that PMCreate then writes
              // from.
              PMFetchExactIDList(Databases.Databases, idc, ValueSpace, NonAssignedMemberIndices, FetchMode.Normal, TranslationList, FetchStrategy.Intelligent);
              // An object that the fetch reports as non-existing is taken out of TargetObjectIds,
              // so it is neither stopped nor created below.
              if (Contents.ExistenceState == ExistenceState.NotExisting)
              {
                // end the life cycle of this object by removing it from TargetIds and call PMUpdateStopTime
                // the object will be re-inserted in the database with PMCreate
                TargetObjectIds.Remove(Id);
              }
            }
          }

          // The old version is closed before the new one is inserted; both use the same current
          // timestamp.
          PMUpdateStopTime(Databases, TargetObjectIds);
          PMCreate(Databases, TargetObjectIds, ValueSpace, TranslationList, false);
        }

        public void PMUpdate(TDatabaseCollection Databases, ObjectIdCollection IdList,
            Datablock ValueSpace, Datablock Old_Values, IdTranslationList TranslationList, bool onlySinglelinks, bool passToNullOutOneToOne)
        {
            // For versioned classes, the null-out pass does nothing and every other update becomes
            // a temporal update.
            var DatabaseRT = Databases.GetDatabaseRT(DbName);
            IDatabase Database = DatabaseRT.Database;

            if (Versioned)
            {
                if (passToNullOutOneToOne)
                    return;
              PMTemporalUpdate(Databases, IdList, ValueSpace, TranslationList);
            }
            else
            {
                // When Old_Values is given, the database's current single-link values are loaded
                // into it before they are overwritten.
                if (Old_Values != null)
                {
                    FetchPreviousSingleLinkValues(Databases.Databases, IdList, ValueSpace, Old_Values);
                }

                IExecQuery Query = Database.GetExecQuery();
                List<string> aList = new List<string>();
                try
                {
                    // All UPDATE statements of this call run in one SQL batch, one statement per
                    // alias and object with dirty columns.
                    Query.StartSqlBatch();
                    try
                    {

                        foreach (AliasDefinition Alias in this.Aliases)
                        {
                            foreach (ObjectId ObjId in IdList)
                            {
                                ObjectContents Contents = ValueSpace.GetObjectContents(ObjId);
                                TBoldMemberPersistenceMapperList memberList = new TBoldMemberPersistenceMapperList();
                                TBoldMemberPersistenceMapperList smallMemberList = new TBoldMemberPersistenceMapperList();

                                for (int i = 0; i < MemberPersistenceMappers.Count; i++)
                                {
                                    TBoldMemberPersistenceMapper memMapper = MemberPersistenceMappers[i];
                                    // With onlySinglelinks, only embedded single-link mappers are
                                    // considered.
                                    if ((onlySinglelinks) && !(memMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                                        continue;
                                    if (memMapper != null && memMapper.Alias == Alias &&
                                      memMapper.IsStoredInObject && !memMapper.IsDbAssigned &&
                                      !memMapper.CustomCreateUpDate && memMapper.IsDirty(Contents))
                                    {
                                        // A dirty member whose columns are also key or
                                        // discriminator columns is refused, because changing them
                                        // would change the row's identity or type.
                                        if (memMapper.ColumnsCoveredByKey || memMapper.ColumnsCoveredByDiscriminator) 
                                            throw new InvalidOperationException(String.Format(
                                              "Tried to update data in an attribute {0}.{1} in a column that is also mapped to a key",
                                              ExpressionName, memMapper.ExpressionName));
                                        memberList.Add(memMapper);
                                        // Embedded single links whose other end maps to a
                                        // single-link mapper are also collected in
                                        // smallMemberList. With passToNullOutOneToOne only those
                                        // are written, and all their parameters are set to DBNull
                                        // after binding, which clears those link columns.
                                        if (memMapper is TBoldEmbeddedSingleLinkDefaultMapper &&
                                            ((memMapper as TBoldEmbeddedSingleLinkDefaultMapper).OtherEndObjectMapper != null))
                                        {
                                            TBoldEmbeddedSingleLinkDefaultMapper linkMapper = (memMapper as TBoldEmbeddedSingleLinkDefaultMapper);
                                            TBoldMemberPersistenceMapper otherMapper = linkMapper.OtherEndObjectMapper.MemberPersistenceMappers[linkMapper.OtherEndMemberPMIndex];
                                            if (otherMapper is TBoldSingleLinkDefaultMapper)
                                            {
                                                smallMemberList.Add(memMapper);
                                            }
                                        }

                                    }
                                }
                                if (passToNullOutOneToOne)
                                {
                                    memberList = smallMemberList;
                                }

                                List<string> ANullList = new List<string>();
                                // No statement is issued for an alias and object without dirty
                                // columns.
                                if (memberList.Count > 0)
                                {
                                    List<string> AssignmentList = new List<string>();

                                    for (int i = 0; i < memberList.Count; i++)
                                    {
                                        for (int j = 0; j < memberList[i].ColumnReferences.Count; j++)
                                        {
                                            if (!memberList[i].ColumnReferences[j].IsReadonly)
                                            {
                                                AssignmentList.Add(String.Format("{0} = :{1}",
                                                      Database.Config.QuoteName(memberList[i].ColumnReferences[j].Column.SqlName),
                                                      memberList[i].ColumnReferences[j].Column.ParamName));
                                                if (passToNullOutOneToOne)
                                                {
                                                    ANullList.Add(memberList[i].ColumnReferences[j].Column.ParamName);
                                                }

                                            }
                                        }
                                    }
                                    // Parameters are cleared before the WHERE clause is built,
                                    // because constant columns and discriminators bind their
                                    // values while it is built; member values are bound
                                    // afterwards.
                                    Query.ClearParams();

                                    aList.Clear();

                                    aList.Add(String.Format("UPDATE {0}",
                                        Database.Config.QuoteName(Alias.Table.SqlName)));

                                    aList.Add(String.Format("SET {0}",
                                        EcoSupport.SeparateStringCollection(AssignmentList, ", ", "", "")));

                                    AssignmentList = new List<string>();
                                    KeyImplementation whereKey;

                                    // Rows of an alias with an id key are matched directly by the
                                    // translated id. Otherwise the alias's join column is matched
                                    // against a subselect of the main alias, in the form "k2 IN
                                    // (SELECT k1 FROM main WHERE id-condition)", using the single
                                    // key column that BuildMappingStructs allows.
                                    if (Alias.HasIdKey)
                                    { 
                                        AssignmentList.Add(IdMapper.IdToWhereFragment(
                                         TranslationList.TranslateToNewId(ObjId), Query,
                                         Alias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Database.Config)));
                                        whereKey = Alias.IdKey;
                                    }
                                    else
                                    {
                                        TKeyJoinPair keyJoinPair = TKeyJoinPair.FindJoinKey(MainAlias, Alias);
                                        string mainWhereFrag = IdMapper.IdToWhereFragment(TranslationList.TranslateToNewId(ObjId), Query,
                                         MainAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Database.Config));

                                        AssignmentList.Add( string.Format(
                                        "({0} IN (SELECT {1} FROM {2} WHERE {3}))",
                                        Database.Config.QuoteName(keyJoinPair.Key2.KeyColumns[0].Column.SqlName),
                                        Database.Config.QuoteName(keyJoinPair.Key1.KeyColumns[0].Column.SqlName),
                                        Database.Config.QuoteName(MainAlias.Table.SqlName),
                                        mainWhereFrag));
                                        whereKey = keyJoinPair.Key2;
                                    }

                                    // The where-key's constant columns and discriminator columns
                                    // are added as equality conditions, so only rows of this key
                                    // variant and class are updated.
                                    foreach (ConstantColumnDefinition ccDef in whereKey.ConstantColumns)
                                    {
                                        AssignmentList.Add(string.Format("{0} = :{1}",
                                            Database.Config.QuoteName(ccDef.ColumnRef.Column.SqlName),
                                            ccDef.ColumnRef.Column.ParamName));
                                        ccDef.Mapper.StringToParameter(ccDef.Value,
                                            Query.ParamByName(ccDef.ColumnRef.Column.ParamName));
                                    }

                                    foreach (DiscriminatorImplementation disc in whereKey.DiscriminatorColumns)
                                    {
                                        FillDiscriminatorParameter(disc, Query);
                                        AssignmentList.Add(string.Format("{0} = :{1}",
                                          Database.Config.QuoteName(disc.ColumnRef.Column.SqlName),
                                          disc.ColumnRef.Column.ParamName));
                                    }

                                    aList.Add(string.Format("WHERE {0}",
                                        EcoSupport.SeparateStringCollection(AssignmentList, " AND ", "", "")));

                                    Query.AssignSqlText(EcoSupport.StringsToLines(aList));

                                    ValuesToParamsByMemberList(ObjId, ValueSpace, Query, memberList, TranslationList, Databases);

                                    if (passToNullOutOneToOne)
                                    {
                                        foreach (string aSt in ANullList)
                                        {
                                            Query.ParamByName(aSt).Value = DBNull.Value;
                                        }
                                    }

                                    Query.ExecSql();
                                }
                            }
                        }
                        Query.EndSqlBatch();
                    }
                    catch (System.Exception)
                    {
                        Query.FailSqlBatch();
                        throw;
                    }
                }
                finally
                {
                    Database.ReleaseExecQuery(Query);
                }

                // Members with custom update logic run after the batch.
                for (int i = 0; i < MemberPersistenceMappers.Count; i++)
                {
                    if (MemberPersistenceMappers[i] != null && MemberPersistenceMappers[i].IsStoredInObject &&
                      MemberPersistenceMappers[i].CustomCreateUpDate)
                    {
                        MemberPersistenceMappers[i].PMUpdate(Database, IdList, ValueSpace, TranslationList);
                    }
                }
            }
        }

        public void PMDelete_DeleteInAlias(AliasDefinition Alias, ObjectIdCollection IdListBlock, IExecQuery aQuery, SqlDatabaseConfig Config)
        {
            // Deletes one block of ids from one alias. Rows are matched by the id key, or through
            // a subselect of the main alias for aliases without one, narrowed by the delete key's
            // discriminator columns.
            List<string> aList = new List<string>();

            KeyImplementation deleteKey;

            if (Alias.HasIdKey)
            {
                aList.Add(IdMapper.IdListToWhereFragment(IdListBlock, aQuery,
                 Alias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Config)));
                deleteKey = Alias.IdKey;
            }
            else
            {
                TKeyJoinPair keyJoinPair = TKeyJoinPair.FindJoinKey(MainAlias, Alias);
                string mainWhereFrag = IdMapper.IdListToWhereFragment(IdListBlock, aQuery,
                 MainAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias, Config));

                aList.Add(string.Format(
                    "({0} IN (SELECT {1} FROM {2} WHERE {3}))",
                    Config.QuoteName(keyJoinPair.Key2.KeyColumns[0].Column.SqlName),
                    Config.QuoteName(keyJoinPair.Key1.KeyColumns[0].Column.SqlName),
                    Config.QuoteName(MainAlias.Table.SqlName),
                    mainWhereFrag));
                deleteKey = keyJoinPair.Key2;
            }

            foreach (DiscriminatorImplementation implementation in deleteKey.DiscriminatorColumns)
            {
                aList.Add(string.Format("{0} = :{1}",
                                    Config.QuoteName(implementation.ColumnRef.Column.SqlName),
                                    implementation.ColumnRef.Column.ParamName));
                FillDiscriminatorParameter(implementation, aQuery);
            }

            aQuery.AssignSqlText(string.Format("DELETE FROM {0} WHERE {1}",
            Config.QuoteName(Alias.Table.SqlName),
            EcoSupport.SeparateStringCollection(aList, " AND ", "", "")));
            aQuery.ExecSql();
            // Parameters are cleared after execution, so the next alias starts with none from this
            // statement.
            aQuery.ClearParams();

        }

        public void PMDelete(TDatabaseCollection Databases, ObjectIdCollection IdList,
                             Datablock ValueSpace, Datablock Old_Values, IdTranslationList TranslationList)
        {
            var DatabaseRT = Databases.GetDatabaseRT(DbName);
            IDatabase Database=DatabaseRT.Database;


            // A versioned class only closes its open rows; nothing is removed from the tables.
            if (Versioned)
            {
                PMUpdateStopTime(Databases, IdList);
            }
            else
            {
                // Custom-deleted members are handled before any rows are removed.
                for (int i = 0; i < MemberPersistenceMappers.Count; i++)
                {
                    if (MemberPersistenceMappers[i] != null &&
                      MemberPersistenceMappers[i].CustomCreateUpDate)
                    {
                        MemberPersistenceMappers[i].PMDelete(Database, IdList, ValueSpace, TranslationList);
                    }
                }

                ObjectIdCollection OidC = IdList.Clone();
                IExecQuery Query = Database.GetExecQuery();
                try
                {

                  while (!OidC.IsEmpty)
                  {
                    var IdListBlock = OidC.ExtractIds(Database.Config.FetchBlockSize);
                    // Non-main aliases are deleted before the main alias, because their subselect
                    // conditions read the main alias table, which must still hold the rows.
                    foreach (AliasDefinition Alias in Aliases)
                    {
                      if (Alias == MainAlias)
                        continue;
                      PMDelete_DeleteInAlias(Alias, IdListBlock, Query, Database.Config);

                    }

                    PMDelete_DeleteInAlias(MainAlias,  IdListBlock, Query, Database.Config);
                  }
                  // Each deleted id is translated to null.
                  foreach (ObjectId Id in IdList)
                  {
                    TranslationList.AddTranslation(Id, null);
                  }
                }
                finally
                {
                    Database.ReleaseExecQuery(Query);
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // PMMultiPurposeRetrievePolymorphIdList
        ///////////////////////////////////////////////////////////////////////

        internal void PMMultiPurposeRetrievePolymorphIdList(IDatabaseCollection Databases, ObjectIdCollection ObjectsToFetch,
            Datablock Precondition, int[] MemberIdList, FetchMode FetchMode, IdTranslationList TranslationList,
            Datablock FailureList, int Timestamp, FetchStrategy fetchStrategy)
        {
            // Repeatedly splits off one class group, runs the exact retrieval for the group left
            // in AllExactObjects, and continues with the remainder until none is left; the using
            // block disposes both collections.
            using (ObjectIdCollection AllExactObjects = new ObjectIdCollection(ObjectsToFetch),
                                   ExactObjects = new ObjectIdCollection(ObjectsToFetch.Count))
            {
                while (!AllExactObjects.IsEmpty)
                {
                    ClassPersistenceMapper LeastCommonMapper =
                        SystemPersistenceMapper.SplitOnClassId(AllExactObjects, ExactObjects);
                    LeastCommonMapper.PMMultiPurposeRetrieveExactIdList(
                        Databases, AllExactObjects, Precondition, MemberIdList, FetchMode,
                        TranslationList, FailureList, Timestamp, fetchStrategy);
                    AllExactObjects.ReplaceWithItemsFrom(ExactObjects);
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // PMMultiPurposeRetrieveExactIdList
        ///////////////////////////////////////////////////////////////////////

        internal void PMMultiPurposeRetrieveExactIdList(IDatabaseCollection Databases, ObjectIdCollection ObjectsToFetch,
            Datablock Precondition, int[] MemberIdList, FetchMode FetchMode, IdTranslationList TranslationList,
            Datablock FailureList, int Timestamp, FetchStrategy fetchStrategy)
        {
            // Serves several fetch modes over ids of this exact class. Normal fills Precondition
            // with member values; Compare checks the stored values against Precondition and
            // records mismatches and missing objects in FailureList; TimestampCompare compares as
            // well and logs failures. Custom-fetch members then fetch on their own, and link ids
            // needing exactification are resolved at the end.
            if (ObjectsToFetch.IsEmpty)
                return;

            IDatabase Database = Databases.GetDatabase(DbName);
            InexactIdList RequiresExactification = new InexactIdList();

            var DefaultFetchMemberList = new TBoldMemberPersistenceMapperList();
            var CustomFetchMemberList = new TBoldMemberPersistenceMapperList();

            // MissingObjects shrinks as rows arrive, so what is left at the end is the set of ids
            // without a row; OidC is consumed block by block.
            ObjectIdCollection MissingObjects = ObjectsToFetch.Clone();
            ObjectIdCollection OidC = ObjectsToFetch.Clone();
            IQuery Query = Database.GetQuery();
            try
            {
                BuildMemberFetchLists(MemberIdList, DefaultFetchMemberList, CustomFetchMemberList, FetchMode);
                // A SELECT is issued when default members are requested or when no member list is
                // given, in which case ids alone show existence.
                if (DefaultFetchMemberList.Count > 0 || MemberIdList.Length == 0)
                {
                    TSelectQuery SQuery = new TSelectQuery(Database.Config);
                    // Compare with an empty member list selects no member columns, so only row
                    // existence is checked.
                    if (FetchMode != FetchMode.Compare || MemberIdList.Length != 0 /*only do this if not only requesting timestamp*/)
                    {
                        for (int i = 0; i < DefaultFetchMemberList.Count; i++)
                        {
                            for (int j = 0; j < DefaultFetchMemberList[i].ColumnReferences.Count; j++)
                            {
                                // Members whose columns are covered by key or discriminator
                                // columns are not added as separate select columns.
                                if (!DefaultFetchMemberList[i].ColumnsCoveredByKey &&
                                    !DefaultFetchMemberList[i].ColumnsCoveredByDiscriminator)
                                    SQuery.Columns.Add(DefaultFetchMemberList[i].ColumnReferences[j]);
                            }
                        }
                    }

                    if (Versioned)
                    {
                        SQuery.SetTimeStampCondition(Timestamp, StartTimeAlias, StopTimeAlias);
                    }

                    while (!OidC.IsEmpty)
                    {
                        var IdListBlock = OidC.ExtractIds(Database.Config.FetchBlockSize);
                        Query.ClearParams();
                        var SqlText = SQuery.GenerateSql(IdListBlock, null,
                            IdMapper, true, PrimaryAlias, Query);
                        int NumberOfObjects = 0;

                        Query.AssignSqlText(SqlText);
                        Query.Open();
                        // The same field objects are read for every row after Next, so they follow
                        // the cursor; the id key's columns are taken from the start of the row.
                        IField[] IdFields = new IField[IdKey.KeyColumnCount];
                        for (int i = 0; i < IdKey.KeyColumnCount; i++)
                        {
                            IdFields[i] = Query[i];
                        }
                        try
                        {
                            while (!Query.Eof)
                            {
                                NumberOfObjects++;
                                ObjectId Id = IdMapper.IdFromFields(IdFields, IdKey.Attributemappings,
                                    TopSortedIndex, Timestamp);
                                // The row's id must belong to the requested block; an unrequested
                                // id stops the fetch.
                                ObjectId OID = IdListBlock.IdById(Id);
                                if (OID == null)
                                {
                                    throw new EcoInternalErrorException(String.Format(
                                        "{0}.PMMultiPurposeRetrieveExactIdList: Database returned object we didn't ask for (ID: {1})",
                                        GetType().Name, Id.Key.ToString()));
                                }

                                MissingObjects.Remove(OID);
                                if (FetchMode == FetchMode.Compare)
                                {
                                    // In Compare mode with no members, a row's existence is enough
                                    // and nothing is compared.
                                    if (MemberIdList.Length != 0)
                                    {
                                        if (!CompareFieldsToMembers(OID, Precondition, Query, DefaultFetchMemberList, TranslationList, Databases, Timestamp))
                                        {
                                            FailureList.GetEnsuredObjectContents(OID);
                                        }
                                    }
                                }
                                else if (FetchMode == FetchMode.TimestampCompare)
                                {
                                    if (!CompareFieldsToMembers(OID, Precondition, Query, DefaultFetchMemberList, TranslationList, Databases, Timestamp))
                                    {
                                        FailureList.GetEnsuredObjectContents(OID);
                                        BoldPMappers.Units.BoldPMappers.BoldPMLog("Optimistic Locking failed on timestamp for the following Objects");
                                        BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("{0}: Id {1}", new object[] { ExpressionName, OID.Key.ToString() });
                                    }
                                }
                                else // if FetchMode != FetchMode.Compare
                                {
                                    ObjectContents ObjContents = Precondition.GetEnsuredObjectContents(OID);

                                    ValuesFromFieldsByMemberList(ObjContents, RequiresExactification,
                                        Query, DefaultFetchMemberList);

                                    // if this is an older version than the one currently in the database, mark it ReadOnly
                                    if (Versioned && Timestamp != Int32.MaxValue)
                                    {
                                        ObjContents.IsReadOnly = true;
                                    }
                                }

                                Query.Next();
                            }
                        }
                        finally
                        {
                            Query.Close();
                            // Each extracted block is disposed once its rows have been read.
                            IdListBlock.Dispose();
                        }
                        BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Fetched {0} objects of class {1}", new object[] { NumberOfObjects, ExpressionName });
                    }
                    if (MissingObjects != null && MissingObjects.Count > 0)
                    {
                        // Ids without a row are logged. In Compare mode they go into FailureList
                        // as non-existing; otherwise Precondition gets them as non-existing and
                        // read-only.
                        if (FetchMode == FetchMode.Compare)
                        {
                            BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Optimistic Locking failed for the following objects of type {0} because they did not exist in the database:", new object[] { ExpressionName });
                        }
                        else
                        {
                            BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("{0} objects of type {1} were missing", new object[] { MissingObjects.Count, ExpressionName });
                        }
                        foreach (ObjectId theID in MissingObjects)
                        {
                            BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Id: {0}", new object[] { theID.Key.ToString() });
                            if (FetchMode == FetchMode.Compare)
                            {
                                ObjectContents foundMissing = FailureList.GetEnsuredObjectContents(theID);
                                foundMissing.ExistenceState = ExistenceState.NotExisting;
                            }
                            else
                            {
                                // Fill in values for BoldId and ObjectState.
                                // Primarily used when fetching links; they may refer to nonexisting objects,
                                // but still expect their endpoints to be registered.
                                ObjectContents ObjContents = Precondition.GetEnsuredObjectContents(theID);
                                ObjContents.ExistenceState = ExistenceState.NotExisting;
                                ObjContents.IsReadOnly = true;
                            }
                        }
                    }
                }
                // Fetch in members from elsewhere
                for (int i = 0; i < CustomFetchMemberList.Count; i++)
                {
                    // Custom-fetch members receive the full id list, including ids that had no
                    // row.
                    CustomFetchMemberList[i].PMFetch(Databases, ObjectsToFetch, Precondition,
                                                     FetchMode, TranslationList, FailureList, fetchStrategy);
                }


                if (RequiresExactification.Count != 0)
                {
                    IdTranslationList LocalTranslationList = new IdTranslationList();
                    // The timestamp of one id is used for the whole exactify call, and the
                    // translations found are applied to Precondition.
                    SystemPersistenceMapper.Exactify(Databases, RequiresExactification, LocalTranslationList,
                        ObjectsToFetch.Any.Timestamp);
                    Precondition.ApplyTranslationList(LocalTranslationList);
                }
            }
            finally
            {
                Database.ReleaseQuery(Query);
                MissingObjects.Dispose();
                OidC.Dispose();
            }
        }

        private bool CompareFieldsToMembers(ObjectId ID, Datablock ValueSpace,
            IDataSet DataSet, TBoldMemberPersistenceMapperList memberList, IdTranslationList TranslationList,
            IDatabaseCollection Databases, int Timestamp)
        {
            // Uses &= so every member is compared even after a mismatch. An id with no contents in
            // ValueSpace counts as matching.
            bool Result = true;
            ObjectContents ObjContents = ValueSpace.GetObjectContents(ID);
            if (ObjContents != null)
            {
                for (int i = 0; i < memberList.Count; i++)
                {
                    Result &= memberList[i].CompareFieldsForMember(ObjContents, DataSet,
                                                                   ValueSpace, TranslationList, Databases, Timestamp);
                }
            }
            return Result;
        }

        public void PMFetchExactIDList(IDatabaseCollection Databases, ObjectIdCollection IdList,
            Datablock ValueSpace, int[] MemberIdList, FetchMode FetchMode, IdTranslationList TranslationList,
            FetchStrategy fetchStrategy)
        {
            // Groups ids by timestamp, since one query carries one timestamp condition, and
            // fetches each group with no failure list.
            if (IdList.Count == 0)
            {
                return;
            }

            ObjectIdCollection AllExactObjects = new ObjectIdCollection();
            ObjectIdCollection ExactObjects = new ObjectIdCollection();
            try
            {
                AllExactObjects.ReplaceWithItemsFrom(IdList);
                while (!AllExactObjects.IsEmpty)
                {
                    ExactObjects.Clear();
                    int TimeStamp = SystemPersistenceMapper.SplitOnTimeStamp(AllExactObjects, ExactObjects);
                    PMMultiPurposeRetrieveExactIdList(
                        Databases, AllExactObjects, ValueSpace, MemberIdList, FetchMode,
                        TranslationList, null, TimeStamp, fetchStrategy);
                    AllExactObjects.ReplaceWithItemsFrom(ExactObjects);
                }
            }
            finally
            {
                AllExactObjects.Dispose();
                ExactObjects.Dispose();
            }
        }

        internal void PMFetchWithCondition(IDatabaseCollection Databases, ObjectIdList IdList,
            AbstractCondition BoldCondition, int MaxResults, int Offset)
        {
            // Classes with abstract members or without aliases are fetched by their direct
            // subclasses, recursively, each adding to the same IdList.
            if (HasAbstractMembers || Aliases.Count==0)
            {
                for (int i = 0; i < DirectSubClasses.Count; i++)
                {
                    DirectSubClasses[i].PMFetchWithCondition(Databases, IdList, BoldCondition, MaxResults, Offset);
                }
            }
            else
            {
                // Only a null condition or AllInstancesCondition is supported. A null condition
                // reads the current version (Int32.MaxValue); otherwise the condition's Version is
                // used, and any other condition type raises ArgumentException.
                if (BoldCondition is AllInstancesCondition || BoldCondition == null)
                {
                    IDatabase Database = Databases.GetDatabase(DbName);
                    TSelectQuery SQuery = new TSelectQuery(Database.Config);
                    IQuery Query = Database.GetQuery();
                    try
                    {
                        SQuery.AddAliases(Aliases);

                        int TimeStamp;
                        if (BoldCondition != null)
                        {
                            TimeStamp = BoldCondition.Version;
                        }
                        else
                        {
                            TimeStamp = Int32.MaxValue;
                        }
                        if (Versioned)
                        {
                            SQuery.SetTimeStampCondition(TimeStamp, StartTimeAlias, StopTimeAlias);
                        }
                        // When the extent needs discriminators, each type discriminator column is
                        // limited to the values of this class and all of its descendants, for
                        // example "a.kind IN (1, 2, 3)".
                        if (ExtentRequiresDiscriminator)
                        {
                            SQuery.CollectDiscriminators();

                            foreach (DiscriminatorImplementation discriminatorImpl in SQuery.TypeDiscriminatorImplementations)
                            {
                                string discriminatorValuesForSubtree = GetDiscriminatorValuesForSubtree(discriminatorImpl);

                                SQuery.WhereClause.Add(string.Format("{0}.{1} IN ({2})", 
                                    Database.Config.QuoteName(discriminatorImpl.Alias.Name), 
                                    Database.Config.QuoteName(discriminatorImpl.ColumnRef.Column.SqlName),
                                    discriminatorValuesForSubtree));
                            }

                        }

                        // A null id list makes the query cover the whole extent; GetListUsingQuery
                        // applies offset and limit while reading the rows.
                        Query.AssignSqlText(SQuery.GenerateSql(null, null, IdMapper, true, null, Query));
                        GetListUsingQuery(Databases, IdList, Query, TimeStamp, MaxResults, Offset, SQuery.TypeDiscriminatorImplementations);
                        BoldPMappers.Units.BoldPMappers.BoldPMLogFmtx("Fetched {0} IDs in class {1}", new object[] { IdList.Count, ExpressionName });
                    }
                    finally
                    {
                        Database.ReleaseQuery(Query);
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format(
                        "Unknown type of condition ({0})", BoldCondition.GetType().Name));
                }
            }
        }

        public void FetchPreviousSingleLinkValues(IDatabaseCollection Databases, ObjectIdCollection IdList, Datablock ValueSpace,
               Datablock Old_Values)
        {
            // Collects the feature indices of embedded single-link members; a class without such
            // members fetches nothing.
            ArrayList memberIndexList = new ArrayList();
            // build list of link members that need fetching
            for (int i = 0; i < MemberPersistenceMappers.Count; i++)
            {
                if (MemberPersistenceMappers[i] is TBoldEmbeddedSingleLinkDefaultMapper)
                {
                    memberIndexList.Add(MemberPersistenceMappers[i].MemberIndex);
                }
            }

            // cancel if no links need fetching
            if (memberIndexList.Count > 0)
            {
                // build exact list of objects that need fetching
                using (ObjectIdCollection IdListExact = new ObjectIdCollection(IdList.Count))
                {
                    // Only objects with at least one of those links assigned in ValueSpace are
                    // fetched; with no ValueSpace every object is.
                    if (ValueSpace != null)
                    {
                        foreach (ObjectId ObjId in IdList)
                        {
                            ObjectContents ObjContents = ValueSpace.GetObjectContents(ObjId);
                            bool AnyAssigned = false;
                            foreach (Int32 memberIndex in memberIndexList)
                            {
                                AnyAssigned = AnyAssigned || ObjContents.IsMemberAssigned(memberIndex);
                            }

                            if (AnyAssigned)
                            {
                                IdListExact.Add(ObjId);
                            }
                        }
                    }
                    else
                    {
                        IdListExact.ReplaceWithItemsFrom(IdList);
                    }

                    // fetch
                    int[] MemberIndexList = new int[memberIndexList.Count];
                    memberIndexList.CopyTo(MemberIndexList);
                    // The values are fetched into Old_Values, so ValueSpace keeps the new values
                    // that PMUpdate writes.
                    PMFetchExactIDList(Databases, IdListExact, Old_Values, MemberIndexList, FetchMode.Normal, null, FetchStrategy.Intelligent);
                }
            }
        }

        internal void GetChangePointsQuery(IQuery Query, ObjectIdCollection IdList, int StartTime, int EndTime, BoldSQLQuery.TBoldSQLNameSpace __NameSpace)
        {
            BoldSQLQuery.TBoldSQLQuery sqlQuery = new BoldSQLQuery.TBoldSQLQuery(BoldSQLQuery.TBoldSQLQueryMode.qmSelect, __NameSpace.Database.Config, __NameSpace);
            sqlQuery.IgnoreHistoricObjects = false;

            // Selects the start-time column from the start-time alias for the given ids,
            // restricted to rows whose TIMESTAMPSTART lies between StartTime and EndTime
            // inclusive, with the main alias passed to GenerateSql.
            TSelectQuery SQuery = new TSelectQuery(__NameSpace.Database.Config);
            SQuery.AddAlias(StartTimeAlias);
            SQuery.WhereClause.Add(String.Format("{0} >= {1}",
                "TIMESTAMPSTART", StartTime));
            SQuery.WhereClause.Add(String.Format("{0} <= {1}",
                "TIMESTAMPSTART", EndTime));
            SQuery.Columns.Add(StartTimeAlias.StartTimeColumn);
            Query.AssignSqlText(SQuery.GenerateSql(IdList, null, IdMapper, true, MainAlias, Query));

        }

        public string GetDiscriminatorValuesForSubtree(DiscriminatorImplementation DiscriminatorImpl)
        {
          StringBuilder theString = new StringBuilder();

          // Builds a comma-separated list of this class's discriminator value followed by those of
          // its descendants, found recursively through DirectSubClasses; string-typed values are
          // wrapped in single quotes. Example: values 1, 2 and 3 across the subtree give "1, 2,
          // 3", and a subtree with no values gives "".
          DiscriminatorValue discValue = DiscriminatorImpl.Discriminator.DiscriminatorValuesByClassId(this.TopSortedIndex);
          if (discValue != null)
          {
            if (DiscriminatorImpl.Discriminator.IsStringType)
              theString.Append('\'');
            theString.Append(discValue.Value);
            if (DiscriminatorImpl.Discriminator.IsStringType)
              theString.Append('\'');
          }

          foreach (ClassPersistenceMapper theMapper in this.DirectSubClasses)
          {
            string subString = theMapper.GetDiscriminatorValuesForSubtree(DiscriminatorImpl);
            if (subString != "")
            {
              if (theString.Length > 0)
                theString.Append(", ");
              theString.Append(subString);
            }
          }
          return theString.ToString();
        }

        internal void GetChangePoints(IDatabaseCollection Databases, ObjectIdCollection SourceList, ObjectIdList ResultList, ChangePointCondition Condition, BoldSQLQuery.TBoldSQLNameSpace __NameSpace)
        {
            // A null member list means nothing to do; otherwise each requested member's mapper,
            // found through the index table, adds its own change points to ResultList.
            if (Condition.MemberIds == null)
            {
                return;
            }
            foreach (int memberIndex in Condition.MemberIds)
            {
                this.MemberPersistenceMappers[this.MemberMapperIndexByMemberIndex(memberIndex)].GetChangePoints(Databases, SourceList, ResultList, Condition, __NameSpace);
            }
        }


        /// <summary>
        /// Process-wide, shared by every instance: the total time spent in forced collections and
        /// the time of the last one, read by PMCreate_CreateInAlias.
        /// </summary>
        private static TimeSpan gctimer = TimeSpan.Zero;
        private static DateTime LastGC = DateTime.Now;

        public ArrayList MemberIndexListForKeyDefinition(KeyDefinition KeyDef)
        {
            // The Hashtable indexer returns null for a key definition without an entry, so the
            // result is then null.
            return (ArrayList)fMemberIndexListForKeyDefinition[KeyDef];
        }

        public string SubClassesId(DiscriminatorDef discriminator, SqlDatabaseConfig SQLDatabaseConfig)
        {
            // Like GetDiscriminatorValuesForSubtree, but it walks the flat
            // AllSubClassesIncludingSelf list (self first) and quotes string values through the
            // config's MakeStringLiteral; classes without a value are skipped.
            StringBuilder sb = new StringBuilder();
            foreach(ClassPersistenceMapper anMapper in this.AllSubClassesIncludingSelf)
            {
                DiscriminatorValue discValue = discriminator.DiscriminatorValuesByClassId(anMapper.TopSortedIndex);
                if (discValue!= null)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    string tempValue = discValue.Value;
                    if (discriminator.IsStringType)
                        tempValue = SQLDatabaseConfig.MakeStringLiteral(tempValue);
                    sb.Append(tempValue);
                }
            }
            return sb.ToString();
        }



    }
}
