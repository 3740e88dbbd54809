/*
 * Builds an object-relational mapping definition from a type system of classes, attributes and
 * association ends. It also keeps up to date the database table that pairs each class name with a
 * numeric type discriminator. Initialize is the entry point. It resets all per-run state and sorts
 * the classes by discriminator mode and explicit primary key. It can then read existing
 * discriminator values from the type table, and it builds class definitions in two passes: pass 1
 * creates definitions with their keys, and pass 2 adds tables, aliases, discriminators, feature
 * columns, indices and discriminator values. The builder's string properties give the default
 * names and signatures used everywhere, and preset methods change them in groups. PostCreateDb,
 * PostEvolveDb and PostEvolveDbScript write back what Initialize gathered in the types,
 * newDiscriminators and updatedDiscriminators fields, so they depend on an earlier Initialize call
 * on the same instance.
 */
namespace Eco.Persistence.ORMapping
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using Eco.Globalization;
    using Eco.Exceptions;
    using Eco.Persistence.Connection;
    using Eco.Persistence.Configuration;
    using Eco.UmlRt;

    /// <summary>
    /// A designer-visible component with its own designer type and a localized category.
    /// Construction only sets defaults; all mapping work happens in Initialize and the Post*
    /// methods.
    /// </summary>
    [
    ToolboxItem(true),
    Designer("Eco.Persistence.Design.DefaultORMappingBuilderDesigner, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner)),
    LocalizableCategory("Eco.Persistence.ORMapping.DefaultORMappingBuilder", "ComponentCategoryPersistence")
    ]
    public class DefaultORMappingBuilder: System.ComponentModel.Component, IORMappingProvider
    {
        /// <summary>
        /// When true, a class with neither an explicit key nor a key mapper gets an auto-increment
        /// primary key implementation. Together with ChildMapRootClass, it also stops pass 1 from
        /// giving the root class a default Id.
        /// </summary>
        private bool m_IdIsAutoInc = false;

        private bool m_AssignDefaultTypeConditions = false;

        /// <summary>
        /// Replaced by a new definition on each Initialize call and null before the first one.
        /// Mapping and every method that reads it depend on Initialize having run.
        /// </summary>
        private ORMappingDefinition m_mappingDefinition = null;

        /// <summary>
        /// Set by Initialize, PostCreateDb and SystemTableNames. Name expansion and the Effective*
        /// properties read Config, so they throw a NullReferenceException until one of these has
        /// run.
        /// </summary>
        private SqlDatabaseConfig m_config = null;

        /// <summary>
        /// Copied from the config in Initialize. When set, pass 2 adds a pseudo timestamp attribute
        /// to each class whose ancestors have no table of their own.
        /// </summary>
        private bool m_UseTimeStampColumn = false;

        private bool m_UseTimeStampTable = false;

        /// <summary>
        /// Taken from the config's persistence mappers in Initialize or PostCreateDb. The four
        /// mapper properties below resolve column types and value conversions through it.
        /// </summary>
        private PersistenceMapperDictionary m_MapperDictionary = null;

        /// <summary>
        /// Highest discriminator value seen so far, whether it was read from the type table, kept
        /// through a class rename or newly assigned. Starting at -1 makes the first value assigned
        /// against an empty table 0.
        /// </summary>
        private int highestUsedType = -1;

        /// <summary>
        /// Set to the first entry of the type system's AllClasses. The code treats that entry as
        /// the root class in pass 1, pass 2 and the root table check.
        /// </summary>
        private IClass m_RootClass = null;

        private bool m_ChildMapRootClass = false;

        /// <summary>
        /// The '&lt;Default&gt;' sentinel keeps the root class's own TableName tagged value. Any
        /// other value is used as the root's table name instead, with '&lt;Default&gt;' inside it
        /// rewritten to '&lt;Name&gt;'.
        /// </summary>
        private string m_RootTableName = "<Default>";

        /// <summary>
        /// Table holding the class name and discriminator pairs. Its name goes through ExpandName
        /// before use; see EffectiveTypeTableName.
        /// </summary>
        private string m_TypeTableName = "<Prefix>_TYPE";

        private string m_TypeColumnName = "ECO_TYPE";

        private string m_ClassNameColumnName = "CLASSNAME";

        /// <summary>
        /// When PostCreateDb creates the type table, it inserts the type table's name into this
        /// table.
        /// </summary>
        private string m_TablesTableName = "<Prefix>_TABLES";

        private string m_TablesColumnName = "TABLENAME";

        /// <summary>
        /// Name given to every generated Id key definition. BuildMappingForSingleLinks also uses it
        /// to find the target's key when adding a foreign key.
        /// </summary>
        private string m_IdKeyName = "EcoKey";
        
        /// <summary>
        /// Mapper signature for default Id keys. IdKeyMapper resolves it by name to get the key
        /// column's SQL type.
        /// </summary>
        private string m_IdKeySignature = "System.Int32";

        private string m_IdColumnName = "ECO_ID";

        private string m_IdMapperName = DefaultEcoIdMapper.DefaultKeyMapperName;

        /// <summary>
        /// Name of the default discriminator. The value '&lt;NONE&gt;' makes every class without
        /// its own Discriminator tag a class without a discriminator.
        /// </summary>
        private string m_TypeDiscriminatorName = "EcoType";

        private string m_TypeDiscriminatorSignature = "System.Int16";

        private string m_ClassNameSignature = "System.String";

        /// <summary>
        /// Suffixes that ExpandName receives for table names and for column names.
        /// </summary>
        private string m_ReservedWordTableSuffix = "_TBL";

        private string m_ReservedWordColumnSuffix = "_COL";

        /// <summary>
        /// Only classes whose DatabaseName tagged value equals this string go into the mapping.
        /// </summary>
        private string m_Database = String.Empty;

        /// <summary>
        /// Maps a class name to its discriminator value. It is filled from the type table, re-keyed
        /// for renamed classes in pass 2 and extended by EnsureTypesForAllClasses. PostCreateDb
        /// writes it back.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Int16> types = new System.Collections.Generic.Dictionary<string,Int16>();

        /// <summary>
        /// Holds the concrete classes that use the default discriminator. Only these get values
        /// read from the type table or newly assigned, and when the set is empty the database read
        /// is skipped.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, IClass> m_ClassesThatNeedDisctriminatorFromDb = new System.Collections.Generic.Dictionary<string, IClass>();

        /// <summary>
        /// Classes whose discriminator mode is None. EnsureTypesForAllClasses never assigns a value
        /// to them.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, IClass> m_ClassesWithoutDiscriminator = new System.Collections.Generic.Dictionary<string, IClass>();

        /// <summary>
        /// Set when any class has no discriminator. It makes an abstract root class child-mapped
        /// and stops Initialize from adding the default discriminator to the root definition.
        /// </summary>
        private bool m_HasDiscriminatorlessClasses = false;

        /// <summary>
        /// Set when any class has a PrimaryKey tag other than empty or '&lt;NONE&gt;'. It changes
        /// which classes get a default Id in pass 1.
        /// </summary>
        private bool m_HasClassesWithExplicitPrimaryKey = false;

        /// <summary>
        /// Values assigned by EnsureTypesForAllClasses that the type table does not hold yet.
        /// SaveTypesToDb inserts them, PostEvolveDbScript turns them into INSERT statements, and
        /// PostCreateDb skips them when rewriting the table.
        /// </summary>
        private System.Collections.Generic.List<DiscriminatorValue> newDiscriminators = new System.Collections.Generic.List<DiscriminatorValue>();

        /// <summary>
        /// Maps a discriminator value to the new name of a class that was found under a former
        /// name. SaveTypesToDb turns each entry into an UPDATE of the class name column.
        /// </summary>
        private System.Collections.Generic.Dictionary<Int16, string> updatedDiscriminators = new System.Collections.Generic.Dictionary<Int16, string>();

        public DefaultORMappingBuilder()
        {
            // Starts the auto-property at the '<Name>' value its DefaultValue attribute declares.
            // Pass 1 and BuildMappingForSingleLinks use the property wherever a single link's
            // ColumnName tag is exactly '<Name>'.
            DefaultSingleLinkColumnName = "<Name>";
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sChildMapRootClass"),
        DefaultValue(false)]
        public bool ChildMapRootClass
        {
            get { return m_ChildMapRootClass; }
            set { m_ChildMapRootClass = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyRootTableName"),
        DefaultValue("<Default>")]
        public string RootTableName
        {
            get { return m_RootTableName; }
            set { m_RootTableName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTypeTableName"),
        DefaultValue("<Prefix>_TYPE")]
        public string TypeTableName
        {
            get { return m_TypeTableName; }
            set { m_TypeTableName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTypeColumnName"),
        DefaultValue("ECO_TYPE")]
        public string TypeColumnName
        {
            get { return m_TypeColumnName; }
            set { m_TypeColumnName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyClassNameColumnName"),
        DefaultValue("CLASSNAME")]
        public string ClassNameColumnName
        {
            get { return m_ClassNameColumnName; }
            set { m_ClassNameColumnName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTablesTableName"),
        DefaultValue("<Prefix>_TABLES")]
        public string TablesTableName
        {
            get { return m_TablesTableName; }
            set { m_TablesTableName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTablesColumnName"),
        DefaultValue("TABLENAME")]
        public string TablesColumnName
        {
            get { return m_TablesColumnName; }
            set { m_TablesColumnName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyIdKeyName"),
        DefaultValue("EcoKey")]
        public string IdKeyName
        {
            get { return m_IdKeyName; }
            set { m_IdKeyName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyIdKeySignature"),
        DefaultValue("System.Int32")]
        public string IdKeySignature
        {
            get { return m_IdKeySignature; }
            set { m_IdKeySignature = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyIdColumnName"),
        DefaultValue("ECO_ID")]
        public string IdColumnName
        {
            get { return m_IdColumnName; }
            set { m_IdColumnName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyIdMapperName"),
        DefaultValue("DefaultEcoIdMapper.DefaultKeyMapperName")]
        public string IdMapperName
        {
            get { return m_IdMapperName; }
            set { m_IdMapperName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyIdIsAutoInc"),
        DefaultValue(false)]
        public bool IdIsAutoInc
        {
            get { return m_IdIsAutoInc; }
            set { m_IdIsAutoInc = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTypeDiscriminatorName"),
        DefaultValue("EcoType")]
        public string TypeDiscriminatorName
        {
            get { return m_TypeDiscriminatorName; }
            set { m_TypeDiscriminatorName = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyTypeDiscriminatorSignature"),
        DefaultValue("System.Int16")]
        public string TypeDiscriminatorSignature
        {
            get { return m_TypeDiscriminatorSignature; }
            set { m_TypeDiscriminatorSignature = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyClassNameSignature"),
        DefaultValue("System.String")]
        public string ClassNameSignature
        {
            get { return m_ClassNameSignature; }
            set { m_ClassNameSignature = value; }
        }

        [Browsable(false),
        LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyAssignDefaultTypeConditions"),
        DefaultValue(false)]
        public bool AssignDefaultTypeConditions
        {
            get { return m_AssignDefaultTypeConditions; }
            set { m_AssignDefaultTypeConditions = value; }
        }

        /// <summary>
        /// Column name list for a single link whose ColumnName tag is '&lt;Name&gt;'. It is split
        /// on commas, so it can name several columns for a multi-column target key.
        /// </summary>
        [DefaultValue("<Name>")]
        public string DefaultSingleLinkColumnName { get; set; }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sReservedWordTableSuffix"),
        DefaultValue("_TBL")]
        public string ReservedWordTableSuffix
        {
            get { return m_ReservedWordTableSuffix; }
            set { m_ReservedWordTableSuffix = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sReservedWordColumnSuffix"),
        DefaultValue("_COL")]
        public string ReservedWordColumnSuffix
        {
            get { return m_ReservedWordColumnSuffix; }
            set { m_ReservedWordColumnSuffix = value; }
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyDatabase"),
        DefaultValue("")]
        public string Database
        {
            get { return m_Database; }
            set { m_Database = value; }
        }

        /// <summary>
        /// Result of the last Initialize call. Most problems found while building are recorded
        /// through its Error method rather than thrown, and Initialize checks HasErrors before each
        /// later stage.
        /// </summary>
        [Browsable(false)]
        public ORMappingDefinition Mapping
        {
            get { return m_mappingDefinition; }
        }

        [Browsable(false)]
        public SqlDatabaseConfig Config
        {
            get { return m_config; }
        }

        private bool UseTimeStampColumn
        {
            get { return m_UseTimeStampColumn; }
        }

        private bool UseTimeStampTable
        {
            get { return m_UseTimeStampTable; }
        }

        [Browsable(false)]
        public PersistenceMapperDictionary MapperDictionary
        {
            get { return m_MapperDictionary; }
        }

        /// <summary>
        /// Mapper for Int32 values. It gives the SQL type for the version time columns, the
        /// timestamp column and the link order columns.
        /// </summary>
        [Browsable(false)]
        public ISingleColumnAttributemapping Int32Mapper
        {
            get { return MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Int32)); }
        }

        /// <summary>
        /// Looked up by name from IdKeySignature on every read, so changing the signature takes
        /// effect at once. It needs MapperDictionary to be set.
        /// </summary>
        [Browsable(false)]
        public ISingleColumnAttributemapping IdKeyMapper
        {
            get { return MapperDictionary.FindEnsuredSingleColumnMappingByName(IdKeySignature); }
        }

        /// <summary>
        /// Converts discriminator values between Int16 and query columns or parameters, and gives
        /// the type column's SQL type.
        /// </summary>
        [Browsable(false)]
        public ISingleColumnAttributemapping DiscriminatorMapper
        {
            get { return MapperDictionary.FindEnsuredSingleColumnMappingByName(TypeDiscriminatorSignature); }
        }

        /// <summary>
        /// Converts class names between strings and query columns or parameters. PostCreateDb asks
        /// it for a 255-length column type.
        /// </summary>
        [Browsable(false)]
        public ISingleColumnAttributemapping ClassNameMapper
        {
            get { return MapperDictionary.FindEnsuredSingleColumnMappingByName(ClassNameSignature); }
        }

        /// <summary>
        /// Virtual hook for forming table, column and index names. By default it hands the name,
        /// default name, length limit, config and reserved-word suffix to Common.ExpandName.
        /// </summary>
        protected virtual string ExpandName(string name, string defaultName, int maxLength, SqlDatabaseConfig config, string suffix, bool isTable)
        {
            return Common.ExpandName(name, defaultName, maxLength, config, suffix, isTable);
        }

        public string EffectiveTypeTableName
        {
            // Expands TypeTableName with an empty default name, the configured identifier length
            // limit and the table suffix. It needs Config.
            get { return ExpandName(TypeTableName, "", Config.MaxDbIdentifierLength, Config, ReservedWordTableSuffix, true); }
        }

        public string EffectiveTablesTableName
        {
            get { return ExpandName(TablesTableName, "", Config.MaxDbIdentifierLength, Config, ReservedWordTableSuffix, true); }
        }

        /// <summary>
        /// Settings shared by all compatibility presets. It also resets the Id to the Int32
        /// defaults, so any other Set*IdDefaults call has to come after a preset, not before it.
        /// </summary>
        private void SetCommonDefaults()
        {
           ClassNameColumnName = "CLASSNAME";
           TablesColumnName = "TABLENAME";
           IdKeyName = "EcoKey";
           SetInt32IdDefaults();
           TypeDiscriminatorName = "EcoType";
           TypeDiscriminatorSignature = "System.Int16";
        }

        public void SetBoldDefaults()
        {
            // The Bold and EcoI presets differ only in their type and tables table names. Both use
            // BOLD_TYPE as the type column and BOLD_ID as the Id column.
            SetCommonDefaults();
            TypeTableName = "BOLD_TYPE";
            TypeColumnName = "BOLD_TYPE";
            TablesTableName = "BOLD_TABLES";
            IdColumnName = "BOLD_ID";
        }

        public void SetEcoIDefaults()
        {
            SetCommonDefaults();
            TypeTableName = "ECO_TYPE";
            TypeColumnName = "BOLD_TYPE";
            TablesTableName = "ECO_TABLES";
            IdColumnName = "BOLD_ID";
        }

        public void SetEcoIIDefaults()
        {
            // EcoII applies exactly the EcoI settings.
            SetEcoIDefaults();
        }

        public void SetEcoIIIDefaults()
        {
            // Restores the same values the fields start with.
            SetCommonDefaults();
            TypeTableName = "<Prefix>_TYPE";
            TypeColumnName = "ECO_TYPE";
            TablesTableName = "<Prefix>_TABLES";
            IdColumnName = "ECO_ID";
        }

        
        public void SetEcoCompatibilityMode(EcoCompatibilityMode mode)
        {
            // A mode not listed here leaves every setting unchanged.
            switch(mode)
            {
                case EcoCompatibilityMode.Bold:
                    SetBoldDefaults();
                    break;

                case EcoCompatibilityMode.EcoI:
                    SetEcoIDefaults();
                    break;
                
                case EcoCompatibilityMode.EcoII:
                    SetEcoIIDefaults();
                    break;
                
                case EcoCompatibilityMode.EcoIII:
                    SetEcoIIIDefaults();
                    break;
            }
        }
            
        public void SetAutoIncIdDefaults()
        {
            // Unlike the other three Id presets, this one turns IdIsAutoInc on. Pass 2 then marks
            // default keys as auto-increment and pass 1 may skip the root Id.
            IdKeySignature = "AutoInc";
            IdMapperName = "AutoInc";
            IdIsAutoInc = true;
        }

        public void SetGuidIdDefaults()
        {
            IdKeySignature = "System.Guid";
            IdMapperName = "Guid";
            IdIsAutoInc = false;
        }

        public void SetInt32IdDefaults()
        {
            IdKeySignature = "System.Int32";
            IdMapperName = DefaultEcoIdMapper.DefaultKeyMapperName;
            IdIsAutoInc = false;
        }

        public void SetInt64IdDefaults()
        {
            IdKeySignature = "System.Int64";
            IdMapperName = "Int64";
            IdIsAutoInc = false;
        }
     
        /// <summary>
        /// Maps only the class's own features. AllStructuralFeatures puts inherited features below
        /// FirstOwnStructuralFeatureIndex, and those are mapped through the superclass. An
        /// association end is passed on to BuildMappingForSingleLinks, which keeps only stored
        /// single links.
        /// </summary>
        private void BuildFeatureMappingsForClass( IClass c, ClassDefinition def, AliasDefinition alias)
        {
            for (int i = c.FirstOwnStructuralFeatureIndex; i < c.AllStructuralFeatures.Count; i++)
            {
                IFeature f = c.AllStructuralFeatures[i];
                if (f is IAttribute)
                    BuildMappingForAttribute(def, f as IAttribute, alias);
                if (f is IAssociationEnd)
                    BuildMappingForSingleLinks(c, def, f as IAssociationEnd, alias);           
            }
        }

        /// <summary>
        /// Walks up while each superclass is child-mapped and maps its own features into the given
        /// class definition and alias. It stops at the first ancestor with any other table mapping.
        /// For example, with D : C : B : A where C and B are child-mapped, D's table receives the
        /// features of C and B, but not A's.
        /// </summary>
        private void BuildFeatureMappingsForChildMappedSuperClasses(IClass c, ClassDefinition def, AliasDefinition alias)
        {
            IClass parent = c.SuperClass;
            if (parent != null && GetTableMapping(parent) == TableMapping.ChildMapped)
            {
                BuildFeatureMappingsForClass(parent, def, alias);
                BuildFeatureMappingsForChildMappedSuperClasses(parent, def, alias);
            }
        }

        /// <summary>
        /// Skips every parent-mapped ancestor and places this class's own features in the main
        /// alias of the nearest ancestor that isn't parent-mapped. If every ancestor up to the root
        /// is parent-mapped, no features are built. The ancestor's definition must already be in
        /// Mapping.Classes.
        /// </summary>
        private void BuildFeatureMappingsForParentMappedClass(IClass c, ClassDefinition def)
        {
            IClass parent = c.SuperClass;
            while (parent != null && GetTableMapping(parent) == TableMapping.ParentMapped)
                parent = parent.SuperClass;

            if (parent != null)
            {
                ClassDefinition parentDef = Mapping.Classes[parent.Name];
                BuildFeatureMappingsForClass(c, def, parentDef.MainAlias);
            }
        }

        /// <summary>
        /// Returns true for a class without a superclass. Otherwise the loop ends, returning false,
        /// at the first ancestor that isn't child-mapped.
        /// </summary>
        private bool AllParentClassesAreChildMapped(IClass c)
        {
            bool res = true;
            for (IClass parent = c.SuperClass; parent != null && res; parent = parent.SuperClass)
                res = res && GetTableMapping(parent) == TableMapping.ChildMapped;
            return res;
        }

        /// <summary>
        /// Pass 1 creates the class definition, links it to its superclass's definition, checks
        /// table-mapping rules and decides the key. It can use an explicit PrimaryKey tag resolved
        /// against feature columns, a default Id, or no Id.
        /// </summary>
        private ClassDefinition BuildMappingForClassPass1(IClass c)
        {
            ClassDefinition res = new ClassDefinition(m_mappingDefinition);
            // The superclass is looked up by name in Mapping.Classes, so its definition must have
            // been added by an earlier step of Initialize's loop.
            if (c.SuperClass != null)
                res.SuperClass = m_mappingDefinition.Classes[c.SuperClass.Name];
            res.Name = c.Name;

            // A concrete class cannot be child-mapped, because it needs rows of its own. The error
            // is recorded and building goes on.
            if (GetTableMapping(c) == TableMapping.ChildMapped && !c.IsAbstract) 
            {
                Mapping.Error(Eco.Interfaces.InterfacesStringRes.sChildMappedConcreteClass(c.Name));
            }
            // A parent-mapped class cannot sit directly under a child-mapped class, since that
            // parent has no table to hold its columns.
            if (c.SuperClass != null && GetTableMapping(c) == TableMapping.ParentMapped 
                && GetTableMapping(c.SuperClass) == TableMapping.ChildMapped)
            {
                Mapping.Error(Eco.Interfaces.InterfacesStringRes.ParentMappedClassIsSubclassToChildMappedClass(c.Name, c.SuperClass.Name));
            }

            string primaryKey = c.TaggedValues.ValueForTag(EcoTaggedValues.PrimaryKey.Tag, "");

            // '<NONE>' and an empty tag both take the else branch. '<NONE>' additionally blocks
            // the default Id there.
            if(primaryKey != "" && primaryKey != "<NONE>")
            {
                res.Id = new KeyDefinition();
                res.Id.Name = IdKeyName;

                // Each comma-separated key column name is resolved to the persistent, stored
                // feature whose expanded column name matches it. That feature's type or signature
                // part becomes the next entry of the key signature.
                foreach (string cn in primaryKey.Split(','))
                {
                    string columnName = Config.DeQuoteName(cn.Trim());
                    IStructuralFeature feature = null;
                    int subIndex = 0;
                    foreach (IStructuralFeature f in c.AllStructuralFeatures)
                    {
                        if (f.Persistent&& f.IsStoredInObject)
                        {
                            string cns = EcoTaggedValues.ColumnName.GetValue(f.TaggedValues);
                            // An association end whose ColumnName tag is exactly '<Name>' uses
                            // DefaultSingleLinkColumnName, the same substitution
                            // BuildMappingForSingleLinks makes, so key names match the columns
                            // actually generated.
                            if (f is IAssociationEnd && cns == "<Name>")
                                cns = DefaultSingleLinkColumnName;
                            string[] cnsParts = cns.Split(',');
                            subIndex = 0;
                            foreach (string s in cnsParts)
                            {
                                string canonicalized = Config.DeQuoteName(s.Trim());
                                // A leading '*' marks a read-only column in ColumnName tags. It is
                                // removed so the comparison works on the bare name.
                                canonicalized = canonicalized.TrimStart('*');
                                if (ExpandName(canonicalized, f.Name, Config.MaxDbIdentifierLength, Config, ReservedWordColumnSuffix, false) == columnName)
                                {
                                    feature = f;
                                    break;
                                }
                                // subIndex counts which part of a multi-column feature matched.
                                // After the break it holds that part's position, and the
                                // association end branch uses it to choose the matching part of
                                // the DbSignature.
                                subIndex++;
                            }
                            if (feature != null)
                                break;
                        }
                    }
                    // An unknown key column is recorded as an error. The key is still built with
                    // the other columns.
                    if (feature == null)
                        Mapping.Error(PersistenceStringRes.sUnknownPrimaryKeyCol(c.Name, columnName));
                    else
                        if (feature is IAttribute)
                            res.Id.Signature.Add((feature as IAttribute).Type_.ObjectType.FullName);
                        else
                            if (feature is IAssociationEnd)
                            {
                                IAssociationEnd ae = feature as IAssociationEnd;
                                // For an inner link, the signature is read from the end reached
                                // through the opposite end's main association end, not from the
                                // inner link end.
                                if (ae.AssociationEndKind == AssociationEndKind.InnerLink)
                                {
                                    ae = ae.OppositeEnd.MainAssociationEnd.OppositeEnd;
                                } 
                                string s = ae.TaggedValues.ValueForTag(EcoTaggedValues.DbSignature.Tag, "");
                                // An end without a DbSignature tag is treated as a single
                                // System.Int32 key part.
                                if (s == "")
                                    s = "System.Int32";
                                string[] res2 = s.Split(new char[] {','});
                                // Example: a key column that matched part 1 of an end whose
                                // ColumnName is 'A_ID,B_ID' and whose DbSignature is
                                // 'System.Int32,System.String' adds 'System.String'. If that
                                // DbSignature had only one part, an error would be recorded
                                // instead.
                                if (res2.Length <= subIndex)
                                    Mapping.Error(String.Format("AssociationEnd {0}.{1} defines more columns than it has parts in its signature", ae.Class_.Name, ae.Name));
                                else
                                    res.Id.Signature.Add(res2[subIndex].Trim());
                            }
                }
                string primaryKeyMapper = c.TaggedValues.ValueForTag(EcoTaggedValues.PrimaryKeyMapper.Tag, "");
                // Explicit keys default to the 'Attribute' key mapper.
                if (primaryKeyMapper == "")
                    primaryKeyMapper = "Attribute";
                res.Id.KeyMapperName = primaryKeyMapper;
                res.Id.IsId = true;
                res.Keys.Add(res.Id);
            }
            else
            {
                // The empty loop sets the flag as soon as any ancestor definition already has an
                // Id. So the flag is true exactly when an inherited Id exists.
                bool isRootClass = (res.SuperClass == null);
                bool needsId = false;
                for (ClassDefinition parent = res.SuperClass; 
                    parent != null && !needsId;
                    needsId = parent.Id != null, parent = parent.SuperClass)
                {
                }
                // Because && binds tighter than ||, there are three alternatives. A root class
                // gets a default Id unless explicit keys exist or IdIsAutoInc and
                // ChildMapRootClass are both set. A class other than AllClasses[0] gets one when
                // explicit keys exist and FindPrimaryKeyDefinition finds none for it. A non-root
                // class gets one when no ancestor has an Id. In every case a '<NONE>' tag
                // suppresses the Id.
                if (isRootClass &&
                    !(m_HasClassesWithExplicitPrimaryKey || IdIsAutoInc && ChildMapRootClass) ||
                    (m_HasClassesWithExplicitPrimaryKey &&
                     Mapping.FindPrimaryKeyDefinition(res) == null &&
                     c != c.TypeSystem.AllClasses[0])
                    ||
                    (!isRootClass && !needsId))
                if (primaryKey != "<NONE>")
                {
                    // A default Id uses the builder's key name, signature and mapper name. It is
                    // both the class's Id and one of its keys.
                    res.Id = new KeyDefinition();
                    res.Id.Name = IdKeyName;
                    res.Id.Signature.Add(IdKeySignature);
                    res.Id.KeyMapperName = IdMapperName;
                    res.Id.IsId = true;
                    res.Keys.Add(res.Id);
                }
            }
            return res;
        }

        

        /// <summary>
        /// TypeFilter used with Type.FindInterfaces in pass 2. It matches when the interface type
        /// and the criteria give the same ToString() text, which for Type objects is the full type
        /// name.
        /// </summary>
        public static bool MyInterfaceFilter(System.Type typeObj,Object criteriaObj)
        {
          if(typeObj.ToString() == criteriaObj.ToString())
            return true;
          else
            return false;
        }

        /// <summary>
        /// A Discriminator tag of '&lt;NONE&gt;' gives None and any other non-empty tag gives
        /// Custom. Without a tag the builder's TypeDiscriminatorName decides: '&lt;NONE&gt;' gives
        /// None, and anything else gives Default.
        /// </summary>
        private DiscriminatorMode GetDiscriminatorModeForClass(IClass c)
        {
            string td = c.TaggedValues.ValueForTag(EcoTaggedValues.Discriminator.Tag, "");
            if (td == "<NONE>")
                return DiscriminatorMode.None;
            else
                if (!string.IsNullOrEmpty(td))
                    return DiscriminatorMode.Custom;
                else
                    if (this.TypeDiscriminatorName == "<NONE>")
                        return DiscriminatorMode.None;
                    else
                        return DiscriminatorMode.Default;
        }

        /// <summary>
        /// Starts from the TableMapping tagged value. An abstract class without a superclass is
        /// forced to ChildMapped when ChildMapRootClass is set or some class has no discriminator.
        /// That flag is computed in Initialize before either pass, so this result depends on that
        /// order.
        /// </summary>
        private TableMapping GetTableMapping(IClass c)
        {
            TableMapping tm =  EcoTaggedValues.TableMapping.GetValue(c.TaggedValues);
            if (c.SuperClass == null &&
                c.IsAbstract &&
                (ChildMapRootClass || this.m_HasDiscriminatorlessClasses))
                tm = TableMapping.ChildMapped;
            return tm;
        }

        /// <summary>
        /// Pass 2 fills in a definition created by pass 1. It adds the discriminator definition,
        /// the table, alias, key implementation and primary index for classes with their own table,
        /// the timestamp and discriminator columns, and the feature columns. Then it records
        /// discriminator values from the types map or from DiscriminatorValue tags.
        /// </summary>
        private void BuildMappingForClassPass2(ClassDefinition res, IClass c)
        {
            DiscriminatorDef disc = null;
            string DiscName = null;
            string DiscSignature = null;
            DiscriminatorMode discMode = GetDiscriminatorModeForClass(c);
            switch(discMode)
            {
                case DiscriminatorMode.Default:
                    DiscName = TypeDiscriminatorName;
                    DiscSignature = TypeDiscriminatorSignature;
                    break;
                case DiscriminatorMode.Custom:
                    string tdd = c.TaggedValues.ValueForTag(EcoTaggedValues.Discriminator.Tag, "");
                    // A custom Discriminator tag has the form 'Name=..., Signature=...'. A missing
                    // key leaves the matching value null, as the NameValueCollection indexer
                    // returns.
                    System.Collections.Specialized.NameValueCollection d =  CreateNameValueCollection(tdd,String.Format("tagged value {0}.Discriminator", c.Name));
                    DiscName = d["Name"];
                    DiscSignature = d["Signature"];
                    break;
            }
               // DiscName stays null in None mode or when a custom tag has no Name key, and then
               // the class gets no discriminator definition.
               if ((object)DiscName != null)
                {
                    disc = ORMappingDefinition.FindDiscriminator(res, DiscName);
                    // A class reuses a discriminator already visible to it. The root class in
                    // Default mode doesn't create one here, because Initialize adds the default
                    // one to it before pass 2 when every class has a discriminator. When some
                    // class has none, the root in Default mode gets no discriminator at all.
                    if (disc == null && (c != c.TypeSystem.AllClasses[0] || discMode==DiscriminatorMode.Custom))
                    {
                        disc = new DiscriminatorDef();
                        disc.Name = DiscName;
                        disc.Signature = DiscSignature;
                        res.Discriminators.Add(disc);
                    }
                }


            TableMapping tm = GetTableMapping(c);
            // TableMapping.None means the class gets its own table. Parent-mapped classes go
            // through the else-if below, and child-mapped classes are built only through their
            // concrete subclasses.
            if (tm == TableMapping.None)
            {
                string tableName = EcoTaggedValues.TableName.GetValue(c.TaggedValues);
                if (c.SuperClass == null && RootTableName != "<Default>")
                    tableName = RootTableName.Replace("<Default>", "<Name>");
                string tn = ExpandName(tableName, c.Name, Config.MaxDbIdentifierLength, this.Config, this.ReservedWordTableSuffix, true);
                // The alias name is expanded with two characters fewer than the limit to leave
                // room for the '_A' suffix.
                string aliasName = ExpandName(tableName, c.Name, Config.MaxDbIdentifierLength - 2, Config, ReservedWordTableSuffix, true) + "_A";
   
                string db = EcoTaggedValues.DatabaseName.GetValue(c.TaggedValues);
                // A database not yet known to the mapping is created and allowed to take implicit
                // definitions. Tables are looked up by expanded name, so classes with the same
                // table name share one TableDefinition.
                DatabaseDefinition database = Mapping.Databases[db];
                if (database == null)
                {
	                database = new DatabaseDefinition(Mapping, db);
	                database.AllowImplicitDefinitions = true;
                }
                res.Database = database;

                TableDefinition table = database.Tables[tn];
                if (table == null)
                {
                    table = new TableDefinition(database, tn);
                }
                AliasDefinition alias = new AliasDefinition();
                alias.Name = aliasName;
                alias.Table = table;
                // Versioned classes get an Int32 TIMESTAMPSTART column. They also get
                // TIMESTAMPSTOP when VersionedClassHasStopTimeColumn says this table should have
                // one.
                if (c.Versioned)
                {

                    alias.StartTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTART"));
                    alias.StartTimeColumn.Column.SqlType = Int32Mapper.ColumnType(-1);
                    if (VersionedClassHasStopTimeColumn(c))
                    {
                        alias.StopTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTOP"));
                        alias.StopTimeColumn.Column.SqlType = Int32Mapper.ColumnType(-1);
                    }
                }
                IClass cc = c;
                string primaryKey = "";
                // Uses the first PrimaryKey tag found walking up from this class, with '<NONE>'
                // counted as empty, so subclass tables reuse an ancestor's explicit key column
                // names.
                while (cc != null && primaryKey == "")
                {
                    primaryKey = cc.TaggedValues.ValueForTag(EcoTaggedValues.PrimaryKey.Tag, "");
                    if (primaryKey == "<NONE>")
                        primaryKey = "";
                    cc = cc.SuperClass;
                }

                string idColumnName = (primaryKey == "") ? IdColumnName : primaryKey;

                // The key implementation points at the key definition found for this class through
                // FindPrimaryKeyDefinition.
                KeyImplementation pk = new KeyImplementation(alias);
                pk.Key = Mapping.FindPrimaryKeyDefinition(res);
                string primaryKeyMapper = c.TaggedValues.ValueForTag(EcoTaggedValues.PrimaryKeyMapper.Tag, "");
                if (primaryKeyMapper != "") 
                {
                    KeyMapperDefinition mapper = Config.KeyMappers.FindByName(primaryKeyMapper);
                    if (mapper != null) 
                    {
                        if (mapper.Mapper != null)
                        {
                            // A PrimaryKeyMapper tag that names a registered key mapper whose type
                            // implements IAutoIncIdMapper makes the key auto-increment.
                            if(mapper.Mapper.FindInterfaces(new System.Reflection.TypeFilter(MyInterfaceFilter), typeof(Eco.Persistence.IAutoIncIdMapper)).Length > 0)
                                pk.AutoInc = true;
                        }
                    }
                }
                
                foreach (string cn in idColumnName.Split(','))
                    pk.KeyColumns.Add(new ColumnReference(alias, alias.Table.GetColumn(cn.Trim().Replace("<TableName>", alias.Table.Name))));

                // Key column types are set here only for default keys with no mapper tag, and only
                // for the first key column.
                if (primaryKey == "" && primaryKeyMapper == "")
                {
                    if (res.Id != null && IdIsAutoInc)
                        pk.AutoInc = true;

                    ISingleColumnAttributemapping keyMapper = IdKeyMapper;
                    // A key that isn't auto-increment but whose configured mapper is an
                    // auto-increment mapping gets the plain mapper for the same value type. For
                    // example, a subclass table without its own Id gets a plain column rather than
                    // a generated one.
                    if (!pk.AutoInc && IdKeyMapper is IAutoIncAttributemapping)
                        keyMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(keyMapper.ValueType());                    
                    pk.KeyColumns[0].Column.SqlType = keyMapper.ColumnType(-1);
                }
                alias.Keys.Add(pk);
                res.Aliases.Add(alias);
                // A table shared by several classes gets only one primary index, built from the
                // first class that reaches it.
                if (!alias.Table.HasPrimaryKeyIndex)
                {
                    string indexName = ExpandName("IX_PK_<Name>", Config.DeQuoteName(alias.Table.Name), Config.MaxIndexNameLength, Config, ReservedWordTableSuffix, true);
                    IndexDefinition ix = new IndexDefinition(alias.Table, indexName);
                    ix.IsPrimary = true;
                    foreach (ColumnReference pkc in pk.KeyColumns)
                        ix.Columns.Add(pkc.Column);
                    // For versioned tables the start time column joins the primary index, so rows
                    // with the same key and different start times can exist together.
                    if (alias.StartTimeColumn != null)
                        ix.Columns.Add(alias.StartTimeColumn.Column);
                    alias.Table.Indices.Add(ix);
                }

                AliasDefinition superAlias = null;
                // The loop ends with the alias of the topmost ancestor that has a table. Here it
                // only matters whether any ancestor has one.
                for (IClass superC = c.SuperClass; superC != null; superC = superC.SuperClass)
                {
                    ClassDefinition superDef = m_mappingDefinition.Classes[superC.Name];
                    if (superDef != null && superDef.Aliases.Count > 0)
                    {
                        superAlias = superDef.Aliases.Any;
                    }
                }
                
                if (superAlias == null)
                {
                    // The pseudo timestamp attribute is added only on the first table in the
                    // hierarchy. The column is a non-null Int32 defaulting to 0.
                    if (UseTimeStampColumn)
                    {	
                        AttributeDefinition attrTimestamp = new AttributeDefinition();
                        attrTimestamp.Name = "_ECOTIMESTAMP";
                        attrTimestamp.Alias = alias;
                        attrTimestamp.AttributeMapper = typeof(Int32).ToString();
                        attrTimestamp.Columns.Add(alias.Table.GetColumn("ECO_TIMESTAMP"));
                        attrTimestamp.Columns[0].AllowNull = false;
                        attrTimestamp.Columns[0].DefaultValue = "0";
                        attrTimestamp.Columns[0].SqlType = Int32Mapper.ColumnType(-1);
                        attrTimestamp.Pseudo = true;
                        res.Features.Add(attrTimestamp);
                    }
                }

                // Any class with a discriminator definition gets a discriminator column on its own
                // table. By default this is TypeColumnName typed by DiscriminatorMapper; a
                // DiscriminatorImpl tag of the form 'Column=..., ColumnType=...' overrides it.
                if (disc != null)
                {
                    string dci = c.TaggedValues.ValueForTag(EcoTaggedValues.DiscriminatorImpl.Tag, "");
                    string discColumn = null;
                    string discColumnType = null;
                    if (string.IsNullOrEmpty(dci))
                    {
                        discColumn = TypeColumnName;
                        discColumnType = DiscriminatorMapper.ColumnType(-1);
                    }
                    else
                    {
                        System.Collections.Specialized.NameValueCollection di =  CreateNameValueCollection(dci,String.Format("tagged value {0}.DiscriminatorImpl", c.Name));
                        discColumn = di["Column"];
                        discColumnType = di["ColumnType"];
                    }

                    DiscriminatorImplementation discImpl = new DiscriminatorImplementation(alias);
                    discImpl.Discriminator = disc;

                    discImpl.ColumnRef = new ColumnReference(alias, alias.Table.GetColumn(discColumn));
                    discImpl.ColumnRef.Column.SqlType = discColumnType;

                    alias.Discriminators.Add(discImpl);
                }

                // call recursively for all superclasses that are child mapped, since they define features used by the subclasses
                BuildFeatureMappingsForChildMappedSuperClasses(c, res, alias);

                BuildFeatureMappingsForClass(c, res, alias);
            }
            else if (tm == TableMapping.ParentMapped)
            {
                // A parent-mapped class has no table of its own; its own features are added to the
                // nearest ancestor's table.
                BuildFeatureMappingsForParentMappedClass(c, res);
            }

            // If the type table has no row under the current class name, FormerNames is searched
            // in order. The first former name found hands its value to the new name and records an
            // UPDATE. Example: types holds Person=3 and class Customer lists Person as a former
            // name; then types gets Customer=3 and updatedDiscriminators gets 3 mapped to
            // Customer.
            if (!types.ContainsKey(c.Name))
            {
                string formerNames = EcoTaggedValues.FormerNames.GetValue(c.TaggedValues);
                string[] names = formerNames.Split(',');
                foreach (string name in names)
                {
                    if (name.Trim().Length > 0)
                    {
                        if (types.ContainsKey(name.Trim()))
                        {
                            Int16 discriminatorValue = types[name.Trim()];
                            types.Remove(name.Trim());
                            types[c.Name] = discriminatorValue;
                            this.updatedDiscriminators[discriminatorValue] = c.Name;
                            break;
                        }
                    }
                }
            }

            string dvTV = c.TaggedValues.ValueForTag(EcoTaggedValues.DiscriminatorValue.Tag, "");
            // A value is recorded when the type table knows the class or when a DiscriminatorValue
            // tag is given. The tag takes precedence over the table.
            if (types.ContainsKey(c.Name) || (!string.IsNullOrEmpty(dvTV)))
            {
                string discriminatorName = null;
                string discriminatorValue = null;
                bool isFinal = false;
                if (string.IsNullOrEmpty(dvTV))
                {
                    // Because of the condition above, types holds the class name in this branch.
                    // The value is formatted with the invariant culture and stored against the
                    // default discriminator.
                    Int16 discValue = types[c.Name];
                    if (discValue > highestUsedType)
                        highestUsedType = discValue;
                  
                    discriminatorValue = discValue.ToString(CultureInfo.InvariantCulture);
                    discriminatorName = TypeDiscriminatorName;
                    AddDiscriminatorValue(res, discriminatorName, discriminatorValue, isFinal);
                }
                else
                {
                    DiscriminatorDefCollection alldisc = new DiscriminatorDefCollection();
                    ClassDefinition cd = res;
                    DiscriminatorDef lastDisc = null;
                    // Collects the discriminators of the class and all its ancestors to choose how
                    // the tag should be read.
                    while (cd != null)
                    {
                        foreach (DiscriminatorDef d in cd.Discriminators)
                        {
                            alldisc.Add(d);
                            lastDisc = d;
                        }
                        cd = cd.SuperClass;
                    }

                    // With exactly one visible discriminator, a tag without '=' is the bare value
                    // for it. For example, '7' becomes value 7 of that discriminator.
                    if (alldisc.Count == 1 && !dvTV.Contains("="))
                    {
                        discriminatorName = lastDisc.Name;
                        discriminatorValue = dvTV;
                        AddDiscriminatorValue(res, discriminatorName, discriminatorValue, isFinal);
                    }
                    else
                    {
                        System.Collections.Specialized.NameValueCollection d =  CreateNameValueCollection(dvTV, String.Format("tagged value {0}.DiscriminatorValue", c.Name));
                        // A tag of the form 'Name=..., Value=...' names one discriminator.
                        // Otherwise each key is a discriminator name and its value the class's
                        // value, as in 'Kind=3, Region=EU'.
                        if (d["Name"] != null)
                        {
                            discriminatorValue = d["Value"];
                            discriminatorName = d["Name"];
                            AddDiscriminatorValue(res, discriminatorName, discriminatorValue, isFinal);
                        }
                        else
                        {
                            foreach(string dcd in d.AllKeys)
                            {
                                discriminatorValue = d[dcd];
                                discriminatorName = dcd;
                                AddDiscriminatorValue(res, discriminatorName, discriminatorValue, isFinal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A versioned class gets a stop time column when it has no superclass, when all its
        /// ancestors are child-mapped (so its table is the first in the hierarchy), or when its
        /// VersionedStopTimeOnAllTables flag is set.
        /// </summary>
        public bool VersionedClassHasStopTimeColumn(IClass c)
        {
            return c.SuperClass == null || AllParentClassesAreChildMapped(c) || c.VersionedStopTimeOnAllTables;
        }

        /// <summary>
        /// Throws InvalidMappingException when the class has no discriminator with that name, which
        /// includes inherited ones as the message states.
        /// </summary>
        private static void AddDiscriminatorValue(ClassDefinition classDef, string discriminatorvalueName, string discriminatorvalue, bool isFinal)
        {
            DiscriminatorValue dcv = new DiscriminatorValue();
            dcv.Discriminator = ORMappingDefinition.FindDiscriminator(classDef, discriminatorvalueName);
            if (dcv.Discriminator == null)
                throw new InvalidMappingException(string.Format("Class {0} doesn't have (or inherit) a discriminator with the name {1}, referenced by a discriminatorValue", classDef.Name, discriminatorvalueName));
            dcv.Class_ = classDef;
            dcv.Value = discriminatorvalue;
            dcv.IsFinal = isFinal;
            classDef.DiscriminatorValues.Add(dcv);
        }

        /// <summary>
        /// Splits on ',' and then each piece at its first '=' only, so a value may contain '=' but
        /// not ','. Names and values are trimmed. Any piece without '=', including an empty input
        /// string, throws InvalidMappingException naming the context. A repeated key gets both
        /// values, which the NameValueCollection indexer returns comma-joined.
        /// </summary>
        private System.Collections.Specialized.NameValueCollection CreateNameValueCollection(string s, string context)
        {
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            string[] p = s.Split(',');
            foreach (string s2 in p)
            {
                string[] p2 = s2.Split(new char[] {'='},2);
                if (p2.Length == 2)
                    nvc.Add(p2[0].Trim(), p2[1].Trim());
                else
                    throw new InvalidMappingException(string.Format("Configuration must consist of 'name=value' pairs, was '{0}' in {1}",s2,context));
            }
            return nvc;
        }


        /// <summary>
        /// Adds an attribute definition for each persistent attribute. When an alias with a table
        /// is given, the attribute's mapper also supplies columns: one column from a single-column
        /// mapper, or several from a combination mapper. Without an alias or table, the definition
        /// is added with no columns.
        /// </summary>
        private void BuildMappingForAttribute(ClassDefinition classDef, IAttribute a, AliasDefinition alias)
        {
            if (!a.Persistent) 
                return;

            AttributeDefinition ad = new AttributeDefinition();
            ad.Name = a.Name;
            ad.Alias = alias;

            string Mapper = EcoTaggedValues.PMapperName.GetValue(a.TaggedValues);
            // A PMapperName tag is recorded on the definition and also passed to FindMapping to
            // pick the mapper. With no tag, the attribute's type is passed along with the empty
            // name.
            if (!String.IsNullOrEmpty(Mapper))
                ad.AttributeMapper = Mapper;

            if (alias != null && alias.Table != null)
            {
                object o_attrMapper = MapperDictionary.FindMapping(Mapper, string.Format("{0}.{1}", classDef.Name, a.Name), a.Type_.ObjectType);
                ISingleColumnAttributemapping attrMapper = o_attrMapper as ISingleColumnAttributemapping;
                IAttributemapping combinationMapper = o_attrMapper as IAttributemapping;
                if (attrMapper != null)
                {
                    string col = EcoTaggedValues.ColumnName.GetValue(a.TaggedValues);
                    col = ExpandName(col, a.Name, Config.MaxDbIdentifierLength, Config, ReservedWordColumnSuffix, false);
                    bool isReadonly = false;
                    // A leading '*' on the expanded column name marks the column as read-only. The
                    // '*' is removed, and the column goes into both Columns and ReadonlyColumns.
                    if (col.StartsWith("*"))
                    {
                        isReadonly = true;
                        col = col.TrimStart('*');
                    }
                    ColumnDefinition column = alias.Table.GetColumn(col);
                    column.AllowNull = a.AllowNull;
                    column.Length = a.Length;
                    column.Scale = a.Scale;
                    column.Precision = a.Precision;

                    // Numeric mappers use precision and scale only when both are positive.
                    // Otherwise the SQL type is derived from the attribute's length.
                    if (attrMapper is INumericAttributeMapping && a.Precision > 0 && a.Scale > 0)
                        column.SqlType = (attrMapper as INumericAttributeMapping).ColumnType(a.Precision, a.Scale);
                    else
                        column.SqlType = attrMapper.ColumnType(column.Length);
                    // Only columns that disallow nulls get a database default from the mapper;
                    // nullable columns have their default cleared.
                    if(!column.AllowNull)
                        column.DefaultValue = attrMapper.DefaultDbValue(a.DefaultDbValue, Config);
                    else
                        column.DefaultValue = "";
                    ad.Columns.Add(column);
                    if(isReadonly)
                        ad.ReadonlyColumns.Add(column);
                }
                else if (combinationMapper != null)
                {
                    string col = ExpandName(EcoTaggedValues.ColumnName.GetValue(a.TaggedValues), a.Name, Config.MaxDbIdentifierLength, Config, ReservedWordColumnSuffix, false);
                    // The combination mapper derives every column name from one base name and
                    // returns names, types and defaults as parallel arrays indexed together. Each
                    // name may carry its own '*' read-only marker.
                    string[] colNames = combinationMapper.ColumnNames(col);
                    string[] colTypes = combinationMapper.ColumnTypes(a.Length);
                    string[] colDefaults = combinationMapper.DefaultDbValues(a.DefaultDbValue, Config);

                    for (int i = 0; i < colNames.Length; i++)
                    {
                        string n = colNames[i];
                        bool isReadonly = false;
                        if (n.StartsWith("*"))
                        {
                            isReadonly = true;
                            n = n.TrimStart('*');
                        }

                        ColumnDefinition column = alias.Table.GetColumn(n);
                        column.AllowNull = a.AllowNull;
                        column.Length = a.Length;
                        column.SqlType = colTypes[i];
                        column.DefaultValue = colDefaults[i];
                        ad.Columns.Add(column);
                        if(isReadonly)
                            ad.ReadonlyColumns.Add(column);
                    }
                }
                else
                {
                    throw new EcoException(Eco.Interfaces.InterfacesStringRes.sUnableToFindMapperForAttribute(classDef.Name, a.Name, Mapper, a.Type_.ObjectType.ToString()));
                }
            }
            classDef.Features.Add(ad);
        }

        /// <summary>
        /// Maps a single link, meaning an end with upper multiplicity 1 that is normal or inner,
        /// persistent and stored in the object, to one column per part of the target's primary key.
        /// It also adds an index, a unique filtered index for one-to-one links, a foreign key where
        /// the target has a single-column Id, and an order column when the opposite end is ordered.
        /// </summary>
        private void BuildMappingForSingleLinks(IClass c, ClassDefinition classDef, IAssociationEnd ae, AliasDefinition alias)
        {
            
            if (
                ae.Multiplicity.Upper == 1 && 
                (ae.AssociationEndKind == AssociationEndKind.Normal || ae.AssociationEndKind == AssociationEndKind.InnerLink) &&
                ae.Persistent && ae.IsStoredInObject)
            {
                bool unique = false;
                // The link is one-to-one when the opposite end is also single. Later this decides
                // whether the index is unique.
                if (ae.OppositeEnd != null && ae.OppositeEnd.Multiplicity.IsSingle)
                    unique = true;

                SingleLinkDefinition sld = new SingleLinkDefinition();
                sld.Name = ae.Name;
                sld.Alias = alias;

                if (alias != null && alias.Table != null)
                {
                    sld.OtherEnd = Mapping.Classes[ae.Type_.Name];
                    // A target class missing from this mapping, for example one in another
                    // database, is recorded by name with the key name '<Primary>' instead of by
                    // definition, and no columns are created for it.
                    if (sld.OtherEnd == null)
                    {
                        sld.OtherEndName = ae.Type_.Name;
                        sld.KeyName = "<Primary>";
                    }
                    else
                    {
                        sld.Key = Mapping.FindPrimaryKeyDefinition(sld.OtherEnd);

                        string snn = EcoTaggedValues.ColumnName.GetValue(ae.TaggedValues);
                        if (snn == "<Name>")
                            snn = DefaultSingleLinkColumnName;
                        string[] scn = snn.Split(',');
                        sld.IsConstrained = EcoTaggedValues.IsConstrained.GetValue(ae.TaggedValues);

                        // The link needs exactly as many columns as the target key has signature
                        // parts. A mismatch records an error and adds no columns.
                        if (sld.Key.Signature.Count != scn.Length)
                            Mapping.Error(string.Format("Number of columns for {0}.{1} doesn't match signature in the target keydefinition", classDef.Name, sld.Name));
                        else
                        {
                            // The index name is 'IX_' plus the dequoted table name and the end
                            // name, expanded with no suffix. If a table shared by several classes
                            // already has an index with that name, the index is not added again.
                            string expIndexName = ExpandName(string.Format("IX_{0}_<Name>", Config.DeQuoteName(alias.Table.Name)), ae.Name, Config.MaxIndexNameLength, Config, String.Empty, true);
                            bool ixExists = false;
                            foreach (IndexDefinition i in alias.Table.Indices)
                                ixExists = ixExists || i.Name == expIndexName;
                            IndexDefinition ix = null;
                            if (!ixExists)
                                ix = new IndexDefinition(alias.Table, expIndexName);
                            for (int i = 0; i < scn.Length; i++)
                            {
                                string n = ExpandName(scn[i].Trim(), ae.Name, Config.MaxDbIdentifierLength, Config, ReservedWordColumnSuffix, false);
                                bool isReadonly = false;
                                if (n.StartsWith("*"))
                                {
                                    isReadonly = true;
                                    n = n.TrimStart('*');
                                }
                                ColumnDefinition column = alias.Table.GetColumn(n);
                                // Link columns always allow null, whatever the multiplicity says.
                                column.AllowNull = true;

                                ISingleColumnAttributemapping colMapper = MapperDictionary.FindEnsuredSingleColumnMappingByName(sld.Key.Signature[i]);
                                // Each column is typed from the matching part of the target key's
                                // signature. Auto-increment mappers are swapped for the plain
                                // mapper of the same value type, because a referencing column
                                // doesn't generate values.
                                if (colMapper is IAutoIncAttributemapping)
                                    colMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(colMapper.ValueType());
                                column.SqlType = colMapper.ColumnType(-1);
                                sld.Columns.Add(column);
                                if (isReadonly)
                                    sld.ReadonlyColumns.Add(column);

                                if (!ixExists)
                                    ix.Columns.Add(column);
                            }


                            if (!ixExists)
                            {
                                // Add an index on the column
                                alias.Table.Indices.Add(ix);
                                // The index becomes unique and filtered on non-null only for
                                // one-to-one links on classes that aren't versioned, since a
                                // versioned table can hold several rows for one object.
                                if (unique && !c.Versioned)
                                {
                                    ix.IsUnique = true;
                                    ix.IsFilteredOnNotNull = true;
                                }
                            }


                            // A foreign key is added only when the target has exactly one alias
                            // whose key named IdKeyName has a single column. It is named 'FK_'
                            // plus the table name plus the first link column, and it is skipped if
                            // the table already contains it.
                            if (sld.OtherEnd.Aliases.Count == 1 &&
                                sld.OtherEnd.Aliases.Any.Keys[IdKeyName] != null)
                            {
                                KeyImplementation ki = sld.OtherEnd.Aliases.Any.Keys[IdKeyName];
                                if (ki.KeyColumns.Count == 1)
                                {
                                    ForeignKeyDefinition fkd =
                                        new ForeignKeyDefinition(alias.Table,
                                                                 "FK_" + alias.Table.Name + "_" + sld.Columns[0].Name);
                                    fkd.ForeignColumns.Add(ki.KeyColumns[0].Column);
                                    fkd.OwnColumns.Add(sld.Columns[0]);

                                    if (!alias.Table.ForeignKeys.Contains(fkd))
                                        alias.Table.ForeignKeys.Add(fkd);
                                }
                            }
                        }
                    }
                    // An ordered opposite end needs a nullable Int32 order column, named from the
                    // ColumnName tag plus '_O' and expanded with the end's name.
                    if (ae.OppositeEnd.Ordering==OrderingKind.Ordered)
                    {
                        sld.OrderColumn = new ColumnReference(alias, alias.Table.GetColumn(ExpandName(EcoTaggedValues.ColumnName.GetValue(ae.TaggedValues) + "_O", ae.Name, Config.MaxDbIdentifierLength, Config, ReservedWordColumnSuffix, false)));
                        sld.OrderColumn.Column.SqlType = Int32Mapper.ColumnType(-1);
                        sld.OrderColumn.Column.AllowNull = true;
                    }
                }
                classDef.Features.Add(sld);
            }
        }

        /// <summary>
        /// Reads every class name and discriminator pair from the type table into the given map and
        /// raises highestUsedType to the largest value read. It throws when two different names
        /// share a value among the rows read here, or when a name already in the map appears with a
        /// different value. A repeated pair with the same value is ignored.
        /// </summary>
        private void GetDiscriminatorValuesFromConnection(IDatabase db, System.Collections.Generic.Dictionary<string, Int16> types)
        {
            // exit early if no class needs the discriminator values from the database
            if (m_ClassesThatNeedDisctriminatorFromDb.Count == 0)
                return;


            IQuery query = db.GetQuery();
            try
            {
                // Every identifier is quoted through the config, and the type table name is the
                // expanded effective name.
                query.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SELECT {0}, {1} FROM {2}", Config.QuoteName(ClassNameColumnName), Config.QuoteName(TypeColumnName), Config.QuoteName(EffectiveTypeTableName)));
                query.Open();
                try
                {
                    System.Collections.Generic.Dictionary<Int16, string> discriminatorValues = new System.Collections.Generic.Dictionary<short,string>();
                    while (!query.Eof)
                    {
                        string name = (ClassNameMapper.ColumnToValue(query[0].Value)) as String;
                        Int16 type = (Int16) DiscriminatorMapper.ColumnToValue(query[1].Value);
                        if (!types.ContainsKey(name))
                        {
                            if (discriminatorValues.ContainsKey(type))
                                throw new Exception(string.Format("Duplicate classes ({0} and {1}) in type table for discriminator {2}", discriminatorValues[type], name, type));
                            if (type > highestUsedType)
                                highestUsedType = type;
                            types.Add(name, type);
                            discriminatorValues[type]=name;
                        }
                        else
                            if (types[name] != type)
                            throw new Exception(string.Format("Duplicate entry for class {0} in type table", name));

                        query.Next();
                    }
                }
                finally
                {
                    // The query is closed and released in nested finally blocks, so it is returned
                    // to the database even when a row check throws.
                    query.Close();
                }
            }
            finally
            {
                db.ReleaseQuery(query);
            }
        }

        public IClass RootClass
        {
            get { return m_RootClass; }
        }
        
        private IEcoTypeSystem m_typeSystem = null;

        /// <summary>
        /// Rebuilds the whole mapping for the type system and config, so one instance can be
        /// initialized repeatedly. A null config throws. A missing or empty type system is recorded
        /// as an error and ends the call early. addMissingTypes assigns fresh discriminator values
        /// to classes that don't have one yet.
        /// </summary>
        public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, Eco.Persistence.Configuration.SqlDatabaseConfig config, bool addMissingTypes)
        {
            if (config == null)
				throw new ArgumentNullException("config");
            // Every collection and flag from an earlier run is reset here. Otherwise stale values
            // and renames would reach the type table through the Post* methods.
            highestUsedType = -1;
            types = new System.Collections.Generic.Dictionary<string, Int16>();
            updatedDiscriminators.Clear();
            newDiscriminators.Clear();
            m_ClassesWithoutDiscriminator = new System.Collections.Generic.Dictionary<string, IClass>();
            m_HasDiscriminatorlessClasses = false;
            m_HasClassesWithExplicitPrimaryKey = false;

            m_config = config;
            m_MapperDictionary = config.PersistenceMappers.GetMapperDictionary();
            m_mappingDefinition = new ORMappingDefinition();

            m_UseTimeStampTable = Config.UseTimestampTable;
            m_UseTimeStampColumn = Config.UseTimestampColumn;

            m_ClassesThatNeedDisctriminatorFromDb = new System.Collections.Generic.Dictionary<string, IClass>();

            this.m_typeSystem = typeSystem;
            if (typeSystem == null)
                this.m_mappingDefinition.Error(PersistenceStringRes.NoTypeSystem);
            else
                if (typeSystem.AllClasses.Count == 0)
                    this.m_mappingDefinition.Error(PersistenceStringRes.TypeSystemHasNoClasses);
            if (this.m_mappingDefinition.HasErrors)
                return;

            if (typeSystem.AllClasses.Count > 0)
				m_RootClass = typeSystem.AllClasses[0];

            // This classification runs before either pass because GetTableMapping and pass 1 read
            // the flags it sets. Abstract classes in Default mode never need a stored value.
            foreach (IClass c in typeSystem.AllClasses)
            {
                DiscriminatorMode dm = GetDiscriminatorModeForClass(c);
                if (dm == DiscriminatorMode.Default)
                {
                    if (!c.IsAbstract)
                        m_ClassesThatNeedDisctriminatorFromDb[c.Name] = c;
                }
                else if (dm == DiscriminatorMode.None)
                {
                    m_HasDiscriminatorlessClasses = true;
                    m_ClassesWithoutDiscriminator[c.Name] = c;
                }
                else
                {
                    // custom discriminator
                }

                string primaryKey = c.TaggedValues.ValueForTag(EcoTaggedValues.PrimaryKey.Tag, "");
                if (primaryKey != "" && primaryKey != "<NONE>")
                    this.m_HasClassesWithExplicitPrimaryKey = true;
            }
            // The type table is read only when a database is given and some class needs a stored
            // value. The database must already be connected. Without a database, types stays empty
            // and pass 2 records no table-based values.
            if (db != null && m_ClassesThatNeedDisctriminatorFromDb.Count > 0)
            {
                if (!db.Connected)
                    throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sConnectionNotOpen);
                try
                {
                    GetDiscriminatorValuesFromConnection(db, this.types);
                }
                catch (Exception x)
                {
                    // Wraps any read failure in an InvalidOperationException that lists the
                    // classes needing values. The list stops with '...' once the message passes
                    // 200 characters, and the original message is appended.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("Failed to read discriminators from database, required for classes: ");
                    bool f = true;
                    foreach (IClass cd in m_ClassesThatNeedDisctriminatorFromDb.Values)
                    {
                        if (!f)
                            sb.Append(", ");
                        sb.Append(cd.Name);
                        f = false;
                        if (sb.Length > 200)
                        {
                            sb.Append("...");
                            break;
                        }
                    }
                    sb.AppendLine();
                    sb.AppendLine(x.Message);
                    throw new InvalidOperationException(sb.ToString(), x);
                }
            }

            if (!this.m_mappingDefinition.HasErrors)
            {
                // Pass 1 runs over classes in AllClasses order. Only persistent classes of this
                // builder's Database are included, and a persistent class with a non-persistent
                // superclass is reported instead of mapped.
                for (int i = 0; i < typeSystem.AllClasses.Count; i++)
                {
                    // only persistent classes from current database
                    if (typeSystem.AllClasses[i].Persistent
                        && EcoTaggedValues.DatabaseName.GetValue(typeSystem.AllClasses[i].TaggedValues) == this.Database)
                    {
                        if (typeSystem.AllClasses[i].SuperClass != null && !typeSystem.AllClasses[i].SuperClass.Persistent)
                            m_mappingDefinition.Error(
                                PersistenceStringRes.sSuperclassIsNotPersistent(
                                    typeSystem.AllClasses[i].Name,
                                    typeSystem.AllClasses[i].SuperClass.Name));
                        else
                            m_mappingDefinition.Classes.Add(
                                BuildMappingForClassPass1(typeSystem.AllClasses[i]));
                    }
                }

                // The first class of AllClasses must have a definition, or the mapping is reported
                // as having a non-persistent root.
                ClassDefinition cde = m_mappingDefinition.Classes[typeSystem.AllClasses[0].Name];
                if (cde == null)
                    m_mappingDefinition.Error(PersistenceStringRes.sRootclassIsNotPersistent);

                // add the default discriminator to the root class unless some classes are without discriminator
                if (!m_HasDiscriminatorlessClasses && cde != null)
                {
                    // The default discriminator is added to the root before pass 2, so every class
                    // in Default mode finds it through FindDiscriminator instead of creating its
                    // own.
                    var tod = new DiscriminatorDef();
                    tod.Name = TypeDiscriminatorName;
                    tod.Signature = TypeDiscriminatorSignature;
                    cde.Discriminators.Add(tod);
                }

                if (!this.m_mappingDefinition.HasErrors)
                {
                    // Pass 2 needs every definition from pass 1, because it looks up superclass
                    // definitions, link targets and primary keys across the whole mapping.
                    for (int i = 0; i < typeSystem.AllClasses.Count; i++)
                        if (typeSystem.AllClasses[i].Persistent && EcoTaggedValues.DatabaseName.GetValue(typeSystem.AllClasses[i].TaggedValues) == this.Database)
                            this.BuildMappingForClassPass2(m_mappingDefinition.Classes[typeSystem.AllClasses[i].Name], typeSystem.AllClasses[i]);
                }
            }
            if (addMissingTypes && !this.m_mappingDefinition.HasErrors)
                EnsureTypesForAllClasses();
        }

        /// <summary>
        /// Gives each concrete Default-mode class with no known value the next number after
        /// highestUsedType, and records it as new. Example: if the table held 0 to 4, two new
        /// classes get 5 and 6 in Mapping.Classes order.
        /// </summary>
        private void EnsureTypesForAllClasses()
        {
            this.newDiscriminators.Clear();
            foreach (ClassDefinition cd in this.Mapping.Classes)
            {
                if (!types.ContainsKey(cd.Name)
                    && !this.m_ClassesWithoutDiscriminator.ContainsKey(cd.Name)
                    && m_ClassesThatNeedDisctriminatorFromDb.ContainsKey(cd.Name))
                {
                    this.highestUsedType++;
                    Int16 discriminatorValue = (Int16)this.highestUsedType;
                    this.types.Add(cd.Name, discriminatorValue);
                    DiscriminatorValue dv = new DiscriminatorValue();
                    // The value is attached to the default discriminator by name.
                    dv.Discriminator = ORMappingDefinition.FindDiscriminator(cd, this.TypeDiscriminatorName);
                    dv.Value = discriminatorValue.ToString(CultureInfo.InvariantCulture);
                    dv.IsFinal = false;
                    dv.Class_ = cd;
                    cd.DiscriminatorValues.Add(dv);
                    this.newDiscriminators.Add(dv);
                }
            }
        }

        /// <summary>
        /// First updates the class name for each renamed value, then inserts each new value. Both
        /// statements use the named parameters DISCVALUE and CLASSNAME, filled through the
        /// discriminator and class name mappers.
        /// </summary>
        private void SaveTypesToDb(IExecQuery execQ, IQuery query, IDatabase db)
        {
            execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = :CLASSNAME WHERE {2} = :DISCVALUE", Config.QuoteName(EffectiveTypeTableName), Config.QuoteName(ClassNameColumnName), Config.QuoteName(TypeColumnName)));
            foreach (Int16 discriminatorValue in this.updatedDiscriminators.Keys)
            {
                DiscriminatorMapper.ValueToParameter(discriminatorValue, execQ.ParamByName("DISCVALUE"));
                ClassNameMapper.ValueToParameter(this.updatedDiscriminators[discriminatorValue], execQ.ParamByName("CLASSNAME"));
                execQ.ExecSql();
            }


            execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}) VALUES (:DISCVALUE, :CLASSNAME)", Config.QuoteName(EffectiveTypeTableName), Config.QuoteName(TypeColumnName), Config.QuoteName(ClassNameColumnName)));
            foreach (DiscriminatorValue dv in this.newDiscriminators)
            {
                // The stored text was formatted with the invariant culture, so parsing it back
                // gives the assigned Int16.
                DiscriminatorMapper.ValueToParameter(Int16.Parse(dv.Value), execQ.ParamByName("DISCVALUE"));
                ClassNameMapper.ValueToParameter(dv.Class_.Name, execQ.ParamByName("CLASSNAME"));
                execQ.ExecSql();
            }
        }


        /// <summary>
        /// Runs after the database schema is created. If the type table exists, it rewrites its
        /// contents from the types map, leaving out new values; otherwise it creates the table and
        /// registers it in the tables table. A second transaction then stores renames and new
        /// values through SaveTypesToDb.
        /// </summary>
        public void PostCreateDb(IDatabase db, Eco.Persistence.Configuration.SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
            if (db == null)
                throw new ArgumentNullException("db");
            if (sqlDatabaseConfig == null)
                throw new ArgumentNullException("sqlDatabaseConfig");
            if (!db.Connected)
                throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sConnectionNotOpen);
            m_config = sqlDatabaseConfig;
            m_MapperDictionary = sqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
            bool tableExists = db.TableExists(EffectiveTypeTableName);
            // A transaction is opened for this first phase only when the table already exists or
            // the config allows metadata changes inside a transaction, and only if none is already
            // active. The wasInTransaction flag records that this method opened it and so must
            // commit or roll back.
            bool mdchange = tableExists || (sqlDatabaseConfig.AllowMetadataChangesInTransaction);
            IExecQuery execQ = null;
            bool wasInTransaction = false;
            if (mdchange && !db.InTransaction)
            {
                db.StartTransaction();
                wasInTransaction = true;
            }

            try
            {
                execQ = db.GetExecQuery();
                // Existing rows are deleted and every known pair is re-inserted. New pairs are
                // skipped here because SaveTypesToDb inserts them later, and inserting them twice
                // would break the table's primary key.
                if (tableExists)
                {
                    // table exists, just remove all values
                    execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0}", Config.QuoteName(EffectiveTypeTableName)));
                    execQ.ExecSql();
                    // write back the known values; new ones are inserted by SaveTypesToDb
                    execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}) VALUES (:DISCVALUE, :CLASSNAME)", Config.QuoteName(EffectiveTypeTableName), Config.QuoteName(TypeColumnName), Config.QuoteName(ClassNameColumnName)));
                    foreach (System.Collections.Generic.KeyValuePair<string, Int16> kv in this.types)
                    {
                        bool isNew = false;
                        foreach (DiscriminatorValue dv in this.newDiscriminators)
                            if (dv.Class_.Name == kv.Key)
                                isNew = true;
                        if (isNew)
                            continue;
                        DiscriminatorMapper.ValueToParameter(kv.Value, execQ.ParamByName("DISCVALUE"));
                        ClassNameMapper.ValueToParameter(kv.Key, execQ.ParamByName("CLASSNAME"));
                        execQ.ExecSql();
                    }
                }
                else
                {
                    // The discriminator column is the primary key. Both columns use the config's
                    // not-null SQL, and the class name column type comes from a length of 255.
                    execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE {0} ({1} {3} {5}, {2} {4} {5}, PRIMARY KEY ({1}))", Config.QuoteName(EffectiveTypeTableName), Config.QuoteName(TypeColumnName), Config.QuoteName(ClassNameColumnName), DiscriminatorMapper.ColumnType(-1), ClassNameMapper.ColumnType(255), sqlDatabaseConfig.SQLforNotNull));
                    execQ.ExecSql();
                    // Records the type table's quoted name as a string literal in the tables
                    // table.
                    execQ.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}) VALUES ('{2}')", Config.QuoteName(this.EffectiveTablesTableName), Config.QuoteName(TablesColumnName), Config.QuoteName(EffectiveTypeTableName)));
                    execQ.ExecSql();
                }
                if (wasInTransaction)
                    db.Commit();
            }
            catch (Exception)
            {
                if (wasInTransaction)
                    db.RollBack();
                // Rolls back only a transaction this method opened, then rethrows so the caller
                // sees the original failure.
                throw;
            }
            finally
            {
                db.ReleaseExecQuery(execQ);
            }


            // Store all discriminator values
            IQuery query = null;
            // The second phase opens its own transaction only when none is active.
            wasInTransaction = !db.InTransaction;
            if (wasInTransaction)
                db.StartTransaction();
            try
            {
                execQ = db.GetExecQuery();
                query = db.GetQuery();
                SaveTypesToDb(execQ, query, db);
                if (wasInTransaction)
                    db.Commit();
            }
            catch
            {
                if (wasInTransaction)
                    db.RollBack();
                throw;
            }
            finally
            {
                db.ReleaseExecQuery(execQ);
                db.ReleaseQuery(query);
            }
        }


        public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {

        }


        /// <summary>
        /// Runs after schema evolution. It merges the type table's current rows into types, which
        /// throws on conflicting entries, then writes renames and new values in a transaction it
        /// opens only if none is active. The read is skipped when Initialize found no class needing
        /// stored values.
        /// </summary>
        public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
            if (db == null)
                throw new ArgumentNullException("db");
            if (!db.Connected)
                throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sConnectionNotOpen);
            GetDiscriminatorValuesFromConnection(db, types);

                IExecQuery execQ = null;
                IQuery query = null;
                bool wasInTransaction = !db.InTransaction;
                if (wasInTransaction)
                    db.StartTransaction();
                try
                {
                    execQ = db.GetExecQuery();
                    query = db.GetQuery();
                    SaveTypesToDb(execQ, query, db);
                    if (wasInTransaction)
                        db.Commit();
                }
                catch
                {
                    if (wasInTransaction)
                        db.RollBack();
                    throw;
                }
                finally
                {
                    db.ReleaseExecQuery(execQ);
                    db.ReleaseQuery(query);
                }
            
        }

        /// <summary>
        /// Appends one INSERT statement per new discriminator value, with the value inlined as a
        /// number and the class name inlined inside single quotes. Only newDiscriminators entries
        /// are scripted.
        /// </summary>
        public void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, System.Collections.Generic.IList<string> script)
        {
           foreach (DiscriminatorValue dv in this.newDiscriminators)
                script.Add(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}) VALUES ({3}, '{4}')",
                                         sqlDatabaseConfig.QuoteName(EffectiveTypeTableName),
                                         sqlDatabaseConfig.QuoteName(TypeColumnName),
                                         sqlDatabaseConfig.QuoteName(ClassNameColumnName),
                                         dv.Value, dv.Class_.Name));
        }

        public System.Collections.Generic.IList<string> SystemTableNames(Eco.Persistence.Configuration.SqlDatabaseConfig config)
        {
            // Stores the config first because EffectiveTypeTableName needs it to expand the name.
            // The result always holds exactly that one name.
            m_config = config;
            System.Collections.Generic.IList<string> res = new System.Collections.Generic.List<string>();
            res.Add(this.EffectiveTypeTableName);
            return res;
        }
    }
}
