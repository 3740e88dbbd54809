/*
 * Reads an XML object-relational mapping document into an ORMappingDefinition of databases,
 * tables, classes, aliases, keys, discriminators and features. The root element must be "Classes"
 * or "ORMapping", and its children are scanned four times. Pass 0 reads databases, pass 1 creates
 * classes with their aliases, keys and discriminator definitions, pass 2 resolves superclasses,
 * and pass 3 reads features, alias key and discriminator implementations, and discriminator
 * values. Dictionaries keyed by XmlNode carry the objects built in one pass to the next. Problems
 * found in the document are recorded through Mapping.Error and Mapping.Warning instead of being
 * thrown, so a partial mapping is still returned.
 */
using System;
using System.Xml;
using Eco.Interfaces;
using System.Globalization;
using System.Collections.Generic;

namespace Eco.Persistence.ORMapping
{
	/// <summary>
	/// Loads Eco object-relational mapping files and returns an <see cref="ORMappingDefinition"/> object.
	/// </summary>
	public sealed class ORMappingXmlReader
	{
		/// <summary>
		/// XmlNode reports this Name for XML comment nodes, so the switch arms below can skip
		/// comments without raising unknown-element warnings.
		/// </summary>
		private const string COMMENTNAME = "#comment";

		/// <summary>
		/// Set after pass 0 only when exactly one database was defined; ReadClassPass1 gives it to
		/// classes that have no Database attribute.
		/// </summary>
		DatabaseDefinition m_DefaultDatabaseDef = null;
		/// <summary>
		/// True once any Database element has been read; it decides whether a class naming an
		/// unknown database counts as an error.
		/// </summary>
		bool m_ExplicitDatabases = false;

		/// <summary>
		/// Filled in pass 1 so passes 2 and 3 can find the ClassDefinition built for a node; nodes
		/// rejected as duplicates are never added, so later passes skip them.
		/// </summary>
		Dictionary<XmlNode, ClassDefinition> classmap = new Dictionary<XmlNode,ClassDefinition>();
		/// <summary>
		/// Carries each Table node's definition from ReadTablePass1 to ReadTablePass2; duplicate
		/// tables are absent and come back as null.
		/// </summary>
		Dictionary<XmlNode, TableDefinition> tablemap = new Dictionary<XmlNode,TableDefinition>();
		/// <summary>
		/// Carries aliases built in ReadAliasPass1 to ReadAliasPass3; duplicate aliases are absent
		/// and are skipped in pass 3.
		/// </summary>
		Dictionary<XmlNode, AliasDefinition> aliasmap = new Dictionary<XmlNode,AliasDefinition>();

		/// <summary>
		/// Replaced with a new instance at the start of every ReadMappingXml(XmlDocument) call.
		/// </summary>
		ORMappingDefinition m_Mapping;

		/// <summary>
		/// Both flags come from root attributes in ReadGlobals and are false when absent; GetAlias,
		/// ReadAttribute and ReadSingleLink consult them.
		/// </summary>
		bool m_ImplicitAliasInFeatures;
		bool m_ImplicitColumnInFeatures;

		/// <summary>
		/// Gets the object-relational mapping definitions loaded from the document.
		/// </summary>
		public ORMappingDefinition Mapping { get { return m_Mapping; } }
		/// <summary>
		/// Gets whether to apply implicit alias in attributes and single links.
		/// </summary>
		internal bool ImplicitAliasInFeatures { get { return m_ImplicitAliasInFeatures; } }
		/// <summary>
		/// Gets whether to apply implicit columns in attributes and single links.
		/// </summary>
		internal bool ImplicitColumnInFeatures { get { return m_ImplicitColumnInFeatures; } }

		/// <summary>
		/// Loads the Eco mapping file and returns an <see cref="ORMappingDefinition"/> object.
		/// </summary>
		public ORMappingDefinition ReadMappingXml(string fileName)
		{
			// An empty file name is rejected the same way as null.
			if ((fileName == null) || (fileName.Length == 0))
				throw new ArgumentNullException("fileName", InterfacesStringRes.sNoFileNameForXmlMappingFile);

			XmlDocument doc = new XmlDocument();
			XmlTextReader xmlReader = new XmlTextReader(fileName);
			// Whitespace-only text is dropped so child loops see only elements and comments;
			// otherwise "#whitespace" nodes would reach the switch defaults and raise
			// unknown-element warnings.
			xmlReader.WhitespaceHandling = WhitespaceHandling.None;
			// With no resolver, external resources such as DTDs and entities are not fetched while
			// loading.
			xmlReader.XmlResolver = null;
			try
			{
				doc.Load(xmlReader);
			}
			finally
			{
				// The reader is closed even when Load throws; that exception reaches the caller,
				// unlike errors inside the XmlDocument overload, which are caught.
				xmlReader.Close();
			}
			return ReadMappingXml(doc);
		}

