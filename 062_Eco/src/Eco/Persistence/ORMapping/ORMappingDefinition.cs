/*
 * Holds the in-memory model of an object-relational mapping. ORMappingDefinition owns the class
 * and database definitions and gathers warning and error messages, and each ClassDefinition ties a
 * class to table aliases, keys, discriminators and structural features. Lookups of keys,
 * discriminators and discriminator values walk the SuperClass chain from the class upward, while
 * AllAliases and AllFeatures are built lazily and cached per class until its SuperClass changes.
 * Aliases and column references produce quoted SQL fragments through SqlDatabaseConfig. Several
 * collections keep name or value dictionaries that are built on the first lookup and then kept
 * current by Add.
 */
using System.Collections.Generic;
using Eco.Collections;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Support;
using Eco.UmlRt;
using Eco.Globalization;

namespace Eco.Persistence.ORMapping
{
    public sealed class ORMappingDefinition
    {
        /// <summary>
        /// Shared message list: Warning and Error append prefixed entries and set the matching
        /// flag, so HasErrors and HasWarnings follow what has been reported.
        /// </summary>
        private IList<string> m_Messages = new List<string>();
        private ClassCollection m_Classes = new ClassCollection();
        private DatabaseCollection m_Databases = new DatabaseCollection();
        private bool m_HasErrors;
        private bool m_HasWarnings;
        /// <summary>
        /// Set from outside through IsValidated; Validate runs the validator only while this is
        /// false.
        /// </summary>
        private bool m_IsValidated;

        private string TranslateString(string msg)
        {
            return ResManager.GetString(this, msg);
        }

        public void Warning(string msg)
        {
            Messages.Add(InterfacesStringRes.sWarning + msg);
            m_HasWarnings = true;
        }

        /// <summary>
        /// Entries get the localized error marker from InterfacesStringRes as a prefix; once
        /// raised, the flag stays set.
        /// </summary>
        public void Error(string msg)
        {
            Messages.Add(InterfacesStringRes.sError + msg);
            m_HasErrors = true;
        }

        public IList<string> Messages
        {
            get { return m_Messages; }
        }

        public bool HasErrors
        {
            get { return m_HasErrors; }
        }

        public bool HasWarnings
        {
            get { return m_HasWarnings; }
        }

        /// <summary>
        /// True only after validation and while no error has been reported. An Error raised later,
        /// for example by Merge or AllFeatures, turns it false again.
        /// </summary>
        public bool ValidatedOK
        {
            get { return IsValidated && !HasErrors; }
        }

        public bool IsValidated
        {
            get { return m_IsValidated; }
            set { m_IsValidated = value; }
        }

        public ClassCollection Classes
        {
            get { return m_Classes; }
        }

        public DatabaseCollection Databases
        {
            get { return m_Databases; }
        }

        /// <summary>
        /// Returns whichever database the Databases enumeration yields first, or null when there
        /// are none.
        /// </summary>
        public DatabaseDefinition DefaultDatabase
        {
            get
            {
                foreach(DatabaseDefinition dbDef in Databases)
                    return dbDef;
                return null;
            }
        }

        /// <summary>
        /// Serializes def to XML, reads it back, and then takes the classes and databases from that
        /// re-read mapping rather than from def, pointing each one at this mapping with SetMapping.
        /// A class whose name already exists here is reported through Error and left out. Databases
        /// are appended without a name check.
        /// </summary>
        public void Merge(ORMappingDefinition def, string dbName)
        {
            ORMappingXmlGenerator xmlGenerator = new ORMappingXmlGenerator();
            System.Xml.XmlDocument doc = xmlGenerator.GenerateMappingXml(def);
            ORMappingXmlReader xmlReader = new ORMappingXmlReader();
            ORMappingDefinition mapping = xmlReader.ReadMappingXml(doc);
            foreach(ClassDefinition cDef in mapping.Classes)
            {
                if (Classes[cDef.Name] != null)
                    Error(InterfacesStringRes.sClassDefinedInMultipleConfigs(cDef.Name));
                else
                {
                    cDef.SetMapping(this);
                    Classes.Add(cDef);
                }
            }
            foreach (DatabaseDefinition dbDef in mapping.Databases)
            {
                dbDef.SetMapping(this);
                Databases.Add(dbDef);
            }
        }

