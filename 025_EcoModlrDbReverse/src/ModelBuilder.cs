/*
 * Builds Eco model elements (classes, attributes, associations, association classes and schema
 * packages) from reflected database tables so that the model maps onto the existing schema. Each
 * public entry point first calls CommonInit, which stores the target package, config and
 * reflector, records the selected tables and builds lookups from column type strings to
 * single-column persistence mappers. ConvertTables then creates one class per table and fills
 * classDictionary. ConvertLinkTables, ConvertColumns and AddAssociation all read classDictionary
 * to find participants, so ConvertTables must run before them. Column types are resolved to
 * mappers through ResolveMapping, and columns that resolve to no mapper are gathered in
 * MissingColumnMappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Eco.Persistence.Configuration;
using Eco.Persistence;
using Eco.UmlRt;
using static Eco.UmlRt.UmlTaggedValues;
using Eco.ObjectRepresentation;

namespace Eco.Modlr.DbReverse
{
    public class ModelBuilder
    {
        /// <summary>
        /// Service provider of the root package; it is passed to every model element this class
        /// constructs.
        /// </summary>
        IEcoServiceProvider sp = null;
        Package rootPackage = null;
        SqlDatabaseConfig config = null;
        DbReflector reflector = null;
        /// <summary>
        /// When true, ForceDbName writes the name tag for every element, not only for those whose
        /// generated database name would differ.
        /// </summary>
        bool forceDbNames = false;

        /// <summary>
        /// Maps each converted table to its class. It is filled by ConvertTables, or by
        /// CreateAssociationFromClassesAndColumns with existing classes, and is read to resolve
        /// association participants.
        /// </summary>
        Dictionary<Table, Class> classDictionary = new Dictionary<Table, Class>();//För association
        /// <summary>
        /// Schema-named sub-packages created by EnsuredPackage, reused so that all tables of one
        /// schema share a single package.
        /// </summary>
        Dictionary<string, Package> packages = new Dictionary<string, Package>();
        /// <summary>
        /// Used as a set of the tables to convert; each key is its own value.
        /// </summary>
        Dictionary<Table, Table> selectedTables = new Dictionary<Table, Table>();

        public ModelBuilder()
        {

        }

        /// <summary>
        /// Maps an upper-case column type, as returned by a mapper's ColumnType(-1), to the mapper
        /// chosen for it.
        /// </summary>
        Dictionary<string, ISingleColumnAttributemapping> mappingDictionary = new Dictionary<string, ISingleColumnAttributemapping>();
        /// <summary>
        /// Maps a mapper instance to the name of its definition in the config, which is written to
        /// the PMapperName tag.
        /// </summary>
        Dictionary<ISingleColumnAttributemapping, string> reverseMappingDictionary = new Dictionary<ISingleColumnAttributemapping, string>();
        /// <summary>
        /// Distinct descriptions of column types that no mapper matched, each keyed and valued by
        /// the same text; reset by each CommonInit.
        /// </summary>
        public Dictionary<string, string> MissingColumnMappings { get; private set; }
        /// <summary>
        /// Makes a class for the table of col and gives it attributes, treating col as the sole
        /// primary key.
        /// </summary>
        public void CreateClassFromTable(Database db, Package package, SqlDatabaseConfig sqlDatabaseConfig, DbReflector reflector, Column col, bool forceTableColumnNames)
        {
            List<Table> selectedTables = new List<Table>();
            selectedTables.Add(col.Table);

            CommonInit(db, package, sqlDatabaseConfig, reflector, selectedTables, forceTableColumnNames);
            ConvertTables();
            // Replaces the reflected table's indexes with one primary-key index holding only col.
            // This happens before ConvertColumns reads table.PrimaryKey.
            col.Table.Indexes.Clear();
            Index index = new Index(col.AsIObject().ServiceProvider);
            index.PrimaryKey = true;
            index.Columns.Add(col);
            col.Table.Indexes.Add(index);
            ConvertColumns();
        }

        /// <summary>
        /// Adds one attribute for column to an existing class; no classes are created here.
        /// </summary>
        public void CreateAttributeFromColumn(Database db, Package package, SqlDatabaseConfig sqlDatabaseConfig, DbReflector reflector, Class theclass, Column column, bool forceTableColumnNames)
        {
            List<Table> selectedTables = new List<Table>();
            selectedTables.Add(column.Table);

            CommonInit(db, package, sqlDatabaseConfig, reflector, selectedTables, forceTableColumnNames);
            AddAttributeFromColumn(theclass, column);
        }

        /// <summary>
        /// Links two existing classes through column1 (the referencing column) and column2 (the
        /// referenced one).
        /// </summary>
        public void CreateAssociationFromClassesAndColumns(Database db, Package package, SqlDatabaseConfig sqlDatabaseConfig, DbReflector reflector, Class theclass1, Column column1, Class theclass2, Column column2, bool forceTableColumnNames)
        {
            List<Table> selectedTables = new List<Table>();
            selectedTables.Add(column1.Table);
            if (!selectedTables.Contains(column2.Table))
                selectedTables.Add(column2.Table);
            CommonInit(db, package, sqlDatabaseConfig, reflector, selectedTables, forceTableColumnNames);

            List<Column> targetCols = new List<Column>();
            List<Column> sourceCols = new List<Column>();
            targetCols.Add(column2);
            sourceCols.Add(column1);

            // Replaces the table-to-class map with just the two given classes so that
            // AddAssociation resolves participants to them. When both columns share a table,
            // theclass1 is used for both ends.
            classDictionary.Clear();
            classDictionary.Add(column1.Table, theclass1);
            if (!classDictionary.ContainsKey(column2.Table))
                classDictionary.Add(column2.Table, theclass2);

            // The foreign key name kept on the many end is the two column names joined, e.g.
            // OrderId and Id give OrderIdId.
            AddAssociation(sourceCols, targetCols, column1.Name + column2.Name);
        }

        /// <summary>
        /// Rebuilds the whole model under rootPackage from the selected tables.
        /// </summary>
        public void BuildModel(Database db, Package rootPackage, SqlDatabaseConfig config, DbReflector reflector, List<Table> selectedTables, bool forceTableColumnNames)
        {
            CommonInit(db, rootPackage, config, reflector, selectedTables, forceTableColumnNames);


            // Deletes owned elements one at a time from index 0 until none remain. The packages
            // map is cleared as well, so EnsuredPackage does not hand back deleted packages.
            while (this.rootPackage.OwnedElement.Count > 0)
                this.rootPackage.OwnedElement[0].AsIObject().Delete();
            packages.Clear();


            // Classes must exist before link tables and columns are converted, because both steps
            // look classes up in classDictionary.
            ConvertTables();
            ConvertLinkTables();
            ConvertColumns();
        }

        void CommonInit(Database db, Package rootPackage, SqlDatabaseConfig config, DbReflector reflector, List<Table> selectedTables, bool forceTableColumnNames)
        {
            forceDbNames = forceTableColumnNames;
            this.selectedTables.Clear();
            foreach (Table t in selectedTables)
                this.selectedTables[t] = t;


            MissingColumnMappings = new Dictionary<string, string>();
            this.reflector = reflector;
            sp = rootPackage.AsIObject().ServiceProvider;
            this.config = config;

            // Runs after config is assigned, because InitMappers reads config.PersistenceMappers.
            InitMappers();

            this.rootPackage = rootPackage;
            // A package whose name still starts with EcoProject is renamed after the database; any
            // other name is kept.
            if (this.rootPackage.Name.StartsWith("EcoProject"))
                this.rootPackage.Name = db.Name;
            (rootPackage).ORMappingConfigMode = ORMappingConfigMode.All;
            this.rootPackage.SetTaggedValue("Eco.ConnectionString", db.ConnectionString);

        }
        /// <summary>
        /// Instantiates every configured persistence mapper and indexes those that implement
        /// ISingleColumnAttributemapping and report a value type. For example, if two mappers both
        /// report INTEGER and the first implements IDefaultReverseMapping, the first stays in
        /// mappingDictionary; otherwise the later one wins. Each qualifying mapper is still
        /// recorded in reverseMappingDictionary.
        /// </summary>
        void InitMappers()
        {
            foreach (PersistenceMapperDefinition pmapper in config.PersistenceMappers)
            {
                object o = Activator.CreateInstance(pmapper.Mapper);
                ISingleColumnAttributemapping sm = o as ISingleColumnAttributemapping;

                if (sm != null && sm.ValueType() != null)
                {
                    string colType = sm.ColumnType(-1).ToUpper();
                    if (!mappingDictionary.ContainsKey(colType) || !(mappingDictionary[colType] is IDefaultReverseMapping))
                        mappingDictionary[colType] = sm;

                    reverseMappingDictionary[sm] = pmapper.Name;
                }
            }

        }

        /// <summary>
        /// For each selected table that has a primary key, turns foreign keys into associations and
        /// all other columns into attributes, then tags the class with its key columns. Tables
        /// without a key are skipped entirely, and classDictionary must hold a class for every
        /// remaining table.
        /// </summary>
        void ConvertColumns()
        {
            foreach (Table table in selectedTables.Values)
            {
                if (table.PrimaryKey == null || table.SystemTable)
                    continue;

                Class owningClass = classDictionary[table];

                Dictionary<Column, Column> fkColDic = new Dictionary<Column, Column>();

                foreach (ForeignKey fk in table.ForeignKeys)
                {
                    // A link-table foreign key adds only its first source column to the excluded
                    // set; the association itself comes from ConvertLinkTables.
                    if (fk.IsLinkTableFK)
                    {
                        fkColDic[fk.SourceColumns[0]] = fk.SourceColumns[0];
                    }
                    else
                    {
                        var targetTable = fk.TargetColumns[0].Table;
                        // An association is made only when the referenced table is also being
                        // converted, but the FK columns are excluded from the attributes either
                        // way.
                        if (selectedTables.ContainsKey(targetTable))
                        {
                            AddAssociation(fk.SourceColumns, fk.TargetColumns, fk.Name);
                        }
                        foreach (Column fksc in fk.SourceColumns)
                            fkColDic[fksc] = fksc;
                    }
                }

                foreach (Column col in table.Columns)//attributes
                {
                    if (!fkColDic.ContainsKey(col))
                    {
                        AddAttributeFromColumn(owningClass, col);
                    }
                }
                // Builds the PrimaryKey tag from the quoted column names joined by commas, e.g.
                // key columns A and B give ForceQuoteName(A), a comma, then ForceQuoteName(B).
                string pkstr = "";
                foreach (Column col in table.PrimaryKey.Columns)
                {
                    if (pkstr != "")
                        pkstr += ",";
                    pkstr = pkstr + config.ForceQuoteName(col.Name);
                }
                owningClass.SetTaggedValue(EcoTaggedValues.PrimaryKey.Tag, pkstr);

            }
        }
        /// <summary>
        /// Creates a navigable association with two ends. The first end points at the referenced
        /// class and is stored in the source table (Embed True); the second end is the 0..* side on
        /// the referencing class. The first source column decides the first end's multiplicity:
        /// nullable gives 0..1, otherwise 1. sourcecols must not be empty, and both tables must be
        /// in classDictionary.
        /// </summary>
        void AddAssociation(IList<Column> sourcecols, IList<Column> targetcols, string fkName)
        {
            var association = new Association(sp);
            association.Package_ = rootPackage;
            var thisend = new AssociationEnd(sp);
            thisend.IsNavigable = true;
            thisend.Ordering = OrderingKind.Unordered;
            string colType = "";

            // A single-column key names the end after its column. A composite key names the end
            // after the referenced table and lists the source columns, e.g. A and B give the
            // ColumnName tag A,B and a DbSignature of their two ClrType values joined by a comma.
            if (sourcecols.Count == 1)
            {
                thisend.Name = sourcecols[0].Name;
                colType = sourcecols[0].ClrType.Trim();
                ForceDbName(thisend, EcoTaggedValues.ColumnName);
            }
            else
            {
                thisend.Name = targetcols[0].Table.Name;
                string names = "";
                foreach (Column sc in sourcecols)
                {
                    if (names != "")
                    {
                        names += ",";
                        colType += ",";
                    }
                    names += sc.Name.Trim();
                    colType += sc.ClrType.Trim();
                }
                thisend.SetTaggedValue(EcoTaggedValues.ColumnName.Tag, names);
            }
            thisend.SetTaggedValue(EcoTaggedValues.DbSignature.Tag, colType);
            if (sourcecols[0].IsNullable)
                thisend.Multiplicity = "0..1";
            else
                thisend.Multiplicity = "1";

            thisend.SetTaggedValue(EcoTaggedValues.Embed.Tag, "True");
            thisend.SetTaggedValue(EcoTaggedValues.IsConstrained.Tag, "True");
            thisend.Participant = classDictionary[targetcols[0].Table];
            thisend.Association = association;

            var otherend = new AssociationEnd(sp);
            otherend.IsNavigable = true;
            otherend.Ordering = OrderingKind.Unordered;
            // Keeps the foreign key name on the many side of the association.
            otherend.SetTaggedValue("DbReverse.FK", fkName);
            otherend.Multiplicity = "0..*";
            otherend.Participant = classDictionary[sourcecols[0].Table];
            otherend.SetTaggedValue(EcoTaggedValues.Embed.Tag, "False");
            otherend.Association = association;
        }
        /// <summary>
        /// Creates an attribute for col and adds it to class c. The mapper lookup tries the
        /// ColumnType custom info first, then SqlType, then SqlType with VARBINARY read as IMAGE
        /// and NUMERIC as DECIMAL. pos tracks progress so that a failure is rethrown with the last
        /// step as a prefix, e.g. an error after pos = 40 gives a message starting with 40_.
        /// </summary>
        void AddAttributeFromColumn(Class c, Column col)
        {
            int pos = 0;
            try
            {
                var a = new Eco.ModelLayer.Attribute(sp);
                pos = 10;
                a.Name = col.Name;

                ISingleColumnAttributemapping sm = null;
                if (col.CustomInfos != null)
                {
                    // If there are several ColumnType entries, the last one decides the result,
                    // and a last entry with no match leaves sm null.
                    foreach (CustomInfo ci in col.CustomInfos)
                        if (ci.Key == "ColumnType")
                            sm = ResolveMapping(ci.Value.ToUpper(), col);

                }

                pos = 20;

                if (sm == null && col.SqlType != null)
                {
                    string colType = col.SqlType.ToUpper();
                    sm = ResolveMapping(colType, col);
                    if (sm == null)
                    {
                        if (colType == "VARBINARY")
                            colType = "IMAGE";
                        if (colType == "NUMERIC")
                            colType = "DECIMAL";

                        sm = ResolveMapping(colType, col);
                    }
                }

                pos = 30;

                if (sm != null)
                {
                    pos = 40;
                    // The type name comes from the mapper's value type; byte arrays become Blob,
                    // and strings with length -1 become Text below.
                    a.AttributeTypeNullable = sm.ValueType().FullName;
                    if (sm.ValueType() == typeof(Byte[]))
                    {
                        a.AttributeTypeNullable = "Blob";
                    }

                    // If the config maps this value type's full name to a different mapper class,
                    // the attribute names the chosen mapper explicitly through PMapperName.
                    PersistenceMapperDefinition match = config.PersistenceMappers.FindByName(sm.ValueType().FullName);
                    if (match != null)
                    {
                        if (match.Mapper != sm.GetType())
                        {
                            a.SetTaggedValue(EcoTaggedValues.PMapperName.Tag, reverseMappingDictionary[sm]);
                        }

                    }

                    if (sm.ValueType() == typeof(string))
                    {
                        a.SetTaggedValue(EcoTaggedValues.Length.Tag, col.CharacterLength.ToString());
                        if (col.CharacterLength == -1)
                            a.AttributeTypeNullable = "Text";
                    }
                    if (sm is INumericAttributeMapping)
                    {
                        a.SetTaggedValue(EcoTaggedValues.Precision.Tag, col.Precision.ToString());
                        a.SetTaggedValue(EcoTaggedValues.Scale.Tag, col.Scale.ToString());
                    }
                    pos = 50;
                }
                else
                {
                    pos = 60;
                    // Records the unmatched type, e.g. VARCHAR with precision 0, scale 0 and
                    // length 50 gives "VARCHAR p:0 s:0 l50"; repeats collapse into one entry.
                    string key = String.Format("{0} p:{1} s:{2} l{3}", col.SqlType, col.Precision, col.Scale, col.CharacterLength);
                    this.MissingColumnMappings[key] = key;
                    pos = 70;
                    // Falls back to the column's CLR type and the generic mapper.
                    a.AttributeTypeNullable = col.ClrType;
                    if (col.ClrType == typeof(string).ToString())
                        a.SetTaggedValue(EcoTaggedValues.Length.Tag, col.CharacterLength.ToString());
                    pos = 80;
                    a.SetTaggedValue(EcoTaggedValues.PMapperName.Tag, "GenericAttributeMapper");

                }
                pos = 90;
                // Auto-increment and computed columns take their values from the database.
                if (col.IsAutoInc || col.IsCalculated)
                    a.SetTaggedValue(EcoTaggedValues.SaveAction.Tag, "DbAssign");
                pos = 100;
                // Nullable columns allow NULL; a non-nullable primary key column instead gets
                // SaveAction Freeze.
                if (col.IsNullable)
                    a.SetTaggedValue(EcoTaggedValues.AllowNULL.Tag, "True");
                else
                    if (col.Table.PrimaryKey != null && col.Table.PrimaryKey.Columns.Contains(col))
                    a.SetTaggedValue(EcoTaggedValues.SaveAction.Tag, "Freeze");

                pos = 110;
                ForceDbName(a, EcoTaggedValues.ColumnName);

                pos = 120;
                c.Feature.Add(a);
                pos = 130;
            }
            catch (Exception err)
            {
                throw new Exception(pos.ToString() + "_" + err.Message);
            }
        }

        /// <summary>
        /// Finds a mapper for a column type name, returning null when none matches. An exact key in
        /// mappingDictionary wins outright. Otherwise each mapper's generated column type is
        /// compared, ignoring case, with the name plus length, precision and scale; e.g. VARCHAR
        /// with length 50 matches a string mapper whose ColumnType(50) is VARCHAR(50). Once an
        /// IDefaultReverseMapping mapper has matched, later matches don't replace it, and a bare
        /// name match is taken only while nothing has matched yet.
        /// </summary>
        private ISingleColumnAttributemapping ResolveMapping(string coltype, Column col)
        {
            if (mappingDictionary.ContainsKey(coltype))
                return mappingDictionary[coltype];

            ISingleColumnAttributemapping match = null;
            foreach (ISingleColumnAttributemapping pm in mappingDictionary.Values)
            {
                if (pm.ValueType() == typeof(string) || pm.ValueType() == typeof(char))
                    if (String.Compare(pm.ColumnType(col.CharacterLength), String.Format("{0}({1})", coltype, col.CharacterLength), true) == 0)
                    {
                        if (match == null || !(match is IDefaultReverseMapping))
                            match = pm;
                    }

                if (pm is INumericAttributeMapping)
                    if (String.Compare((pm as INumericAttributeMapping).ColumnType(col.Precision, col.Scale), String.Format("{0}({1},{2})", coltype, col.Precision, col.Scale), true) == 0)
                    {
                        if (match == null || !(match is IDefaultReverseMapping))
                            match = pm;
                    }

                if (String.Compare(pm.ColumnType(col.Precision), String.Format("{0}({1},{2})", coltype, col.Precision, col.Scale), true) == 0)
                {
                    if (match == null || !(match is IDefaultReverseMapping))
                        match = pm;
                }

                if (String.Compare(pm.ColumnType(col.Precision), String.Format("{0}({1})", coltype, col.Precision), true) == 0)
                {
                    if (match == null || !(match is IDefaultReverseMapping))
                        match = pm;
                }

                if (match == null && String.Compare(pm.ColumnType(col.Precision), coltype, true) == 0)
                {
                    match = pm;
                }
            }
            return match;
        }

        /// <summary>
        /// Turns each selected link table into an association class. The table's class becomes the
        /// association's class, and every primary key column becomes a 0..* end on the class that
        /// its first foreign key references. A link table is converted only when every such
        /// referenced table has a class.
        /// </summary>
        void ConvertLinkTables()
        {
            foreach (Table table in selectedTables.Values)
            {
                if (table.IsLinkTable && table.PrimaryKey.Columns.All(k => classDictionary.ContainsKey(k.SourceFKs[0].TargetColumns[0].Table)))
                {
                    Class owningClass = classDictionary[table];
                    var association = new Association(sp);
                    association.Package_ = rootPackage;
                    owningClass.Association = association;
                    foreach (Column col in table.PrimaryKey.Columns)
                    {
                        var e = new AssociationEnd(sp);
                        e.IsNavigable = true;
                        e.Ordering = OrderingKind.Unordered;
                        e.Multiplicity = "0..*";
                        association.AssociationEnd.Add(e);
                        var targetTable = col.SourceFKs[0].TargetColumns[0].Table;
                        e.Participant = classDictionary[targetTable];
                        e.Name = col.Name;
                        ForceDbName(e, EcoTaggedValues.ColumnName);

                        // DbSignature holds the key column's CLR type.
                        e.SetTaggedValue(EcoTaggedValues.DbSignature.Tag, col.ClrType);
                    }
                }
            }
        }
        /// <summary>
        /// Creates one class per non-system table and records it in classDictionary. A table with a
        /// schema name gets a TableName tag from the reflector, plus a sub-package named after its
        /// schema when the database has more than one schema. All other classes go into the root
        /// package. Every class gets the Discriminator &lt;NONE&gt;.
        /// </summary>
        void ConvertTables()
        {
            foreach (Table table in selectedTables.Values)
            {
                if (table.SystemTable)
                    continue;

                Class c = new Class(sp);
                bool forcePersistence = false;
                if (table.Schema.Name != "")
                {
                    forcePersistence = true;
                    c.SetTaggedValue(EcoTaggedValues.TableName.Tag, reflector.GenerateFullTableName(table.Schema.Name, table.Name));
                    if (table.Schema.Database.Schemas.Count > 1)
                    {
                        c.Package_ = EnsuredPackage(table.Schema.Name);
                    }
                }
                if (c.Package_ == null)
                    c.Package_ = rootPackage;

                c.Name = table.Name;
                c.SetTaggedValue(EcoTaggedValues.Discriminator.Tag, "<NONE>");

                classDictionary[table] = c;
                // A table with a schema already has its TableName tag set above, so ForceDbName is
                // not applied to it.
                if (!forcePersistence)
                    ForceDbName(c, EcoTaggedValues.TableName);
            }
            // If there are packages with name conflicts add DB to the name
            bool hasNoConflict = true;
            foreach (Package ol in packages.Values)
                foreach (ModelElement me in ol.OwnedElement)
                    if (me.Name == ol.Name)
                        hasNoConflict = false;

            // For example, schema Sales holding a table Sales renames every schema package, so
            // that package becomes SalesDB.
            if (!hasNoConflict)
            {
                foreach (Package ol in packages.Values)
                    ol.Name = ol.Name + "DB";
            }

        }
        /// <summary>
        /// Returns the package for a schema name, creating it under the root package on first use.
        /// </summary>
        Package EnsuredPackage(string name)
        {
            if (packages.ContainsKey(name))
                return packages[name];

            Package p = new Package(sp);
            p.Name = name;
            p.ORMappingConfigMode = ORMappingConfigMode.All;
            p.Package_ = rootPackage;
            packages[name] = p;
            return p;
        }
        /// <summary>
        /// Writes the quoted element name into the given tag when names are forced, or when
        /// Common.ExpandName, given the element's name and the configured identifier length, does
        /// not return that name unchanged. This keeps the real database name in the model.
        /// </summary>
        void ForceDbName(ModelElement me, StringTV tv)
        {
            if (forceDbNames || Common.ExpandName("<Name>", me.Name, config.MaxDbIdentifierLength, config, "<<>>", me is Class) != me.Name)
                me.SetTaggedValue(tv.Tag, config.ForceQuoteName(me.Name));

        }

    }
}