		#region XML Reader helper methods

		/// <summary>
		/// A missing attribute yields an empty string, never null, so callers can test Length
		/// directly.
		/// </summary>
		static string GetAttribute(XmlNode node, string attributeName)
		{
			XmlNode attr = node.Attributes.GetNamedItem(attributeName);
			return attr != null ? attr.Value : string.Empty;
		}

		/// <summary>
		/// Case-insensitive match on "True"; a missing attribute or any other text such as "1" or
		/// "yes" gives false.
		/// </summary>
		static bool GetBoolAttribute(XmlNode node, string attributeName)
		{
			string val = GetAttribute(node, attributeName);
			return (string.Compare(val, bool.TrueString, true, CultureInfo.InvariantCulture) == 0);
		}

		/// <summary>
		/// Missing, empty, unparsable or out-of-range text returns def; for example "abc" or
		/// "99999999999" with def 255 both give 255.
		/// </summary>
		static int GetIntAttribute(XmlNode node, string attributeName, int def)
		{
			int retval = def;
			string strval = GetAttribute(node, attributeName);
			try
			{
				if (strval != null && strval.Length > 0)
					retval = int.Parse(strval, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			return retval;
		}

		/// <summary>
		/// Splits then trims each part, so " A , B" gives {"A","B"}; a missing attribute gives one
		/// empty string, because splitting "" returns {""}.
		/// </summary>
		string[] GetAttribute(XmlNode node, string attributeName, char splitchar)
		{
			string[] attrs = GetAttribute(node, attributeName).Split(splitchar);
			for (int i = 0; i < attrs.Length; ++i)
				attrs[i] = attrs[i].Trim();
			return attrs;
		}

		static bool IsEmpty(string s)
		{
			return s == null || s.Length == 0;
		}

		#endregion

		void ReadGlobals(XmlNode root)
		{
			m_ImplicitColumnInFeatures = GetBoolAttribute(root, "ImplicitColumnInFeatures");
			m_ImplicitAliasInFeatures = GetBoolAttribute(root, "ImplicitAliasInFeatures");
		}

		/// <summary>
		/// Reads the mapping from a loaded XML document.
		/// </summary>
		/// <returns>An ORMappingDefinition object containing the databases, classes and tables
		/// defined in the XML document.</returns>
		public ORMappingDefinition ReadMappingXml(XmlDocument doc)
		{
			if (doc == null) throw new ArgumentNullException("doc");

			// If it is an Eco-mapping-file, we must have a root node of "Classes" or "ORMapping".
			// The root node may be the parent of "Database" and "ClassDef" elements.

			m_Mapping = new ORMappingDefinition();
			try
			{
				foreach (XmlNode root in doc.ChildNodes)
				{
					if (root.Name == "Classes" || root.Name == "ORMapping")
					{
						// Globals are read before any pass because GetAlias and the column rules
						// depend on them.
						ReadGlobals(root);
						// First read all the databases
						for (int i = 0; i < 4; ++i)
						{
							// Every pass rescans all root children. The order matters: classes
							// need databases and the default database, superclasses need every
							// class created, and features need aliases and keys, including keys of
							// other classes referenced by single links.
							foreach (XmlNode node in root.ChildNodes)
							{
								if (i == 0 && node.Name == "Database")
								{
									ReadDatabase(node);
									m_ExplicitDatabases = true;
								}
								if (node.Name == "ClassDef")
								{
									if (i == 1)
										ReadClassPass1(node);
									if (i == 2)
										ReadClassSuperClasses(node);
									if (i == 3)
										ReadClassPass3(node);
								}
							}
							// a single database becomes the default for classes.
							if (i == 0 && Mapping.Databases.Count == 1)
							{
								// With two or more databases, no default is set, so classes
								// without a Database attribute look up the empty name instead.
								m_DefaultDatabaseDef = Mapping.Databases.Any;
							}
						}
					}
				}
			}
			catch (Exception xmlex)
			{
				// In case of exception we must still return (potentially incomplete but valid)
				// mapping definitions; otherwise the persistence mapper will be left uninitialized.
				Mapping.Error(InterfacesStringRes.sError + xmlex.Message);
			}
			// Also reached after a caught exception, so a document that failed early can carry
			// both an error and this warning.
			if (Mapping.Classes.Count == 0)
			{
				Mapping.Warning(InterfacesStringRes.sNoClassDefinitionsInDocument);
			}
			return Mapping;
		}

		/// <summary>
		/// Reads just names of class and alias definitions.
		/// </summary>
		public void ReadClassPass1(XmlNode node)
		{
			string classname = GetAttribute(node, "Name");
			// The first definition of a name wins; the duplicate is not put in classmap, so passes
			// 2 and 3 ignore it.
			if (Mapping.Classes[classname] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateClassDefinitions(classname));
				return;
			}
			ClassDefinition c = new ClassDefinition(Mapping);
			c.Name = classname;
			string dbname = GetAttribute(node, "Database");
			// An omitted Database attribute uses the single default database; otherwise the name,
			// possibly empty, is looked up.
			if (dbname.Length == 0 && m_DefaultDatabaseDef != null)
				c.Database = m_DefaultDatabaseDef;
			else
				c.Database = Mapping.Databases[dbname];

			// When no database is found, an error is raised only if Database elements exist. In
			// every case the class gets a new database with the given, possibly empty, name that
			// allows implicit definitions, so alias and table lookups can continue.
			if (c.Database == null)
			{
				if (m_ExplicitDatabases)
					Mapping.Error(InterfacesStringRes.sUnknownDatabaseInClass(dbname, classname));
				DatabaseDefinition db = new DatabaseDefinition(Mapping, dbname);
				db.AllowImplicitDefinitions = true;
				c.Database = db;
			}
			Mapping.Classes.Add(c);
			classmap[node] = c;
			// Scan for other nodes
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case "AliasDef": ReadAliasPass1(child, c); break;
					case "KeyDef": ReadKeyDefinition(child, c); break;
					case "DiscriminatorDef": ReadDiscriminatorDef(child, c); break;
					case "DiscriminatorValue":
					case "AttributeDef":
					case "SingleLinkDef":
					case "#comment": 
						break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInClass(child.Name, c.Name));
						break;
				}
			}
		}

		/// <summary>
		/// The second pass of class definition reading method; handles superclass references
		/// set in classes that were defined in the XML document later than the super class itself.
		/// </summary>
		public void ReadClassSuperClasses(XmlNode node)
		{
			ClassDefinition classDef;
			// Class nodes rejected as duplicates in pass 1 have no entry and are skipped.
			if (!classmap.TryGetValue(node, out classDef))
				return;
			string superclassname = GetAttribute(node, "SuperClass");
			if (superclassname != null && superclassname.Length > 0)
			{
				// Resolved only now, so a superclass may appear later in the document than its
				// subclass; an unknown name leaves SuperClass null and records an error.
				classDef.SuperClass = Mapping.Classes[superclassname];
				if (classDef.SuperClass == null)
					Mapping.Error(InterfacesStringRes.sInvalidSuperClassReference(classDef.Name, superclassname));
			}
		}

		/// <summary>
		/// The third pass of class definition reading method; handles feature definitions.
		/// </summary>
		public void ReadClassPass3(XmlNode node)
		{
			ClassDefinition classDef;
			if (!classmap.TryGetValue(node, out classDef))
				return;
			// This switch has no default arm because unknown child elements were already warned
			// about in pass 1.
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case "AliasDef": ReadAliasPass3(child, classDef); break;
					case "DiscriminatorValue": ReadDiscriminatorValue(child, classDef); break;
					case "AttributeDef": ReadAttribute(child, classDef); break;
					case "SingleLinkDef": ReadSingleLink(child, classDef); break;
				}
			}
		}

		/// <summary>
		/// The first pass of alias definition reading method; defines alias name, 
		/// which database and table it maps to, and other basic properties.
		/// </summary>
		public void ReadAliasPass1(XmlNode node, ClassDefinition classDef)
		{
			if (classDef == null) throw new ArgumentNullException("classDef");
			string aliasname = GetAttribute(node, "Name");
			// A duplicate alias name in the same class is reported; the first alias is kept and
			// the duplicate never enters aliasmap.
			if (classDef.Aliases[aliasname] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateAliasInClass(aliasname, classDef.Name));
				return;
			}
			AliasDefinition alias = new AliasDefinition();
			alias.Name = aliasname;
			DatabaseDefinition db = null;
			string dbname = GetAttribute(node, "Database");
			// Without a Database attribute the alias uses the class's database, which is never
			// null after ReadClassPass1.
			if (dbname == null || dbname.Length == 0)
				db = classDef.Database;
			else
				db = Mapping.Databases[dbname];
			bool boolVal;
			if (db == null)
			{
				Mapping.Error(InterfacesStringRes.sUnknownDatabaseInAlias(dbname, classDef.Name, aliasname));
			}
			else
			{
				string tablename = GetAttribute(node, "Table");
				if (tablename == null || tablename.Length == 0)
					Mapping.Error(InterfacesStringRes.sMissingTableInAlias(classDef.Name, aliasname));
				else
				{
					// If the table is missing, the error is recorded but the alias is still added
					// with a null Table; features then skip column mapping for it.
					TableDefinition tableDef = db.GetTable(tablename);
					if (tableDef == null)
						Mapping.Error(InterfacesStringRes.sUnknownTableInAlias(tablename, classDef.Name, aliasname));
					alias.Table = tableDef;
				}
			}
			alias.ExtentRequiresDiscriminator = GetBoolAttribute(node, "ExtentRequiresDiscriminator");
			boolVal = GetBoolAttribute(node, "ContainsStartTime");
			
			if (boolVal)
			{
				// The start and stop time columns are always looked up under the fixed names
				// "TIMESTAMPSTART" and "TIMESTAMPSTOP".
				alias.StartTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTART"));
			}
			
			boolVal = GetBoolAttribute(node, "ContainsStopTime");
			if (boolVal)
				alias.StopTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTOP"));
			alias.IsMainAlias = GetBoolAttribute(node, "IsMainAlias");
			classDef.Aliases.Add(alias);
			// Registered only after a successful pass 1, so ReadAliasPass3 processes just the
			// aliases that were added to the class.
			aliasmap[node] = alias;
		}

		/// <summary>
		/// The third pass of alias definitions; reads key and discriminator implementation definitions,
		/// refers to definitions made in previous two passes.
		/// </summary>
		public void ReadAliasPass3(XmlNode node, ClassDefinition classDef)
		{
			AliasDefinition alias;
			if (!aliasmap.TryGetValue(node, out alias))
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					// Key and discriminator implementations are read in pass 3 because they refer
					// to KeyDef and DiscriminatorDef elements that pass 1 registered on the class.
					case "KeyImpl": ReadKeyImpl(child, classDef, alias); break;
					case "DiscriminatorImpl": ReadDiscriminatorImpl(child, alias, classDef); break;
					case COMMENTNAME: break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInAlias(child.Name, classDef.Name, alias.Name));
						break;
				}
			}
		}

		/// <summary>
		/// Reads a key definition; defines names for the keys and whether they are unique,
		/// and their signatures.
		/// </summary>
		public void ReadKeyDefinition(XmlNode node, ClassDefinition classDef)
		{
			KeyDefinition key = new KeyDefinition();
			key.Name = GetAttribute(node, "Name");
			// "Id, Version" gives a two-part signature; a missing Signature gives one empty entry.
			key.Signature.AddRange(GetAttribute(node, "Signature", ','));
			key.KeyMapperName = GetAttribute(node, "KeyMapper");
			key.IsId = GetBoolAttribute(node, "IsId");
			// Only the first IsId key becomes the class Id; a later one is reported, yet it can
			// still be added to Keys below if its name is unique.
			if (key.IsId)
			{
				if (classDef.Id != null)
					Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
				else
					classDef.Id = key;
			}
			// A key whose name is already present is reported and not added.
			if (classDef.Keys[key.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateKeysInClass(key.Name, classDef.Name));
			else
				classDef.Keys.Add(key);
		}
	
		/// <summary>
		/// An empty alias name resolves to the class's only alias, but only when implicit aliases
		/// are enabled and the class has exactly one alias. A non-empty name is looked up in
		/// AllAliases. On failure an error is recorded and null is returned, and callers then skip
		/// column mapping.
		/// </summary>
		AliasDefinition GetAlias(string aliasName, ClassDefinition classDef, string propertyname)
		{
			AliasDefinition alias = null;
			if (aliasName == null  ||  aliasName.Length == 0)
			{
				if (ImplicitAliasInFeatures && classDef.Aliases.Count == 1)  // implicit alias
					alias = classDef.Aliases.Any;
				else
					Mapping.Error(InterfacesStringRes.sFeatureDoesNotSpecifyAlias(classDef.Name, propertyname));
			}
			else
			{
				alias = classDef.AllAliases[aliasName];
				if (alias == null)
					Mapping.Error(InterfacesStringRes.sFeatureHasInvalidAlias(classDef.Name, propertyname, aliasName));
			}
			return alias;
		}
	
		/// <summary>
		/// Reads attribute definitions; associates the attribute to an alias and its columns.
		/// </summary>
		public void ReadAttribute(XmlNode node, ClassDefinition classDef)
		{
			AttributeDefinition attr = new AttributeDefinition();
			attr.Name = GetAttribute(node, "Name");
			attr.Alias = GetAlias(GetAttribute(node, "Alias"), classDef, attr.Name);
			// Columns are mapped only when both the alias and its table resolved.
			if (attr.Alias != null && attr.Alias.Table != null)
			{
				string[] columns = GetAttribute(node, "Columns", ',');
				// A missing Columns attribute arrives as {""}. With implicit columns enabled, an
				// attribute named "Price" then maps to a column named "Price".
				if ((columns.Length == 0 || (columns.Length == 1 && IsEmpty(columns[0]))) && ImplicitColumnInFeatures)
					columns = new string[] { attr.Name };
				bool allowNull = GetBoolAttribute(node, "AllowNULL");
				// When Length is absent, columns not typed in the schema get 255.
				int length = GetIntAttribute(node, "Length", 255);
				foreach (string colname in columns)
				{
					ColumnDefinition col = attr.Alias.Table.GetColumn(colname);
					if (col == null)
						Mapping.Error(InterfacesStringRes.sUnknownColumnInAttribute(colname, classDef.Name, attr.Name));
					else
					{
						// Columns defined in a Table element keep their own settings. Other
						// columns take this attribute's length, and their AllowNull, once true,
						// stays true, so any attribute allowing NULL leaves the column nullable.
						if (!col.TypeIsExplicit)
						{
							col.AllowNull = col.AllowNull ? col.AllowNull : allowNull;
							col.Length = length;
						}
						attr.Columns.Add(col);
					}
				}
			}
			attr.AttributeMapper = GetAttribute(node, "AttributeMapper");
			attr.Pseudo = GetBoolAttribute(node, "IsPseudo");
			// Attributes and single links share one Features namespace; a second feature with the
			// same name is reported and dropped.
			if (classDef.Features[attr.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateFeatureDefinitionsInClass(attr.Name, classDef.Name));
			else
				classDef.Features.Add(attr);
		}

		/// <summary>
		/// Reads single links; associates the link to an alias and its column(s); declares the 
		/// associated role name and key name in the other class.
		/// </summary>
		public void ReadSingleLink(XmlNode node, ClassDefinition classDef)
		{
			SingleLinkDefinition link = new SingleLinkDefinition();
			link.Name = GetAttribute(node, "Name");
			link.Alias = GetAlias(GetAttribute(node, "Alias"), classDef, link.Name);
			// Read before the columns because it decides their nullability.
			link.Mandatory = GetBoolAttribute(node, "Mandatory");
			if (link.Alias != null && link.Alias.Table != null)
			{
				string[] columns = GetAttribute(node, "Columns", ',');
				if ((columns.Length == 0 || (columns.Length == 1 && IsEmpty(columns[0]))) && ImplicitColumnInFeatures)
					columns = new string[] { link.Name };
				foreach (string colname in columns)
				{
					// Empty column names are skipped here, so an empty Columns list with implicit
					// columns off maps no columns.
					if (colname != null && colname.Length > 0)
					{
						ColumnDefinition col = link.Alias.Table.GetColumn(colname);
						if (col == null)
							Mapping.Error(InterfacesStringRes.sUnknownColumnInSingleLink(colname, classDef.Name, link.Name));
						else
						{
							// Overwrites AllowNull even on columns typed in the schema: a
							// mandatory link makes them NOT NULL, and the last link mapped to a
							// column decides.
							col.AllowNull = !link.Mandatory;
							link.Columns.Add(col);
						}
					}
				}
				string ordercol = GetAttribute(node, "OrderColumn");
				if (ordercol != null && ordercol.Length > 0)
					link.OrderColumn = new ColumnReference(link.Alias, link.Alias.Table.GetColumn(ordercol));
			}
			// Key must look like "Customer.Id", which splits into exactly two parts; "Id" or
			// "A.B.C" is reported as invalid syntax.
			string[] keyval = GetAttribute(node, "Key", '.');
			if (keyval.Length != 2)
				Mapping.Error(InterfacesStringRes.sInvalidSyntaxForKeyInSingleLink(classDef.Name, link.Name));
			else
			{
				string otherclassName = keyval[0];
				string keyName = keyval[1];
				if (IsEmpty(otherclassName) || IsEmpty(keyName))
				{
					Mapping.Error(InterfacesStringRes.sSingleLinkDoesNotSpecifyKey(classDef.Name, link.Name));
				}
				else
				{
					// An unknown class name records no error here; the names are still kept in
					// OtherEndName and KeyName.
					link.OtherEnd = Mapping.Classes[otherclassName];
					link.OtherEndName = otherclassName;
					link.KeyName = keyName;
					if (link.OtherEnd != null)
					{
						link.Key = ORMappingDefinition.FindKeyDefinition(link.OtherEnd, keyName);
						if (link.Key == null)
						{
							Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedKey(classDef.Name, link.Name, keyName, otherclassName));
						}
						else if (link.Key.Signature.Count != link.Columns.Count)
						{
							Mapping.Error(InterfacesStringRes.sSingleLinkKeyColumnCountDiffers(classDef.Name, link.Name, keyName, otherclassName));
						}
					}
				}
			}
			link.IsConstrained = GetBoolAttribute(node, "IsConstrained");
			if (classDef.Features[link.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateFeatureDefinitionsInClass(link.Name, classDef.Name));
			else
				classDef.Features.Add(link);
		}

		/// <summary>
		/// Reads how discriminator values look like in this class.
		/// </summary>
		public void ReadDiscriminatorValue(XmlNode node, ClassDefinition classDef)
		{
			DiscriminatorValue dv = new DiscriminatorValue();
			string discrDefName = GetAttribute(node, "Name");
			// An undefined discriminator name records an error, and no value is added.
			dv.Discriminator = ORMappingDefinition.FindDiscriminator(classDef, discrDefName);
			if (dv.Discriminator == null)
			{
				Mapping.Error(InterfacesStringRes.sTypeConditionRefersToUndefinedDiscriminator(classDef.Name, discrDefName));
				return;
			}
			dv.Class_ = classDef;
			dv.Value = GetAttribute(node, "Value");
			dv.IsFinal = GetBoolAttribute(node, "IsFinal");
			classDef.DiscriminatorValues.Add(dv);
		}

		/// <summary>
		/// Defines a discriminator.
		/// </summary>
		public void ReadDiscriminatorDef(XmlNode node, ClassDefinition classDef)
		{
			// No duplicate check is made here, and Signature is kept as one unsplit string.
			DiscriminatorDef dd = new DiscriminatorDef();
			string discrDefName = GetAttribute(node, "Name");
			dd.Name = discrDefName;
			dd.Signature = GetAttribute(node, "Signature");
			classDef.Discriminators.Add(dd);
		}

		/// <summary>
		/// Implements a discriminator from alias point of view.
		/// </summary>
		public void ReadDiscriminatorImpl(XmlNode node, AliasDefinition aliasDef, ClassDefinition classDef)
		{
			string discrDefName = GetAttribute(node, "Name");
			// Called only from ReadAliasPass3, so aliasDef comes from aliasmap and is non-null.
			DiscriminatorDef defn = ORMappingDefinition.FindDiscriminator(classDef, discrDefName);
			if (defn == null)
			{
				if (classDef != null && aliasDef != null)
					Mapping.Error(InterfacesStringRes.sTypeDiscriminatorImplementationRefersToUnknownDiscriminator(classDef.Name, aliasDef.Name, discrDefName));
			}
			else
			{
				DiscriminatorImplementation di = new DiscriminatorImplementation(aliasDef);
				di.Discriminator = defn;
				if (aliasDef != null && aliasDef.Table != null)
					di.ColumnRef = new ColumnReference(aliasDef, aliasDef.Table.GetColumn(GetAttribute(node, "Column")));
				aliasDef.Discriminators.Add(di);
			}
		}

		/// <summary>
		/// Defines how an object's identity looks like from the alias point of view.
		/// References a column directly.
		/// </summary>
		public void ReadKeyImpl(XmlNode node, ClassDefinition classDef, AliasDefinition aliasDef)
		{
			string keyname = GetAttribute(node, "Name");
			// A missing name is reported, but processing continues with the empty name.
			if (keyname == null || keyname.Length == 0)
				Mapping.Error(InterfacesStringRes.sAliasContainsKeyWithNoName(classDef.Name, aliasDef.Name));

			if (aliasDef.Keys[keyname] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateKeysInAlias(keyname, classDef.Name, aliasDef.Name));
				return;
			}
			KeyImplementation ki = new KeyImplementation(aliasDef);
			// The key must already be a KeyDef known to the class; otherwise nothing is added to
			// the alias.
			ki.Key = ORMappingDefinition.FindKeyDefinition(classDef, keyname);
			if (ki.Key == null)
			{
				Mapping.Error(InterfacesStringRes.sAliasKeyRefersToNonExistingKey(keyname, aliasDef.Name, classDef.Name));
				return;
			}
			ki.AutoInc = GetBoolAttribute(node, "IsAutoInc");
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case "KeyColumn":
						if (aliasDef != null && aliasDef.Table != null)
						{
							string colname = GetAttribute(child, "Name");
							ColumnDefinition columnDef = aliasDef.Table.GetColumn(colname);
							if (columnDef == null)
							{
								Mapping.Error(InterfacesStringRes.sUnknownColumnNameInKeyImpl(colname, classDef.Name, aliasDef.Name));
								// An unknown column aborts the whole key implementation, so it is
								// never added to aliasDef.Keys.
								return;
							}
							ki.KeyColumns.Add(new ColumnReference(aliasDef, columnDef));
						}
						break;
					case "DiscriminatorColumn":
						if (aliasDef != null && aliasDef.Table != null)
						{
							string colname = GetAttribute(child, "Name");
							ColumnDefinition columnDef = aliasDef.Table.GetColumn(colname);
							if (columnDef == null)
							{
								Mapping.Error(InterfacesStringRes.sUnknownColumnNameInDiscriminatorColumn(colname, classDef.Name, aliasDef.Name));
								return;
							}
							ki.DiscriminatorColumns.Add(new ColumnReference(aliasDef, aliasDef.Table.GetColumn(GetAttribute(child, "Name"))));
						}
						break;
					case "ConstantColumn":
						ReadConstantColumn(child, aliasDef, ki);
						break;
					case COMMENTNAME: break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInKey(child.Name, classDef.Name, aliasDef.Name, ki.Key.Name));
						break;
				}
			}
			// Tables in a database with an empty name, such as the implicit one ReadClassPass1
			// creates, get a primary index when they lack one. It is named "IX_" plus the
			// upper-cased table name, so table "Order" gives "IX_ORDER", and it lists key,
			// discriminator and constant columns in that order.
			if (aliasDef.Table != null && aliasDef.Table.Database.Name.Length == 0 && !aliasDef.Table.HasPrimaryKeyIndex)
			{
				IndexDefinition pkIndex = new IndexDefinition(aliasDef.Table, "IX_" + aliasDef.Table.Name.ToUpper(CultureInfo.InvariantCulture));
				foreach (ColumnReference colRef in ki.KeyColumns)
				{
					pkIndex.Columns.Add(colRef.Column);
				}
				foreach (ColumnReference colRef in ki.DiscriminatorColumns)
				{
					pkIndex.Columns.Add(colRef.Column);
				}
				foreach (ConstantColumnDefinition def in ki.ConstantColumns)
					pkIndex.Columns.Add(def.ColumnRef.Column);
				pkIndex.IsPrimary = true;
				aliasDef.Table.Indices.Add(pkIndex);
			}
			// Added last, after any primary index was derived from its columns.
			aliasDef.Keys.Add(ki);
		}

		/// <summary>
		/// ColumnRef stays null when the alias has no table; Value and Signature are copied as raw
		/// text.
		/// </summary>
		private void ReadConstantColumn(XmlNode node, AliasDefinition aliasDef, KeyImplementation keyImpl)
		{
			ConstantColumnDefinition def = new ConstantColumnDefinition();
			if (aliasDef != null && aliasDef.Table != null)
				def.ColumnRef = new ColumnReference(aliasDef, aliasDef.Table.GetColumn(GetAttribute(node, "Name")));
			def.Value = GetAttribute(node, "Value");
			def.Signature = GetAttribute(node, "Signature");
			keyImpl.ConstantColumns.Add(def);
		}

		/// <summary>
		/// Defines a database.
		/// </summary>
		private void ReadDatabase(XmlNode node)
		{
			// AllowImplicitDefinitions is false unless the attribute says "True".
			DatabaseDefinition def = new DatabaseDefinition(Mapping, GetAttribute(node, "Name"));
			def.AllowImplicitDefinitions = GetBoolAttribute(node, "AllowImplicitDefinitions");
			XmlNode child;
			// The first sweep creates every table and its columns; the second reads indexes and
			// foreign keys, so these can refer to any table defined in this database.
			foreach (object obj in node.ChildNodes)
			{
				child = (XmlNode)	obj;
				if (child.Name == "Table")
				{
					ReadTablePass1(child, def);
				}
			}
			foreach (object obj in node.ChildNodes)
			{
				child = (XmlNode)			obj;
				if (child.Name == "Table")
				{
					ReadTablePass2(child, def);
				}
			}
		}

		void ReadTablePass1(XmlNode node, DatabaseDefinition db)
		{
			string tablename = GetAttribute(node, "Name");
			// A duplicate table is reported and left out of tablemap, so ReadTablePass2 gets null
			// for it.
			if (db.Tables[tablename] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateTableDefinitions(tablename));
				return;
			}
			TableDefinition table = new TableDefinition(db, tablename);
			tablemap[node] = table;
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					// Index and ForeignKey elements are left for ReadTablePass2; only other names
					// produce a warning.
					case "Column": ReadColumn(child, table); continue;
					case "Index":
					case "ForeignKey":
					case "#comment": continue;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInTable(child.Name, table.Name));
						break;
				}
			}		
		}
			
		void ReadTablePass2(XmlNode node, DatabaseDefinition db)
		{
			TableDefinition tableDef;
			// Tables rejected as duplicates come through as null and are passed on that way to the
			// handlers.
			if (!tablemap.TryGetValue(node, out tableDef))
				tableDef = null;
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case "Index": ReadIndex(child, tableDef); break;
					case "ForeignKey": ReadForeignKey(child, tableDef); break;
				}
			}		
		}

		void ReadIndex(XmlNode node, TableDefinition tableDef)
		{
		}
	
		void ReadForeignKey(XmlNode node, TableDefinition tableDef)
		{
		}

		void ReadColumn(XmlNode node, TableDefinition tableDef)
		{
			string columnname = GetAttribute(node, "Name");
			// The first column of a name wins; the duplicate is reported and skipped.
			if (tableDef.Columns[columnname] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateColumnDefinitions(columnname, tableDef.Name));
				return;
			}
			ColumnDefinition column = new ColumnDefinition(tableDef, columnname);
			// AllowNULL is false and Length 255 when absent; Type and DefaultValue become empty
			// strings.
			column.AllowNull = GetBoolAttribute(node, "AllowNULL");
			column.Length = GetIntAttribute(node, "Length", 255);
			column.SqlType = GetAttribute(node, "Type");
			// ReadAttribute leaves length and nullability of such columns alone, but
			// ReadSingleLink still sets their AllowNull.
			column.TypeIsExplicit = true; // it is explicit only if defined so in schema
			column.DefaultValue = GetAttribute(node, "DefaultValue");
		}
	}
}