        /// <summary>
        /// Walks from c up the SuperClass chain and returns the first key named keyName, so a
        /// subclass key hides an inherited key of the same name. For B deriving from A, with key Id
        /// defined only on A, the search misses in B.Keys and then finds Id in A.Keys. Returns null
        /// when c is null or no class in the chain has the key.
        /// </summary>
        public static KeyDefinition FindKeyDefinition(ClassDefinition c, string keyName)
        {
            KeyDefinition key = null;
            for (; c != null; c = c.SuperClass)
            {
                key = c.Keys[keyName];
                if (key != null)
                    return key;
            }
            return null;
        }

        /// <summary>
        /// Same upward walk, but returns the first key flagged IsId in each class's Keys
        /// enumeration. The nearest class with any id key wins, and null means the whole chain has
        /// none.
        /// </summary>
        public KeyDefinition FindPrimaryKeyDefinition(ClassDefinition c)
        {
            for (; c != null; c = c.SuperClass)
            {
                foreach (KeyDefinition key in c.Keys)
                    if (key.IsId)
                        return key;
            }
            return null;
        }

        /// <summary>
        /// Same upward walk over Discriminators by name; disc is still null when the loop ends, so
        /// a miss returns null.
        /// </summary>
        public static DiscriminatorDef FindDiscriminator(ClassDefinition c, string name)
        {
            DiscriminatorDef disc = null;
            for (; c != null; c = c.SuperClass)
            {
                disc = c.Discriminators[name];
                if (disc != null)
                    return disc;
            }
            return disc;
        }

        /// <summary>
        /// The validator runs at most once per mapping, and only while no errors are recorded.
        /// HasErrors is read again afterwards, so errors found by the validator stop
        /// ColumnTypeFixer. With no errors and a non-null config, the fixer runs on every call.
        /// </summary>
        public void Validate(SqlDatabaseConfig config, IEcoTypeSystem typeSystem)
        {
            if (!IsValidated && !HasErrors)
            {
                ORMappingValidator xmlValidator = new ORMappingValidator(this, typeSystem, config);
                xmlValidator.ValidateMapping();
            }
            if (!HasErrors && config != null)
                ColumnTypeFixer.FixTypes(this, config, typeSystem);
        }
    }

