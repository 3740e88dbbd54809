/*
 * Turns an ORMappingDefinition into an XML document whose ORMapping root holds one ClassDef
 * element per class and then one Database element per database. The XmlDocument builder does all
 * the work; the file and string methods call it and differ only in where the result is saved. Each
 * Generate method creates an element, sets attributes from its definition, has the next-level
 * method fill its children, and appends the finished element to the parent it was given. Child
 * order therefore follows the order of the source collections. Optional flags are written only
 * when set, while the column and index attributes are always written.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using ORMappingString=System.String;

namespace Eco.Persistence.ORMapping
{
	/// <summary>
	/// Generates XML dataabase mapping files from a <see cref="ORMappingDefinition"/>.
	/// </summary>
	public sealed class ORMappingXmlGenerator
	{
		/// <summary>
		/// The attribute is created by the owning document because XmlDocument only accepts nodes
		/// it created; appending puts it after earlier attributes, so attributes appear in call
		/// order.
		/// </summary>
		static private void SetAttribute(XmlNode node, XmlDocument doc, string attributeName, string value)
		{
			XmlAttribute attr = doc.CreateAttribute(attributeName);
			attr.Value = value;
			node.Attributes.Append(attr);
		}

		/// <summary>
		/// Puts ", " before every entry except when nothing has been written yet: ["A","B","C"]
		/// gives "A, B, C" and an empty list gives "". The test is on the buffer length, so a
		/// leading empty entry gets no separator: ["", "B"] gives "B".
		/// </summary>
		static private ORMappingString CommaSeparate(System.Collections.Generic.IList<ORMappingString> s)
		{
			StringBuilder csv = new StringBuilder();
			for(int i = 0; i < s.Count; i++)
			{
				if(csv.Length != 0)
					csv.Append(", ");
				csv.Append(s[i]);
			}
			return csv.ToString();
		}

		/// <summary>
		/// Same joining rule as the string-list overload, applied to each column's Name.
		/// </summary>
		static private ORMappingString CommaSeparate(ColumnCollection columns)
		{
			StringBuilder csv = new StringBuilder();
			for(int i = 0; i < columns.Count; i++)
			{
				if(csv.Length != 0)
					csv.Append(", ");
				csv.Append(columns[i].Name);
			}
			return csv.ToString();
		}

		/// <summary>
		/// Generates a XML database mapping file from a db_abstraction_mapping.
		/// </summary>
		/// <param name="mapping">The X_mapping that should be generated to file.</param>
		/// <param name="fileName">The name of the file to which the generated mapping should be written.</param>
		public void GenerateMappingXml(ORMappingDefinition mapping, ORMappingString fileName)
		{
			// The document is fully built before the file is opened, so a null mapping throws
			// without creating or touching the file.
			System.Xml.XmlDocument doc = GenerateMappingXml(mapping);
			XmlTextWriter xtw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
			xtw.Formatting = Formatting.Indented;
			// The finally block closes the writer even when Save throws, so the file handle is
			// released on failure.
			try
			{
				doc.Save(xtw);
			}
			finally
			{
				xtw.Close();
			}
		}

		/// <summary>
		/// Generates a XML database mapping document from a db_abstraction_mapping.
		/// </summary>
		/// <param name="mapping">The X_mapping that should be generated to file.</param>
		/// <returns>An xml document containing the given db_abstraction_mapping.</returns>
		public ORMappingString GenerateMappingXmlString(ORMappingDefinition mapping)
		{
			System.Xml.XmlDocument doc = GenerateMappingXml(mapping);
			// Save writes the XML declaration using the writer's Encoding, so the string's
			// declared encoding comes from this writer rather than from the document.
			System.IO.StringWriter writer = new Utf8StringWriter();
			doc.Save(writer);
			return writer.GetStringBuilder().ToString();
		}

		/// <summary>
		/// Generates a XML database mapping document from a db_abstraction_mapping.
		/// </summary>
		/// <param name="mapping">The X_mapping that should be generated to file.</param>
		/// <returns>An xml document containing the given db_abstraction_mapping.</returns>
		public XmlDocument GenerateMappingXml(ORMappingDefinition mapping)
		{
			// Rejected before any element is created, so callers never get a partial document.
			if(mapping == null)
				throw new ArgumentNullException("mapping");
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateElement("ORMapping");
			doc.AppendChild(root);
			// Every class is emitted before any database, so ClassDef elements always precede
			// Database elements under the root.
			foreach(ClassDefinition classDef in mapping.Classes)
				GenerateClassMapping(classDef, doc, root);
			foreach(DatabaseDefinition dbDef in mapping.Databases)
				GenerateDatabaseMapping(dbDef, doc, root);
			return doc;
		}

		/// <summary>
		/// Child order is aliases, keys, discriminator definitions, discriminator values, then
		/// features. A feature that is neither an AttributeDefinition nor a SingleLinkDefinition
		/// produces no element. The ClassDef is appended to the parent only after all its children
		/// are added.
		/// </summary>
		private void GenerateClassMapping(ClassDefinition c, XmlDocument doc, XmlNode parent)
		{
			XmlNode node = doc.CreateElement("ClassDef");
			SetAttribute(node, doc, "Name", c.Name);
			// The Database attribute is left out when the class has no database or its name is
			// empty.
			if(c.Database != null && c.Database.Name.Length > 0)
				SetAttribute(node, doc, "Database", c.Database.Name);
			if(c.SuperClass!=null)
				SetAttribute(node, doc, "SuperClass", c.SuperClass.Name);
			foreach(AliasDefinition alias in c.Aliases)
				GenerateAliasMapping(alias, doc, node);
			foreach(KeyDefinition key in c.Keys)
				GenerateKeyDef(key, doc, node);
			foreach(DiscriminatorDef discr in c.Discriminators)
				GenerateDiscriminatorDef(discr, doc, node);
			foreach(DiscriminatorValue dv in c.DiscriminatorValues)
				GenerateDiscriminatorValue(dv, doc, node);
			foreach(StructuralFeatureDefinition fd in c.Features)
			{
				if(fd is AttributeDefinition)
					GenerateAttributeDefinition(fd as AttributeDefinition, doc, node);
				else if (fd is SingleLinkDefinition)
					GenerateSingleLinkDefinition(fd as SingleLinkDefinition, doc, node);
			}
			parent.AppendChild(node);
		}

		private void GenerateAliasMapping(AliasDefinition a, XmlDocument doc, XmlNode parent)
		{
			XmlNode node = doc.CreateElement("AliasDef");
			SetAttribute(node, doc, "Name", a.Name);
			// The Database attribute is left out when the table's database name is null or empty;
			// Table is always written.
			if(a.Table.Database.Name != null && a.Table.Database.Name.Length > 0)
				SetAttribute(node, doc, "Database", a.Table.Database.Name);
			SetAttribute(node, doc, "Table", a.Table.Name);
			// Always written, as "True" or "False" from bool.ToString.
			SetAttribute(node, doc, "ExtentRequiresDiscriminator", a.ExtentRequiresDiscriminator.ToString());
			// Only the presence of start and stop time columns is recorded, as "True"; the column
			// names are not written here.
			if(a.StartTimeColumn!=null)
				SetAttribute(node, doc, "ContainsStartTime", true.ToString());
			if(a.StopTimeColumn!=null)
				SetAttribute(node, doc, "ContainsStopTime", true.ToString());
			if(a.IsMainAlias)
				SetAttribute(node, doc, "IsMainAlias", true.ToString());
			foreach(KeyImplementation key in a.Keys)
				GenerateKeyImpl(key, doc, node);
			foreach(DiscriminatorImplementation discr in a.Discriminators)
				GenerateDiscriminatorImpl(discr, doc, node);
			parent.AppendChild(node);
		}

		/// <summary>
		/// IsAutoInc is written only when true. Children come in a fixed order: all KeyColumn
		/// elements, then DiscriminatorColumn, then ConstantColumn.
		/// </summary>
		private void GenerateKeyImpl(KeyImplementation k, XmlDocument doc, XmlNode parent)
		{
			XmlNode keyImpl = doc.CreateElement("KeyImpl");
			SetAttribute(keyImpl, doc, "Name", k.Key.Name) ;
			if(k.AutoInc)
				SetAttribute(keyImpl, doc, "IsAutoInc", k.AutoInc.ToString());
			foreach(ColumnReference column in k.KeyColumns)
			{
				XmlNode columnRefNode = doc.CreateElement("KeyColumn");
				// Key columns are referenced indirectly, so the name is read through the
				// reference's Column.
				SetAttribute(columnRefNode, doc, "Name", column.Column.Name);
				keyImpl.AppendChild(columnRefNode);
			}
			foreach(ColumnDefinition column in k.DiscriminatorColumns)
			{
				XmlNode columnRefNode = doc.CreateElement("DiscriminatorColumn");
				SetAttribute(columnRefNode, doc, "Name", column.Name);
				keyImpl.AppendChild(columnRefNode);
			}
			foreach(ConstantColumnDefinition column in k.ConstantColumns)
			{
				XmlNode columnConstNode = doc.CreateElement("ConstantColumn");
				// Each constant column records its column name, the fixed value and a signature as
				// three attributes of one element.
				SetAttribute(columnConstNode, doc, "Column", column.ColumnRef.Column.Name);
				SetAttribute(columnConstNode, doc, "Value", column.Value);
				SetAttribute(columnConstNode, doc, "Signature", column.Signature);
				keyImpl.AppendChild(columnConstNode);
			}
			parent.AppendChild(keyImpl);
		}

		private void GenerateDiscriminatorDef(DiscriminatorDef discr, XmlDocument doc, XmlNode parent)
		{
			XmlNode discrDef = doc.CreateElement("DiscriminatorDef");
			SetAttribute(discrDef, doc, "Name", discr.Name);
			SetAttribute(discrDef, doc, "Signature", discr.Signature);
			parent.AppendChild(discrDef);
		}

		/// <summary>
		/// The Name attribute is the referenced discriminator's name, which ties this value to a
		/// DiscriminatorDef; IsFinal is written only when true.
		/// </summary>
		private void GenerateDiscriminatorValue(DiscriminatorValue dv, XmlDocument doc, XmlNode parent)
		{
			XmlNode discrDef = doc.CreateElement("DiscriminatorValue");
			SetAttribute(discrDef, doc, "Name", dv.Discriminator.Name);
			SetAttribute(discrDef, doc, "Value", dv.Value);
			if(dv.IsFinal)
				SetAttribute(discrDef, doc, "IsFinal", true.ToString());
			parent.AppendChild(discrDef);
		}

		/// <summary>
		/// Links a discriminator to the table column holding it, both by name.
		/// </summary>
		private void GenerateDiscriminatorImpl(DiscriminatorImplementation discr, XmlDocument doc, XmlNode parent)
		{
			XmlNode discrImpl = doc.CreateElement("DiscriminatorImpl");
			SetAttribute(discrImpl, doc, "Name", discr.Discriminator.Name);
			SetAttribute(discrImpl, doc, "Column", discr.ColumnRef.Column.Name);
			parent.AppendChild(discrImpl);
		}

		private void GenerateAttributeDefinition(AttributeDefinition a, XmlDocument doc, XmlNode parent)
		{
			XmlNode node = doc.CreateElement("AttributeDef");
			SetAttribute(node, doc, "Name", a.Name);
			SetAttribute(node, doc, "Alias", a.Alias.Name);
			// Columns are joined with the ColumnCollection overload, e.g. columns First and Last
			// give "First, Last".
			SetAttribute(node, doc, "Columns", CommaSeparate(a.Columns));
			// AttributeMapper is omitted when null or empty; IsPseudo only when true.
			if(a.AttributeMapper!=null && a.AttributeMapper.Length>0)
				SetAttribute(node, doc, "AttributeMapper", a.AttributeMapper);
			if(a.Pseudo)
				SetAttribute(node, doc, "IsPseudo", a.Pseudo.ToString());
			parent.AppendChild(node);
		}

		private void GenerateSingleLinkDefinition(SingleLinkDefinition s, XmlDocument doc, XmlNode parent)
		{
			XmlNode node = doc.CreateElement("SingleLinkDef");
			SetAttribute(node, doc, "Name", s.Name);
			SetAttribute(node, doc, "Alias", s.Alias.Name);
			SetAttribute(node, doc, "Columns", CommaSeparate(s.Columns));
			// Key is written as "end.key". With a resolved OtherEnd named Person whose key is Id
			// it reads "Person.Id"; without one, the stored OtherEndName and KeyName strings are
			// joined the same way.
			if(s.OtherEnd == null)
				SetAttribute(node, doc, "Key", s.OtherEndName + "." + s.KeyName);
			else
				SetAttribute(node, doc, "Key", s.OtherEnd.Name + "." + s.Key.Name);
			// OrderColumn, IsConstrained and Mandatory each appear only when present or true.
			if(s.OrderColumn != null)
				SetAttribute(node, doc, "OrderColumn", s.OrderColumn.Column.Name);
			if(s.IsConstrained)
				SetAttribute(node, doc, "IsConstrained", s.IsConstrained.ToString());
			if(s.Mandatory)
				SetAttribute(node, doc, "Mandatory", s.Mandatory.ToString());
			parent.AppendChild(node);
		}

		private void GenerateKeyDef(KeyDefinition k, XmlDocument doc, XmlNode parent)
		{
			XmlNode node = doc.CreateElement("KeyDef");
			SetAttribute(node, doc, "Name", k.Name);
			// The signature list is joined with the string-list overload, e.g. ["String","Int32"]
			// gives "String, Int32".
			SetAttribute(node, doc, "Signature", CommaSeparate(k.Signature));
			if(k.IsId)
				SetAttribute(node, doc, "IsId", true.ToString());
			// KeyMapper is always written, unlike IsId, which appears only when true.
			SetAttribute(node, doc, "KeyMapper", k.KeyMapperName);
			parent.AppendChild(node);
		}

		private void GenerateDatabaseMapping(DatabaseDefinition db, XmlDocument doc, XmlNode parent)
		{
			XmlNode nodeDB = doc.CreateElement("Database");
			SetAttribute(nodeDB, doc, "Name", db.Name);

			foreach(TableDefinition table in db.Tables)
				GenerateTableMapping(table, doc, nodeDB);
			
			parent.AppendChild(nodeDB);
		}

		/// <summary>
		/// Table children are all columns first, then indices, then foreign keys.
		/// </summary>
		private void GenerateTableMapping(TableDefinition table, XmlDocument doc, XmlNode parent)
		{
			XmlNode nodeTable = doc.CreateElement("Table");
			SetAttribute(nodeTable, doc, "Name", table.Name);

			foreach(ColumnDefinition c in table.Columns)
				GenerateColumnMapping(c, doc, nodeTable);

			foreach(IndexDefinition ix in table.Indices)
				GenerateIndexMapping(ix, doc, nodeTable);
			foreach(ForeignKeyDefinition fk in table.ForeignKeys)
				GenerateFKMapping(fk, doc, nodeTable);

			parent.AppendChild(nodeTable);
		}

		/// <summary>
		/// Every column attribute is always written. Booleans become "True" or "False", and Length,
		/// Scale and Precision are written through ToString.
		/// </summary>
		private void GenerateColumnMapping(ColumnDefinition col, XmlDocument doc, XmlNode parent)
		{
			XmlNode nodeCol = doc.CreateElement("Column");

			SetAttribute(nodeCol, doc, "Name", col.Name);
			SetAttribute(nodeCol, doc, "AllowNULL", col.AllowNull.ToString());
			SetAttribute(nodeCol, doc, "Type", col.SqlType);
			SetAttribute(nodeCol, doc, "Length", col.Length.ToString());
			SetAttribute(nodeCol, doc, "Scale", col.Scale.ToString());
			SetAttribute(nodeCol, doc, "Precision", col.Precision.ToString());
			SetAttribute(nodeCol, doc, "DefaultValue", col.DefaultValue);

			parent.AppendChild(nodeCol);
		}

		private void GenerateIndexMapping(IndexDefinition ix, XmlDocument doc, XmlNode parent)
		{
			XmlNode nodeIndex = doc.CreateElement("Index");

			SetAttribute(nodeIndex, doc, "Name", ix.Name);
			SetAttribute(nodeIndex, doc, "Columns", ix.Columns.CommaList());
			SetAttribute(nodeIndex, doc, "IsUnique", ix.IsUnique.ToString());
			// The stored flag is inverted, so an index with IsCaseInsensitive true is written as
			// IsCaseSensitive="False".
			SetAttribute(nodeIndex, doc, "IsCaseSensitive", (!ix.IsCaseInsensitive).ToString());
			SetAttribute(nodeIndex, doc, "IsPrimary", ix.IsPrimary.ToString());
			SetAttribute(nodeIndex, doc, "IsDescending", ix.IsDescending.ToString());
			SetAttribute(nodeIndex, doc, "IsFilteredOnNotNull", ix.IsFilteredOnNotNull.ToString());

			parent.AppendChild(nodeIndex);
		}

		private void GenerateFKMapping(ForeignKeyDefinition fk, XmlDocument doc, XmlNode parent)
		{
			XmlNode fkNode = doc.CreateElement("ForeignKey");

			SetAttribute(fkNode, doc, "Name", fk.Name);
			SetAttribute(fkNode, doc, "Columns", fk.OwnColumns.CommaList());
			// The referenced table name comes from the first foreign column only, so
			// ForeignColumns must hold at least one entry.
			SetAttribute(fkNode, doc, "Table", fk.ForeignColumns[0].Table.Name);
			SetAttribute(fkNode, doc, "ForeignColumns", fk.ForeignColumns.CommaList());

			parent.AppendChild(fkNode);
		}
	}
	
}