    /// <summary>
    /// GetHashKey returns Name, which matches the GetByName lookups of the HashBase collections
    /// below.
    /// </summary>
    public class NamedDefinition : IHashBaseElement
    {
        private string m_Name;
        /// <summary>
        /// Characters removed outright: single, double and back quotes and square brackets.
        /// </summary>
        private static System.Text.RegularExpressions.Regex m_NameMatcher1 = new System.Text.RegularExpressions.Regex(@"['\[\]\""`]");
        /// <summary>
        /// Any remaining non-word character becomes an underscore; \W already covers the period.
        /// </summary>
        private static System.Text.RegularExpressions.Regex m_NameMatcher2 = new System.Text.RegularExpressions.Regex(@"[\W\.]");

        object IHashBaseElement.GetHashKey()
        {
            return Name;
        }

        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Strips quote and bracket characters, trims, then replaces the other non-word characters.
        /// For example, [Order Line] becomes Order Line and then Order_Line, and a.b becomes a_b. A
        /// null name makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        public static string CleanName(string name)
        {
            string tName = m_NameMatcher1.Replace(name, "");
            return m_NameMatcher2.Replace(tName.Trim(), "_");
        }
    }

    public sealed class ClassDefinition : NamedDefinition
    {
        private ORMappingDefinition m_Mapping;
        private AliasCollection m_Aliases = new AliasCollection();
        /// <summary>
        /// Lazy cache of this class's own and inherited aliases; cleared by the SuperClass setter.
        /// </summary>
        private AliasCollection m_AllAliases;
        private DiscriminatorDefCollection m_Discriminators = new DiscriminatorDefCollection();
        private DiscriminatorValueCollection m_DiscriminatorValues = new DiscriminatorValueCollection();
        private KeyDefinitionCollection m_Keys = new KeyDefinitionCollection();
        private KeyDefinition m_Id;
        private DatabaseDefinition m_Database;
        private ClassDefinition m_SuperClass;
        private FeatureCollection m_Features = new FeatureCollection();
        /// <summary>
        /// Lazy cache of own and inherited features; cleared by the SuperClass setter.
        /// </summary>
        private FeatureCollection m_AllFeatures;
        /// <summary>
        /// Starts at -1 until assigned; DiscriminatorDef.DiscriminatorValuesByClassId answers null
        /// for such an id.
        /// </summary>
        private int m_ClassId = -1;

        public ORMappingDefinition Mapping
        {
            get { return m_Mapping; }
        }
        /// <summary>
        /// Called by ORMappingDefinition.Merge to move a definition read from another mapping into
        /// this one.
        /// </summary>
        internal void SetMapping(ORMappingDefinition mapping)
        {
            m_Mapping = mapping;
        }
        public ClassDefinition(ORMappingDefinition mapping)
        {
            m_Mapping = mapping;
        }

        /// <summary>
        /// Lists this class's own aliases first, then its superclass's AllAliases, recursing up the
        /// chain. The result is cached, and only a change of this class's own SuperClass clears it.
        /// Aliases and the hierarchy should therefore be complete before the first read.
        /// </summary>
        public AliasCollection AllAliases
        {
            get
            {
                if (m_AllAliases == null)
                {
                    m_AllAliases = new AliasCollection();
                    foreach(AliasDefinition a in Aliases)
                        m_AllAliases.Add(a);
                    if (SuperClass != null)
                    {
                        foreach(AliasDefinition a in SuperClass.AllAliases)
                            m_AllAliases.Add(a);
                    }
                }
                return m_AllAliases;
            }
        }
        /// <summary>
        /// Picks, in this order: an own alias flagged IsMainAlias; else the last own alias with an
        /// id key; else the first alias in AllAliases with an id key; else the first own alias, or
        /// the first of AllAliases when the class has no aliases of its own. Returns null when
        /// there are no aliases at all. Example: own alias X has no id key and inherited alias Y
        /// has one. The first loop keeps X, X fails the id check, and the second loop returns Y.
        /// </summary>
        public AliasDefinition MainAlias
        {
            get
            {
                AliasDefinition mainAlias = null;
                foreach(AliasDefinition a in Aliases)
                {
                    if(a.IsMainAlias)
                        return a;
                    if (a.HasIdKey)
                    {
                        mainAlias = a;
                    }
                    else if (mainAlias == null)
                        mainAlias = a;
                }
                if (mainAlias != null && mainAlias.HasIdKey)
                    return mainAlias;
                foreach (AliasDefinition a in AllAliases)
                {
                    if (a.HasIdKey)
                    {
                        return a;
                    }
                    if (mainAlias == null)
                        mainAlias = a;
                }
                return mainAlias;
            }
        }

        public AliasCollection Aliases
        {
            get { return m_Aliases; }
        }

        public DiscriminatorDefCollection Discriminators
        {
            get { return m_Discriminators; }
        }

        public DiscriminatorValueCollection DiscriminatorValues
        {
            get { return m_DiscriminatorValues; }
        }

        /// <summary>
        /// Looks for a value for disc on this class, then on each superclass in turn. The for
        /// loop's iteration step does the lookup and moves up, and its body is empty. Example: C
        /// derives from B, B from A, and only A has the value. C misses, B misses, A is found, and
        /// the loop stops because val is now set.
        /// </summary>
        public DiscriminatorValue GetValueForDiscriminator(DiscriminatorDef disc)
        {
            if(disc == null)
                throw new System.ArgumentNullException("disc");

            DiscriminatorValue val = DiscriminatorValues.FindByName(disc.Name);
            for (ClassDefinition c = SuperClass; val == null && c != null; val = c.DiscriminatorValues.FindByName(disc.Name), c = c.SuperClass)
            { }
            return val;
        }

        public KeyDefinitionCollection Keys
        {
            get { return m_Keys; }
        }

        public KeyDefinition Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public DatabaseDefinition Database
        {
            get { return m_Database; }
            set { m_Database = value; }
        }

        public ClassDefinition SuperClass
        {
            get { return m_SuperClass; }
            // The caches are cleared only on a real change, so assigning the same superclass keeps
            // them.
            set
            {
                if (m_SuperClass != value)
                {
                    m_SuperClass = value;
                    m_AllAliases = null;
                    m_AllFeatures = null;
                }
            }
        }

        public FeatureCollection Features
        {
            get { return m_Features; }
        }

        /// <summary>
        /// Collects own features first, then the superclass's AllFeatures. An inherited feature
        /// whose name is already present is not added and is reported through Mapping.Error, so the
        /// subclass's definition is the one kept. Because the list is cached, each conflict is
        /// reported once per build; a SuperClass change causes a rebuild, which reports it again.
        /// </summary>
        public FeatureCollection AllFeatures
        {
            get
            {
                if (m_AllFeatures == null)
                {
                    m_AllFeatures = new FeatureCollection();
                    foreach (StructuralFeatureDefinition f in Features)
                        m_AllFeatures.Add(f);
                    if (SuperClass != null)
                    {
                        foreach (StructuralFeatureDefinition f in SuperClass.AllFeatures)
                        {
                            if (m_AllFeatures[f.Name] != null)
                                Mapping.Error(InterfacesStringRes.sFeatureAlsoDefinedInSuperclass(f.Name, Name));
                            else
                                m_AllFeatures.Add(f);
                        }
                    }
                }
                return m_AllFeatures;
            }
        }

        public int ClassId
        {
            get { return m_ClassId; }
            set { m_ClassId = value; }
        }
    }

    public sealed class ClassCollection : HashBase
    {
        public void Add(ClassDefinition value)
        {
            InternalAdd(value);
        }

        /// <summary>
        /// Merge treats a null result as a name not yet in use.
        /// </summary>
        public ClassDefinition this[string name]
        {
            get { return GetByName(name) as ClassDefinition; }
        }
    }

    public sealed class AliasDefinition : NamedDefinition
    {
        private TableDefinition m_Table;
        private ColumnReference m_StartTimeColumn;
        private ColumnReference m_StopTimeColumn;
        private KeyImplementationCollection m_Keys = new KeyImplementationCollection();
        private bool m_ExtentRequiresDiscriminator;
        private DiscriminatorImplementationCollection m_Discriminators = new DiscriminatorImplementationCollection();
        private bool m_IsMainAlias;
        private bool m_HasIdKey;
        private KeyImplementation m_IdKey;

        public TableDefinition Table
        {
            get { return m_Table; }
            set { m_Table = value; }
        }

        public ColumnReference StartTimeColumn
        {
            get { return m_StartTimeColumn; }
            set { m_StartTimeColumn = value; }
        }

        public ColumnReference StopTimeColumn
        {
            get { return m_StopTimeColumn; }
            set { m_StopTimeColumn = value; }
        }

        public KeyImplementationCollection Keys
        {
            get { return m_Keys; }
        }

        public bool ExtentRequiresDiscriminator
        {
            get { return m_ExtentRequiresDiscriminator; }
            set { m_ExtentRequiresDiscriminator = value; }
        }

        public DiscriminatorImplementationCollection Discriminators
        {
            get { return m_Discriminators; }
        }

        public bool IsMainAlias
        {
            get { return m_IsMainAlias; }
            set { m_IsMainAlias = value; }
        }

        /// <summary>
        /// Only the setter is overridden: every name given to an alias passes through CleanName,
        /// while reading uses the inherited getter.
        /// </summary>
        public override sealed string Name
        {
            set { base.Name = CleanName(value); }
        }
        /// <summary>
        /// One-way flag; nothing here clears it. MainAlias uses it to prefer aliases that carry the
        /// id key.
        /// </summary>
        public void MarkHasIdKey()
        {
            m_HasIdKey = true;
        }
        public bool HasIdKey
        {
            get { return m_HasIdKey; }
        }
        /// <summary>
        /// Keys is scanned lazily, and the assignment does not stop the loop, so the last key whose
        /// definition IsId wins. When none is found, the field stays null and every read scans
        /// again. A key that was found stays cached even if Keys changes later.
        /// </summary>
        public KeyImplementation IdKey
        {
            get
            {
                if (m_IdKey == null)
                {
                    foreach(KeyImplementation key in Keys)
                    {
                        if (key.Key.IsId)
                            m_IdKey = key;
                    }
                }
                return m_IdKey;
            }
        }
        /// <summary>
        /// Takes the first of this alias's keys that the other alias also implements under the same
        /// name, but lets any shared id key replace it. Example: own keys are K1 then Id, and alias
        /// has both. K1 is taken first, then Id overrides it. Null means the two aliases share no
        /// key name.
        /// </summary>
        public KeyDefinition FindCommonKey(AliasDefinition alias)
        {
            if (alias == null)
                throw new System.ArgumentNullException("alias");
            KeyDefinition common = null;
            foreach (KeyImplementation myKey in Keys)
            {
                KeyImplementation otherKey = alias.Keys[myKey.Key.Name];
                if (otherKey != null)
                {
                    if (common == null || otherKey.Key.IsId)
                        common = otherKey.Key;
                }
            }
            return common;
        }
        /// <summary>
        /// Builds the table-and-alias pair used in SQL FROM and JOIN lists: the quoted table
        /// SqlName, a space, then the quoted alias name.
        /// </summary>
        public string AliasTable(SqlDatabaseConfig config)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", config.QuoteName(Table.SqlName), config.QuoteName(Name));
        }
    }

    public sealed class AliasCollection : HashBase
    {
        public void Add(AliasDefinition value)
        {
            InternalAdd(value);
        }

        public AliasDefinition this[string name]
        {
            get { return GetByName(name) as AliasDefinition; }
        }

        /// <summary>
        /// Returns whichever element the underlying Values enumeration yields first, or null when
        /// the collection is empty; callers get no particular alias.
        /// </summary>
        public AliasDefinition Any
        {
            get
            {
                System.Collections.IEnumerator e = InternalList.Values.GetEnumerator();
                if (e.MoveNext())
                    return e.Current as AliasDefinition;
                else
                    return null;
            }
        }
    }

    public sealed class KeyImplementation : IHashBaseElement
    {
        private AliasDefinition m_Alias;
        private ColumnReferenceCollection m_KeyColumns = new ColumnReferenceCollection();
        private ColumnReferenceCollection m_DiscriminatorColumns = new ColumnReferenceCollection();
        private ConstantColumnCollection m_ConstantColumns = new ConstantColumnCollection();
        private bool m_AutoInc;
        private KeyDefinition m_Key;
        private KeyCoverage m_ColumnsCoveredByMember;

        public KeyImplementation(AliasDefinition alias)
        {
            m_Alias = alias;
        }

        public AliasDefinition Alias { get { return m_Alias; } }

        /// <summary>
        /// Keyed by Key.Name, so Key must be set before the hash key is requested.
        /// </summary>
        object IHashBaseElement.GetHashKey()
        {
            return Key.Name;
        }

        public ColumnReferenceCollection KeyColumns
        { get { return m_KeyColumns; } }

        public ColumnReferenceCollection DiscriminatorColumns
        { get { return m_DiscriminatorColumns; } }

        public ConstantColumnCollection ConstantColumns
        { get { return m_ConstantColumns; } }

        public bool AutoInc
        {
            get { return m_AutoInc; }
            set { m_AutoInc = value; }
        }

        /// <summary>
        /// Keeps the back link current: this implementation leaves the old definition's
        /// KeyImplementations and joins the new one's. A null on either side skips that half.
        /// </summary>
        public KeyDefinition Key
        {
            get { return m_Key; }
            set
            {
                if (m_Key != null)
                    m_Key.KeyImplementations.Remove(this);
                m_Key = value;
                if (m_Key != null)
                    m_Key.KeyImplementations.Add(this);
            }
        }

        public KeyCoverage ColumnsCoveredByMember
        { 
            get { return m_ColumnsCoveredByMember; }
            set { m_ColumnsCoveredByMember = value; }
        }
    }

    public sealed class KeyImplementationCollection : Eco.Collections.CollectionBase
    {
        /// <summary>
        /// The name index is built by the first string lookup and then kept in step by Add. Items
        /// added before it exists are picked up when EnsureNameHash runs.
        /// </summary>
        private Dictionary<string, KeyImplementation> m_NameHash; // created upon need

        /// <summary>
        /// Once the name index exists, value.Key must be set before adding, because the index is
        /// keyed by Key.Name.
        /// </summary>
        public int Add(KeyImplementation value)
        {
            if (m_NameHash != null)
                AddToNameHash(value);
            return InternalList.Add(value);
        }

        private void AddToNameHash(KeyImplementation value)
        {
            m_NameHash.Add(value.Key.Name, value);
        }

        private void EnsureNameHash()
        {
            if (m_NameHash == null)
            {
                m_NameHash = new Dictionary<string, KeyImplementation>();
                foreach(KeyImplementation ki in this)
                    AddToNameHash(ki);
            }
        }

        public KeyImplementation this[int index]
        { get { return InternalList[index] as KeyImplementation; } }

        /// <summary>
        /// Returns null, not an exception, for an unknown name.
        /// </summary>
        public KeyImplementation this[string name]
        { get 
        {
            EnsureNameHash();
            KeyImplementation ret = null;
            m_NameHash.TryGetValue(name, out ret);
            return ret;
        } }
    }

    public sealed class ConstantColumnDefinition
    {
        private ColumnReference m_ColumnRef;
        private string m_Value;
        private string m_Signature;
        private ISingleColumnAttributemapping m_Mapper;

        public ColumnReference ColumnRef
        {
            get { return m_ColumnRef; }
            set { m_ColumnRef = value; }
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string Signature
        {
            get { return m_Signature; }
            set { m_Signature = value; }
        }

        public ISingleColumnAttributemapping Mapper
        {
            get { return m_Mapper; }
            set { m_Mapper = value; }
        }
    }

    public sealed class ConstantColumnCollection : Eco.Collections.CollectionBase
    {
        public int Add(ConstantColumnDefinition value)
        {
            return InternalList.Add(value);
        }

        public void Insert(int index, ConstantColumnDefinition value)
        {
            InternalList.Insert(index, value);
        }

        public ConstantColumnDefinition this[int index]
        {
            get { return InternalList[index] as ConstantColumnDefinition; }
            set { InternalList[index] = value; }
        }
    }

    public sealed class ColumnReference
    {
        private ColumnDefinition m_Column;
        private AliasDefinition m_Alias;

        public ColumnReference(AliasDefinition alias, ColumnDefinition column)
        {
            m_Column = column;
            m_Alias = alias;
        }

        public ColumnDefinition Column
        {
            get { return m_Column; }
            set { m_Column = value; }
        }

        public AliasDefinition Alias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }

        public bool IsReadonly
        { get; set; }
        
        /// <summary>
        /// Produces the quoted alias and the quoted column joined by a period, the form that
        /// qualifies a column in SQL.
        /// </summary>
        public string AliasColumn(SqlDatabaseConfig config)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.{1}", config.QuoteName(Alias.Name), config.QuoteName(Column.SqlName));
        }

        /// <summary>
        /// A non-empty prefix adds a column alias made of the prefix plus the column's
        /// UnquotedName. Example: alias a, column SqlName and UnquotedName NAME, prefix p_. The
        /// result is quoted a, a period, quoted NAME, a space, then quoted p_NAME. A null or empty
        /// prefix gives the plain form.
        /// </summary>
        public string AliasColumn(SqlDatabaseConfig config, string columnPrefix)
        {
            if (string.IsNullOrEmpty(columnPrefix))
                return AliasColumn(config);
            else
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1} {2}", config.QuoteName(Alias.Name), config.QuoteName(Column.SqlName), config.QuoteName(columnPrefix + Column.UnquotedName));
        }
    }
    
    public sealed class ColumnReferenceCollection : Eco.Collections.CollectionBase
    {
        public int Add(ColumnReference value)
        {
            return InternalList.Add(value);
        }

        public ColumnReference this[int index]
        {
            get { return InternalList[index] as ColumnReference; }
        }

        public void AddRange(ColumnReferenceCollection range)
        {
            InternalList.AddRange(range);
        }

        /// <summary>
        /// UseAlias yields alias-qualified names; every other mode yields only the quoted column
        /// name. Output order follows the collection.
        /// </summary>
        public IList<string> CreateStringCollection(AliasMode mode, SqlDatabaseConfig config)
        {
            IList<string> ret = new List<string>();
            foreach (ColumnReference col in this)
            {
                if (mode == AliasMode.UseAlias)
                    ret.Add(col.AliasColumn(config));
                else
                    ret.Add(config.QuoteName(col.Column.SqlName));
            }
            return ret;
        }
    }

    public sealed class DiscriminatorDef : NamedDefinition
    {
        private DiscriminatorValueCollection m_Values = new DiscriminatorValueCollection();
        private bool m_IsStringType;
        /// <summary>
        /// Indexed by ClassId; slots for classes without a value hold null.
        /// </summary>
        private System.Collections.Generic.List<DiscriminatorValue> m_DiscriminatorValuesByClassId = new System.Collections.Generic.List<DiscriminatorValue>();
        private string m_Signature;
        private ISingleColumnAttributemapping m_Mapper;

        public bool IsStringType
        {
            get { return m_IsStringType; }
        }

        public string Signature
        {
            get { return m_Signature; }
            set
            {
                m_Signature = value;
                // Flags a string-like discriminator when the signature equals System.String or
                // System.Char, compared case-independently; any other signature clears the flag.
                m_IsStringType =
                    EcoSupport.CaseIndependentEqual(value, "System.String") ||
                    EcoSupport.CaseIndependentEqual(value, "System.Char");
            }
        }

        public DiscriminatorValueCollection Values
        {
            get { return m_Values; }
        }

        public ISingleColumnAttributemapping Mapper
        {
            get { return m_Mapper; }
            set { m_Mapper = value; }
        }

        /// <summary>
        /// A negative or too-large id returns null rather than throwing.
        /// </summary>
        public DiscriminatorValue DiscriminatorValuesByClassId(int classId)
        {
            if (classId >= 0 && classId < m_DiscriminatorValuesByClassId.Count)
                return m_DiscriminatorValuesByClassId[classId];
            else
                return null;
        }
        /// <summary>
        /// Pads the list with nulls until classId is a valid index, then stores value. From an
        /// empty list, classId 3 adds four nulls and then overwrites the last, giving null, null,
        /// null, value. A negative classId adds nothing, and the indexer then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetDiscriminatorValuesByClassId(int classId, DiscriminatorValue value)
        {
            while (!(m_DiscriminatorValuesByClassId.Count > classId))
                m_DiscriminatorValuesByClassId.Add(null);
            m_DiscriminatorValuesByClassId[classId] = value;
        }

        

    }

    public sealed class DiscriminatorDefCollection : HashBase
    {
        public void Add(DiscriminatorDef value)
        {
            InternalAdd(value);
        }

        public DiscriminatorDef this[string name]
        {
            get { return GetByName(name) as DiscriminatorDef; }
        }
    }

    public sealed class DiscriminatorImplementation : IHashBaseElement
    {
        private AliasDefinition m_Alias;
        private ColumnReference m_ColumnRef;
        private DiscriminatorDef m_Discriminator;

        public DiscriminatorImplementation(AliasDefinition alias)
        {
            m_Alias = alias;
        }

        public AliasDefinition Alias { get { return m_Alias; } }

        /// <summary>
        /// Keyed by the discriminator's name, so Discriminator must be set before the hash key is
        /// requested.
        /// </summary>
        object IHashBaseElement.GetHashKey()
        {
            return Discriminator.Name;
        }

        public ColumnReference ColumnRef
        {
            get { return m_ColumnRef; }
            set { m_ColumnRef = value; }
        }

        public DiscriminatorDef Discriminator
        { 
            get { return m_Discriminator; }
            set { m_Discriminator = value; }
        }
    }

    public sealed class DiscriminatorImplementationCollection : HashBase
    {
        public void Add(DiscriminatorImplementation value)
        {
            InternalAdd(value);
        }

        public DiscriminatorImplementation this[string name]
        {
            get { return GetByName(name) as DiscriminatorImplementation; }
        }
    }

    public sealed class DiscriminatorValue : IHashBaseElement
    {
        private string m_Value;
        private bool m_IsFinal;
        private DiscriminatorDef m_Discriminator;
        private ClassDefinition m_Class;

        /// <summary>
        /// Keyed by the discriminator's name, so Discriminator must be set before the hash key is
        /// requested.
        /// </summary>
        object IHashBaseElement.GetHashKey()
        {
            return Discriminator.Name;
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public bool IsFinal
        {
            get { return m_IsFinal; }
            set { m_IsFinal = value; }
        }

        public DiscriminatorDef Discriminator
        {
            get { return m_Discriminator; }
            // Keeps Discriminator.Values in step with this link. Set Value first: the add happens
            // immediately, and if that collection's value index already exists, the entry is keyed
            // by the current Value.
            set
            {
                if (m_Discriminator != null)
                    m_Discriminator.Values.Remove(this);
                m_Discriminator = value;
                if (m_Discriminator != null)
                    m_Discriminator.Values.Add(this);
            }
        }


        public ClassDefinition Class_
        {
           get { return m_Class; }
            set { m_Class = value; }
        }
    }

    public sealed class DiscriminatorValueCollection : Eco.Collections.CollectionBase
    {
        /// <summary>
        /// Both indexes are built by the first FindByValue or FindByName call and are then kept
        /// current by Add.
        /// </summary>
        private Dictionary<string, DiscriminatorValue> m_Valuehash; // created upon need
        private Dictionary<string, DiscriminatorValue> m_Namehash; // created upon need

        public void Add(DiscriminatorValue value)
        {
            if (m_Valuehash != null)
                AddToValuehash(value);
            if (m_Namehash != null)
                AddToNamehash(value);
            InternalList.Add(value);
        }

        private void AddToValuehash(DiscriminatorValue v)
        {
            // Uses indexer assignment, so a later entry with the same Value text replaces the
            // earlier one instead of throwing.
            m_Valuehash[v.Value] = v;
        }

        private void AddToNamehash(DiscriminatorValue v)
        {
            // Keyed by the discriminator's name; a later value for the same discriminator replaces
            // the earlier entry.
            m_Namehash[v.Discriminator.Name] = v;
        }

        private void EnsureNameHash()
        {
            if (m_Namehash == null)
            {
                m_Namehash = new Dictionary<string, DiscriminatorValue>();
                foreach(DiscriminatorValue v in this)
                    AddToNamehash(v);
            }
        }

        private void EnsureValueHash()
        {
            if (m_Valuehash == null)
            {
                m_Valuehash = new Dictionary<string, DiscriminatorValue>();
                foreach(DiscriminatorValue v in this)
                    AddToValuehash(v);
            }
        }

        public DiscriminatorValue this[int index]
        {
            get { return InternalList[index] as DiscriminatorValue; }
        }

        public DiscriminatorValue FindByName(string name)
        {
            EnsureNameHash();
            DiscriminatorValue ret = null;
            m_Namehash.TryGetValue(name, out ret);
            return ret;
        }
        
        /// <summary>
        /// Trims the argument before the lookup, so " 3 " finds a value stored as 3. An unknown
        /// value throws a plain Exception that names it.
        /// </summary>
        public DiscriminatorValue FindByValue(string value)
        {
            EnsureValueHash();
            if (!m_Valuehash.ContainsKey(value.Trim()))
                throw new System.Exception(string.Format("Unknown discriminator value \"{0}\"", value));
            return m_Valuehash[value.Trim()];
        }
    }

    public sealed class KeyDefinition : NamedDefinition
    {
        private List<string> m_Signature = new System.Collections.Generic.List<string>();//signatures
        private System.Collections.ArrayList m_Attributemappings = new System.Collections.ArrayList();//mappingobjects		
        private bool m_IsId;
        private string m_KeyMapperName;
        private bool m_IsAutoInc;
        private IKeyMapper m_KeyMapper;
        private KeyImplementationCollection m_KeyImplementations = new KeyImplementationCollection();

        public List<string> Signature
        {
            get { return m_Signature; }
        }

        public bool IsId
        {
            get { return m_IsId; }
            set { m_IsId = value; }
        }

        public string KeyMapperName
        {
            get { return m_KeyMapperName; }
            set { m_KeyMapperName = value; }
        }

        public bool IsAutoInc
        {
            get { return m_IsAutoInc; }
        }

        /// <summary>
        /// One-way: IsAutoInc has no setter, and nothing here clears it.
        /// </summary>
        public void MarkAutoInc()
        {
            m_IsAutoInc = true;
        }

        public System.Collections.ArrayList Attributemappings
        {
            get { return m_Attributemappings; }
        }

        /// <summary>
        /// Counts Attributemappings, not Signature entries.
        /// </summary>
        public int KeyColumnCount
        { get { return Attributemappings.Count; } }

        public IKeyMapper KeyMapper
        {
            get { return m_KeyMapper; }
        }
        /// <summary>
        /// KeyMapper and KeyMapperName are set independently; setting one does not update the
        /// other.
        /// </summary>
        public void SetKeyMapper(IKeyMapper keyMapper)
        {
            m_KeyMapper = keyMapper;
        }

        public KeyImplementationCollection KeyImplementations
        {
            get { return m_KeyImplementations; }
        }
    }

    public sealed class KeyDefinitionCollection : HashBase
    {
        public void Add(KeyDefinition value)
        {
            InternalAdd(value);
        }

        public KeyDefinition this[string name]
        {
            get { return GetByName(name) as KeyDefinition; }
        }
    }

    public class StructuralFeatureDefinition : NamedDefinition
    {
        private ColumnCollection m_Columns = new ColumnCollection();
        private ColumnCollection m_ReadonlyColumns = new ColumnCollection();
        private AliasDefinition m_Alias;

        public ColumnCollection Columns
        {
            get { return m_Columns; }
        }

        public ColumnCollection ReadonlyColumns
        {
            get
            {
                return m_ReadonlyColumns;
            }
        }

        /// <summary>
        /// Joins column Names with a comma and a space; columns A and B give A, B, and no columns
        /// give an empty string.
        /// </summary>
        public string ColumnsAsString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                for (int i = 0; i < Columns.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.Append(Columns[i].Name);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same join over SqlType, in the same column order as ColumnsAsString.
        /// </summary>
        public string ColumnTypesAsString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                for (int i = 0; i < Columns.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.Append(Columns[i].SqlType);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Always false here, and the setter discards its value; only an override in a derived
        /// class can report true.
        /// </summary>
        public virtual bool Pseudo
        {
            get { return false; }
            set { }
        }

        public AliasDefinition Alias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }
    }

}
