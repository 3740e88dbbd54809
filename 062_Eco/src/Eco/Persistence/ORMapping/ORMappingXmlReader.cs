/*
 * Builds an ORMappingDefinition from an XML mapping document in four passes over the root
 * element's children, so that databases, tables, classes and superclasses can be referred to from
 * anywhere in the document. Pass 0 reads Database elements, each reading its tables' columns
 * before their indexes and foreign keys; pass 1 creates classes with their aliases, keys and
 * discriminator definitions; pass 2 links superclasses; pass 3 reads alias key and discriminator
 * implementations, discriminator values, attributes and single links. Objects made in an earlier
 * pass are found again later through dictionaries keyed by their XmlNode, so a node rejected as a
 * duplicate is skipped from then on. Most problems are recorded through Mapping.Error and
 * Mapping.Warning rather than thrown, and an exception during the passes is caught and recorded as
 * one error.
 */
using System;
using System.Xml;
using System.Globalization;
using Eco.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using Eco.Support;

namespace Eco.Persistence.ORMapping
{
	public sealed class ORMappingXmlReader
	{



		/// <summary>
		/// XmlNode.Name returns "#comment" for comment nodes, so the child switches below list this
		/// name to pass over comments silently instead of warning about an unknown element.
		/// </summary>
		private const string COMMENTNAME = "#comment";

		/// <summary>
		/// Replaced at the start of each ReadMappingXml(XmlDocument) call and returned from it;
		/// every reader method adds definitions to it or records errors and warnings on it.
		/// </summary>
		private ORMappingDefinition m_Mapping;
		/// <summary>
		/// Read from the root element; when set, a feature with no Alias attribute uses its class's
		/// alias if the class has exactly one of its own (see GetAlias).
		/// </summary>
		private bool m_ImplicitAliasInFeatures;
		/// <summary>
		/// Read from the root element; when set, an attribute or single link with an empty Columns
		/// attribute maps to a single column named like the feature itself.
		/// </summary>
		private bool m_ImplicitColumnInFeatures;


		/// <summary>
		/// A missing attribute yields String.Empty, so callers test for absence by length.
		/// </summary>
		private static string GetAttribute(XmlNode node, string attributeName)
		{
			XmlNode attr = node.Attributes.GetNamedItem(attributeName);
			return (attr != null) ? attr.Value : String.Empty;
		}

		/// <summary>
		/// True only when the value matches bool.TrueString ignoring case, so "true" and "TRUE"
		/// both count, while a missing or misspelled value reads as false.
		/// </summary>
		private static bool GetBoolAttribute(XmlNode node, string attributeName)
		{
			string s = GetAttribute(node, attributeName);
			return (EcoSupport.CaseIndependentEqual(s, bool.TrueString));
		}

		/// <summary>
		/// Falls back to def when the attribute is missing, empty, not an integer or out of Int32
		/// range; e.g. Length="abc" and Length="99999999999" with def 255 both give 255. The
		/// invariant culture keeps parsing independent of the machine's locale.
		/// </summary>
		private static int GetIntAttribute(XmlNode node, string attributeName, int def)
		{
			int result = def;
			string att = GetAttribute(node, attributeName);
			try
			{
				if (att != null  &&  att.Length > 0)
					result = int.Parse(att, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			return result;
		}

		/// <summary>
		/// Splits on splitchar and trims each piece, e.g. "A, B ,C" on ',' gives A, B and C. A
		/// missing attribute gives one empty element rather than an empty array, and "A,,B" keeps
		/// an empty middle element.
		/// </summary>
		private string[] GetAttribute(XmlNode node, string attributeName, char splitchar)
		{
			string[] result;
			result = GetAttribute(node, attributeName).Split(splitchar);
			for (int i = 0; i < result.Length; i++)
				result[i] = result[i].Trim();
			return result;
		}

		private static bool IsEmpty(string s)
		{
			return s == null || s.Length == 0;
		}
		public ORMappingDefinition Mapping
		{
			get { return m_Mapping; }
		}
		
		internal bool ImplicitAliasInFeatures
		{
			get
			{
				return m_ImplicitAliasInFeatures;
			}
		}

		internal bool ImplicitColumnInFeatures
		{
			get
			{
				return m_ImplicitColumnInFeatures;
			}
		}
	 
		 			
		/// <summary>
		/// Loads the file and hands the document to the XmlDocument overload; a null or empty name
		/// throws ArgumentNullException. Load errors reach the caller, since only the other
		/// overload catches exceptions.
		/// </summary>
		public ORMappingDefinition ReadMappingXml(string fileName)
		{
			if (fileName == null  ||  fileName.Length == 0)
				throw(new ArgumentNullException("fileName", InterfacesStringRes.sNoFileNameForXmlMappingFile));

			XmlDocument doc = new XmlDocument();
			XmlTextReader reader = new XmlTextReader(fileName);
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			reader.XmlResolver = null;

			
			// The reader reports no whitespace nodes, so none reach the child switches below,
			// which warn on names they don't recognise.
			reader.WhitespaceHandling = WhitespaceHandling.None;
			try
			{
				doc.Load(reader);
			}
			finally
			{
				// Closed in finally so the file is released even when Load throws on malformed
				// XML.
				reader.Close();
			}
			return ReadMappingXml(doc);
		}


		DatabaseDefinition m_DefaultDatabaseDef = null; //Set when exactly one database is defined. Used as default for classes.
		/// <summary>
		/// Set in pass 0 once any Database element has been read; ReadClassPass1 reports an
		/// unresolved class database as an error only when this is set.
		/// </summary>
		bool m_ExplicitDatabases = false;

		/// <summary>
		/// Both switches default to false when the root element lacks them.
		/// </summary>
		void ReadGlobals(XmlNode root)
		{
			m_ImplicitColumnInFeatures = GetBoolAttribute(root, "ImplicitColumnInFeatures");
			m_ImplicitAliasInFeatures = GetBoolAttribute(root, "ImplicitAliasInFeatures");
		}
		/// <summary>
		/// Can be called directly with an already loaded document. Only top-level nodes named
		/// Classes or ORMapping are read. The partly built mapping is returned even after errors,
		/// with its problems recorded on it.
		/// </summary>
		public ORMappingDefinition ReadMappingXml(XmlDocument doc)
		{
			if (doc == null)
				throw(new ArgumentNullException("doc"));

			m_Mapping = new ORMappingDefinition();
			try
			{
				foreach (XmlNode root in doc.ChildNodes)
				{
					if (root.Name == "Classes"  ||  root.Name == "ORMapping") //Classes supports old xml-mapping document header
					{
						ReadGlobals(root);
						// The pass order matters: classes need the databases of pass 0, superclass
						// names need every class created in pass 1, and pass 3 needs superclasses
						// plus the keys and discriminators declared in pass 1.
						for (int pass = 0; pass < 4; pass++)
						{
							foreach (XmlNode node in root.ChildNodes)
							{
								if (pass == 0  &&  node.Name == "Database")
								{
									ReadDatabase(node);
									m_ExplicitDatabases = true;
								}

								if (node.Name == "ClassDef")
								{
									if (pass == 1)
										ReadClassPass1(node);
									if (pass == 2)
										ReadClassSuperClasses(node);
									if (pass == 3)
										ReadClassPass3(node); //Aliasses and table-refs need superclasses
								}
							}
							// The default is chosen only after all Database elements are read, so
							// it is settled before pass 1 assigns databases to classes; with zero
							// or several databases it stays null.
							if (pass == 0 && Mapping.Databases.Count == 1)
							{
								m_DefaultDatabaseDef = Mapping.Databases.Any;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// An exception abandons the remaining passes; its message is recorded as an error
				// and whatever was read before it stays in the returned mapping.
				Mapping.Error(InterfacesStringRes.sError + e.Message);
			}
			// Also checked after a caught exception, when the mapping may hold only the classes
			// read before it.
			if (Mapping.Classes.Count == 0)
			{
				Mapping.Warning(InterfacesStringRes.sNoClassDefinitionsInDocument);
			}
			return Mapping;
		}

		/// <summary>
		/// Maps each accepted ClassDef node to its definition; duplicates are left out, so passes 2
		/// and 3 skip them.
		/// </summary>
		Dictionary<XmlNode, ClassDefinition> classmap = new Dictionary<XmlNode, ClassDefinition>();
		/// <summary>
		/// The first ClassDef with a given name wins; a later one is reported and ignored together
		/// with all its children.
		/// </summary>
		public void ReadClassPass1(XmlNode node)
		{
			string className = GetAttribute(node, "Name");
			if (Mapping.Classes[className] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateClassDefinitions(className));
				return;
			}

			ClassDefinition cls = new ClassDefinition(Mapping);
			cls.Name = className;
			// With no attribute and exactly one declared database, that database is used; in every
			// other case the attribute's value, even if empty, is looked up by name.
			string dbName = GetAttribute(node, "Database");
			if (dbName.Length == 0 && m_DefaultDatabaseDef != null)
				cls.Database = m_DefaultDatabaseDef;
			else
				cls.Database = Mapping.Databases[dbName];

			// When no Database elements were declared a missing database is expected and gets no
			// error; either way the class receives a new DatabaseDefinition of that name allowing
			// implicit definitions, so later steps never see a null class database.
			if (cls.Database == null)
			{
				if (m_ExplicitDatabases)
					Mapping.Error(InterfacesStringRes.sUnknownDatabaseInClass(dbName, className));
				//ClassDef Mapping needs a Database even if an explicit database definition
				//is missing, for which case we have to assume an implicit definition.
				DatabaseDefinition def = new DatabaseDefinition(Mapping, dbName); 
				def.AllowImplicitDefinitions = true;
				cls.Database = def; 
			}

			Mapping.Classes.Add(cls);
			classmap[node] = cls;


			// Aliases, keys and discriminator definitions are read now so pass 3 can find them;
			// the element names handled in pass 3 are let through here, so each unknown element is
			// warned about once.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "AliasDef":
						ReadAliasPass1(childNode, cls);
						break;
					case "KeyDef":
						ReadKeyDefinition(childNode, cls);
						break;
					case "DiscriminatorDef":
						ReadDiscriminatorDef(childNode, cls);
						break;
					case "DiscriminatorValue":
					case "AttributeDef":
					case "SingleLinkDef":
					case ORMappingXmlReader.COMMENTNAME:
						break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInClass(childNode.Name, cls.Name));
						break;
				}
			}
		}

		/// <summary>
		/// Runs as its own pass so a superclass may appear after its subclass in the document; an
		/// unknown name is recorded as an error and leaves SuperClass null.
		/// </summary>
		public void ReadClassSuperClasses(XmlNode node)
		{
			ClassDefinition cls;
			if (!classmap.TryGetValue(node, out cls))
				return;

			string superClassName = GetAttribute(node, "SuperClass");
			if (superClassName != null  &&  superClassName.Length > 0)
			{
				cls.SuperClass = Mapping.Classes[superClassName];
				if (cls.SuperClass == null)
					Mapping.Error(InterfacesStringRes.sInvalidSuperClassReference(cls.Name, superClassName));
			}
		}
		
		
		/// <summary>
		/// Needs no default branch, because pass 1 already warned about unknown child elements.
		/// </summary>
		public void ReadClassPass3(XmlNode node)
		{
			ClassDefinition cls;
			if (!classmap.TryGetValue(node, out cls))
				return;
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "AliasDef":
						ReadAliasPass3(childNode, cls);
						break;
					case "DiscriminatorValue":
						ReadDiscriminatorValue(childNode, cls);
						break;
					case "AttributeDef":
						ReadAttribute(childNode, cls);
						break;
					case "SingleLinkDef":
						ReadSingleLink(childNode, cls);
						break;
				}
			}
		}

		/// <summary>
		/// Like classmap, holds only aliases that passed the duplicate-name check, so
		/// ReadAliasPass3 skips rejected ones.
		/// </summary>
		Dictionary<XmlNode, AliasDefinition> aliasmap = new Dictionary<XmlNode, AliasDefinition>();
		/// <summary>
		/// An alias takes its class's database unless it names another. A missing or unknown
		/// database or table is recorded as an error, yet the alias is still added with a null
		/// Table, so later steps test Table before using it.
		/// </summary>
		public void ReadAliasPass1(XmlNode node, ClassDefinition classDef)
		{
			if (classDef == null)
				throw(new ArgumentNullException("classDef"));
			string aliasName = GetAttribute(node, "Name");
			if (classDef.Aliases[aliasName] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateAliasInClass(aliasName, classDef.Name));
				return;
			}

			AliasDefinition alias = new AliasDefinition();
			alias.Name = aliasName;
			DatabaseDefinition db = null;
			string dbName = GetAttribute(node, "Database");
			if (dbName == null || dbName.Length == 0)
				db = classDef.Database;
			else
				db = Mapping.Databases[dbName];

			if (db == null)
			{
				Mapping.Error(InterfacesStringRes.sUnknownDatabaseInAlias(dbName, classDef.Name, aliasName));
			}
			else
			{
				string tableName = GetAttribute(node, "Table");
				if (tableName == null  ||  tableName.Length == 0)
					Mapping.Error(InterfacesStringRes.sMissingTableInAlias(classDef.Name, aliasName));
				else
				{
					TableDefinition table = db.GetTable(tableName);
					if (table == null)
						Mapping.Error(InterfacesStringRes.sUnknownTableInAlias(tableName, classDef.Name, aliasName));
					// Assigned even when the lookup failed, in which case Table stays null.
					alias.Table = table;
				}
			}
			alias.ExtentRequiresDiscriminator = GetBoolAttribute(node, "ExtentRequiresDiscriminator");

			// The start and stop columns are looked up by the fixed names TIMESTAMPSTART and
			// TIMESTAMPSTOP in the alias table.
			bool temp = GetBoolAttribute(node, "ContainsStartTime");
			if (temp)
			{
				alias.StartTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTART"));
			}
			temp = GetBoolAttribute(node, "ContainsStopTime");
			if (temp)
				alias.StopTimeColumn = new ColumnReference(alias, alias.Table.GetColumn("TIMESTAMPSTOP"));

			alias.IsMainAlias = GetBoolAttribute(node, "IsMainAlias");

			{
				classDef.Aliases.Add(alias);
				aliasmap[node] = alias;
			}

		}

		/// <summary>
		/// Reads the KeyImpl and DiscriminatorImpl children of an alias accepted in pass 1;
		/// anything else except comments draws a warning.
		/// </summary>
		public void ReadAliasPass3(XmlNode node, ClassDefinition classDef)
		{
			AliasDefinition alias;
			if (!aliasmap.TryGetValue(node, out alias))
				return;
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch(childNode.Name)
				{
					case "KeyImpl": 
						ReadKeyImpl(childNode, classDef, alias);
						break;
					case "DiscriminatorImpl": 
						ReadDiscriminatorImpl(childNode, alias, classDef);
						break;
					case ORMappingXmlReader.COMMENTNAME:
						break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInAlias(childNode.Name, classDef.Name, alias.Name));
						break;
				}
			}
		}

		
		/// <summary>
		/// Signature is a comma-separated list, e.g. "Name, Born" becomes two entries. A key marked
		/// IsId becomes the class id only if no id is set yet, and a second one is reported; key
		/// names must be unique within the class.
		/// </summary>
		public void ReadKeyDefinition(XmlNode node, ClassDefinition classDef)
		{
			KeyDefinition keyDef = new KeyDefinition();
			keyDef.Name = GetAttribute(node, "Name");
			keyDef.Signature.AddRange(GetAttribute(node, "Signature", ','));
			keyDef.KeyMapperName= GetAttribute(node, "KeyMapper");
			keyDef.IsId = GetBoolAttribute(node, "IsId");
			if (keyDef.IsId) 
			{
				if (classDef.Id != null) 
					Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
				else
					classDef.Id = keyDef;
			}

			if (classDef.Keys[keyDef.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateKeysInClass(keyDef.Name, classDef.Name));
			else
				classDef.Keys.Add(keyDef);
		}

		/// <summary>
		/// An empty alias name is accepted only when ImplicitAliasInFeatures is on and the class
		/// has exactly one alias of its own; a named alias is looked up in AllAliases. On failure
		/// an error is recorded and null returned, so callers test the result.
		/// </summary>
		private AliasDefinition GetAlias(string aliasName, ClassDefinition classDef, string propertyname)
		{
			AliasDefinition res = null;
			if (aliasName == null || aliasName.Length == 0)
			{
				if (ImplicitAliasInFeatures && classDef.Aliases.Count == 1)
					res = classDef.Aliases.Any;
				else
					Mapping.Error(InterfacesStringRes.sFeatureDoesNotSpecifyAlias(classDef.Name, propertyname));
			}
			else
			{
				res = classDef.AllAliases[aliasName];
				if (res == null)
					Mapping.Error(InterfacesStringRes.sFeatureHasInvalidAlias(classDef.Name, propertyname, aliasName));
			}
			return res;
		}

		/// <summary>
		/// Columns are resolved only when both the alias and its table are known; the feature
		/// itself is added either way unless its name repeats one already in the class.
		/// </summary>
		public void ReadAttribute(XmlNode node, ClassDefinition classDef)
		{
			AttributeDefinition attribute = new AttributeDefinition();
			attribute.Name = GetAttribute(node, "Name");
			attribute.Alias = GetAlias(GetAttribute(node,"Alias"), classDef, attribute.Name);
			if (attribute.Alias != null  &&  attribute.Alias.Table != null)
			{
			    string[] cols = GetAttribute(node, "Columns",',');
			    // Splitting never returns an empty array: a missing Columns attribute gives one
			    // empty name, which falls back to the feature name here.
			    if ((cols.Length == 0 || (cols.Length == 1 && IsEmpty(cols[0]))) && ImplicitColumnInFeatures)
			        cols = new string[] { attribute.Name };
			    bool allowNull = GetBoolAttribute(node, "AllowNULL");
			    // A missing Length, Scale or Precision here defaults to 255 each.
			    int length = GetIntAttribute(node, "Length", 255);
			    int scale = GetIntAttribute(node, "Scale", 255);
			    int precission = GetIntAttribute(node, "Precision", 255);
			    foreach (String colname in cols)
			    {
			        ColumnDefinition column = attribute.Alias.Table.GetColumn(colname);
			        if (column == null)
			        {
			            Mapping.Error(InterfacesStringRes.sUnknownColumnInAttribute(colname, classDef.Name, attribute.Name));
			        }
			        else
			        {    
			            // Columns marked explicit, as ReadColumn does for declared columns, keep
			            // their own settings. For others AllowNull is OR-ed, so once any feature
			            // sharing the column allows null it stays allowed, e.g. flags false then
			            // true leave it true.
			            if(!column.TypeIsExplicit)
			            {
			                column.AllowNull |= allowNull;
			                column.Length = length;
			                column.Scale = scale;
			                column.Precision = precission;
			            }
			            attribute.Columns.Add(column);
			        }
			    }
			}
			attribute.AttributeMapper = GetAttribute(node, "AttributeMapper");
			attribute.Pseudo = GetBoolAttribute(node, "IsPseudo");
			if (classDef.Features[attribute.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateFeatureDefinitionsInClass(attribute.Name, classDef.Name));
			else
				classDef.Features.Add(attribute);
		}

		/// <summary>
		/// Reads the columns holding the other end's key and the Key attribute in the form
		/// Class.KeyName; when both resolve, the key's signature length must equal the number of
		/// link columns.
		/// </summary>
		public void ReadSingleLink(XmlNode node, ClassDefinition classDef)
		{
			SingleLinkDefinition slink = new SingleLinkDefinition();
			slink.Name = GetAttribute(node, "Name");
			slink.Alias = GetAlias(GetAttribute(node, "Alias"), classDef, slink.Name);
			slink.Mandatory = GetBoolAttribute(node, "Mandatory");
			if (slink.Alias != null  &&  slink.Alias.Table != null)
			{
				string[] cols = GetAttribute(node, "Columns", ',');
				if ((cols.Length == 0 || (cols.Length == 1 && IsEmpty(cols[0]))) && ImplicitColumnInFeatures)
					cols = new string[] { slink.Name };
				foreach (String colname in cols)
				{
					// Unlike attributes, empty names are skipped here, so without implicit columns a
					// link with no Columns attribute ends up with zero columns.
					if (colname != null && colname.Length > 0)
					{
						ColumnDefinition column = slink.Alias.Table.GetColumn(colname);
						if (column == null)
							Mapping.Error(InterfacesStringRes.sUnknownColumnInSingleLink(colname, classDef.Name, slink.Name));
						else
						{
							// Unlike attributes, this ignores TypeIsExplicit and replaces the
							// value: a mandatory link makes its columns non-nullable.
							column.AllowNull = !slink.Mandatory;
							slink.Columns.Add(column);
						}
					}
				}
				// Looked up only when named; the ColumnReference wraps whatever GetColumn returns.
				string ordername = GetAttribute(node, "OrderColumn");
				if (ordername != null && ordername.Length > 0)
					slink.OrderColumn = new ColumnReference(slink.Alias, slink.Alias.Table.GetColumn(ordername));
			}
			
			// Splitting on '.' must give exactly two parts, e.g. "Person.Id" gives class Person
			// and key Id, while "Id" or "A.B.C" is a syntax error.
			string[] theKey = GetAttribute(node, "Key",'.');
			if(!(theKey.Length == 2))
				Mapping.Error(InterfacesStringRes.sInvalidSyntaxForKeyInSingleLink(classDef.Name, slink.Name));
			else
			{
				string otherSideClassName = theKey[0];
				string otherSideKeyName = theKey[1];
				if (IsEmpty(otherSideClassName) || IsEmpty(otherSideKeyName))
				{
					Mapping.Error(InterfacesStringRes.sSingleLinkDoesNotSpecifyKey(classDef.Name, slink.Name));
				}
				else
				{
					// Every accepted class exists by pass 3, so the other end may be declared
					// anywhere; its names are kept even when the class is unknown.
					slink.OtherEnd = Mapping.Classes[otherSideClassName];
					slink.OtherEndName = otherSideClassName;
					slink.KeyName = otherSideKeyName;
					
					if (slink.OtherEnd != null)
					{
						slink.Key = ORMappingDefinition.FindKeyDefinition(slink.OtherEnd, otherSideKeyName);
						if (slink.Key == null)
						{
							Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedKey(classDef.Name, slink.Name, otherSideKeyName, otherSideClassName));
						}
						else if (slink.Key.Signature.Count != slink.Columns.Count)
						{
							// Reached when the counts differ, e.g. a key with Signature "A,B"
							// against a link with one column.
							Mapping.Error(InterfacesStringRes.sSingleLinkKeyColumnCountDiffers(classDef.Name, slink.Name, otherSideKeyName, otherSideClassName));
						}

					}
				}
			}
			slink.IsConstrained = GetBoolAttribute(node, "IsConstrained");
			if (classDef.Features[slink.Name] != null)
				Mapping.Error(InterfacesStringRes.sDuplicateFeatureDefinitionsInClass(slink.Name, classDef.Name));
			else
				classDef.Features.Add(slink);
		}

		/// <summary>
		/// Discriminator definitions were read in pass 1, so the lookup can succeed wherever they
		/// appear; an unknown name is reported and no value is added.
		/// </summary>
		public void ReadDiscriminatorValue(XmlNode node, ClassDefinition classDef)
		{
			DiscriminatorValue discrVal = new DiscriminatorValue();
			string discrName = GetAttribute(node, "Name");
			discrVal.Discriminator = ORMappingDefinition.FindDiscriminator(classDef, discrName);
			if (discrVal.Discriminator == null)
			{
				Mapping.Error(InterfacesStringRes.sTypeConditionRefersToUndefinedDiscriminator(classDef.Name, discrName));
			}
			else
			{
				discrVal.Class_ = classDef;
				discrVal.Value = GetAttribute(node, "Value");
				discrVal.IsFinal = GetBoolAttribute(node, "IsFinal");
				classDef.DiscriminatorValues.Add(discrVal);
			}
		}

		/// <summary>
		/// Has no duplicate check: every DiscriminatorDef is appended.
		/// </summary>
		public void ReadDiscriminatorDef(XmlNode node, ClassDefinition classDef)
		{
			DiscriminatorDef discrDef = new DiscriminatorDef();
			string name = GetAttribute(node, "Name");
			discrDef.Name = name;
			discrDef.Signature = GetAttribute(node, "Signature");
			classDef.Discriminators.Add(discrDef);
		}

		/// <summary>
		/// An unknown discriminator is reported and nothing is added. When the alias has a table,
		/// Column must name one of its columns or the implementation is dropped; without a table it
		/// is added with no ColumnRef.
		/// </summary>
		public void ReadDiscriminatorImpl(XmlNode node, AliasDefinition aliasDef, ClassDefinition classDef)
		{
			string name = GetAttribute(node, "Name");
			DiscriminatorDef discrDef = ORMappingDefinition.FindDiscriminator(classDef,name);
			if (discrDef == null)
			{
				if (classDef != null && aliasDef != null)
					Mapping.Error(InterfacesStringRes.sTypeDiscriminatorImplementationRefersToUnknownDiscriminator(classDef.Name, aliasDef.Name, name));
				return;
			}
			DiscriminatorImplementation discrImpl = new DiscriminatorImplementation(aliasDef);
			discrImpl.Discriminator = discrDef;
			if (aliasDef != null && aliasDef.Table != null)
			{
				
				//columnname in alias storing diskriminator value
				string columnName = GetAttribute(node, "Column");
				ColumnDefinition column = aliasDef.Table.GetColumn(columnName);
				if (column == null)
				{
					Mapping.Error(InterfacesStringRes.sTypeDiscriminatorImplementationRefersToUnknownColumn(classDef.Name, aliasDef.Name, columnName, aliasDef.Table.Name));
					return;
				}
				discrImpl.ColumnRef = new ColumnReference(aliasDef, column);	
			}
			aliasDef.Discriminators.Add(discrImpl);
		}

		/// <summary>
		/// An empty name is reported but processing goes on with it. A name already used in the
		/// alias, or one FindKeyDefinition can't resolve, stops this key before any child is read.
		/// </summary>
		public void ReadKeyImpl(XmlNode node, ClassDefinition classDef, AliasDefinition aliasDef)
		{
			string keyName = GetAttribute(node, "Name");
			if (keyName == null || keyName.Length == 0)
				Mapping.Error(InterfacesStringRes.sAliasContainsKeyWithNoName(classDef.Name, aliasDef.Name));

			if (aliasDef.Keys[keyName] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateKeysInAlias(keyName, classDef.Name, aliasDef.Name));
			}
			else
			{
				KeyImplementation keyImpl = new KeyImplementation(aliasDef);
				keyImpl.Key = ORMappingDefinition.FindKeyDefinition(classDef, keyName);
				if (keyImpl.Key == null)
				{
					Mapping.Error(InterfacesStringRes.sAliasKeyRefersToNonExistingKey(keyName, aliasDef.Name, classDef.Name));
				}
				else
				{
					keyImpl.AutoInc = GetBoolAttribute(node, "IsAutoInc");
					// Children are read in document order; an unknown KeyColumn or
					// DiscriminatorColumn name records an error and returns at once, so the key
					// implementation is not added and later children are skipped.
					foreach (XmlNode childNode in node.ChildNodes)
					{
						switch (childNode.Name)
						{
							case "KeyColumn":
								if (aliasDef != null  &&  aliasDef.Table != null)
								{
									//columnname in alias storing key value
									string columnName = GetAttribute(childNode, "Name");
									ColumnDefinition column = aliasDef.Table.GetColumn(columnName);
									if (column == null)
									{
										Mapping.Error(InterfacesStringRes.sUnknownColumnNameInKeyImpl(columnName, classDef.Name, aliasDef.Name));
										return;
									}
									keyImpl.KeyColumns.Add(new ColumnReference(aliasDef, column));
								}
								break;

							case "DiscriminatorColumn":
								if (aliasDef != null  &&  aliasDef.Table != null)
								{
									string columnName = GetAttribute(childNode, "Name");
									ColumnDefinition column = aliasDef.Table.GetColumn(columnName);
									if (column == null)
									{
										Mapping.Error(InterfacesStringRes.sUnknownColumnNameInDiscriminatorColumn(columnName, classDef.Name, aliasDef.Name));
										return;
									}
									keyImpl.DiscriminatorColumns.Add(new ColumnReference(aliasDef, aliasDef.Table.GetColumn(GetAttribute(childNode, "Name"))));
					
								}
								break;
							case "ConstantColumn":
								ReadConstantColumn(childNode, aliasDef, keyImpl);
								break;
							case ORMappingXmlReader.COMMENTNAME:
								break;
							default:
								Mapping.Warning(InterfacesStringRes.sUnknownElementInKey(childNode.Name, classDef.Name, aliasDef.Name, keyImpl.Key.Name));
								break;
						}
					}
					// For a table whose database has an empty name and which has no primary index
					// yet, a primary index is built from the key, discriminator and constant
					// columns in that order; e.g. table Person gives IX_PERSON.
					if (aliasDef.Table != null  &&  aliasDef.Table.Database.Name.Length == 0  &&  !aliasDef.Table.HasPrimaryKeyIndex)
					{
						IndexDefinition index = new IndexDefinition(aliasDef.Table, "IX_" + aliasDef.Table.Name.ToUpper(CultureInfo.InvariantCulture));
						foreach (ColumnReference column in keyImpl.KeyColumns)
							index.Columns.Add(column.Column);
                        foreach (ColumnReference column in keyImpl.DiscriminatorColumns)
                            index.Columns.Add(column.Column);
						foreach (ConstantColumnDefinition column in keyImpl.ConstantColumns)
							index.Columns.Add(column.ColumnRef.Column);
						index.IsPrimary = true;
						aliasDef.Table.Indices.Add(index);
					}
					aliasDef.Keys.Add(keyImpl);
				}
			}
		}

		/// <summary>
		/// The column reference is set only when the alias has a table and wraps whatever GetColumn
		/// returns; Value and Signature are kept as written.
		/// </summary>
		private void ReadConstantColumn(XmlNode node, AliasDefinition aliasDef, KeyImplementation keyImpl)
		{
			ConstantColumnDefinition constCol = new ConstantColumnDefinition();
			if (aliasDef != null  &&  aliasDef.Table != null)
				constCol.ColumnRef = new ColumnReference(aliasDef, aliasDef.Table.GetColumn(GetAttribute(node, "Name")));
			constCol.Value = GetAttribute(node, "Value");
			constCol.Signature = GetAttribute(node, "Signature");
			keyImpl.ConstantColumns.Add(constCol);
		}












		/// <summary>
		/// Tables are read in two sweeps, all columns first and then indexes and foreign keys, so a
		/// foreign key may name columns of a table declared later in the same Database element.
		/// </summary>
		private void ReadDatabase(XmlNode node)
		{
			DatabaseDefinition db = new DatabaseDefinition(Mapping, GetAttribute(node, "Name"));
			db.AllowImplicitDefinitions = GetBoolAttribute(node, "AllowImplicitDefinitions");
			//pass 1
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "Table")
				{
					ReadTablePass1(childNode, db);
				}
			}
			//pass 2
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.Name == "Table")
				{
					ReadTablePass2(childNode, db);
				}
			}
		}

		/// <summary>
		/// Holds only tables that passed the duplicate-name check; ReadTablePass2 passes null for
		/// others, which ReadIndex and ReadForeignKey ignore.
		/// </summary>
		Dictionary<XmlNode, TableDefinition> tablemap = new Dictionary<XmlNode, TableDefinition>();


		/// <summary>
		/// The first Table with a given name in a database wins; Index and ForeignKey children wait
		/// for pass 2, comments are skipped and anything else draws a warning.
		/// </summary>
		private void ReadTablePass1(XmlNode node, DatabaseDefinition db)
		{
			string TableName = GetAttribute(node, "Name");
			if (db.Tables[TableName] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateTableDefinitions(TableName));
				return;
			}

			TableDefinition tableDef = new TableDefinition(db, TableName);
			tablemap[node] = tableDef; // for pass2
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "Column":
						ReadColumn(childNode, tableDef);
						break;
					case "Index":
					case "ForeignKey":
					case ORMappingXmlReader.COMMENTNAME:
						break;
					default:
						Mapping.Warning(InterfacesStringRes.sUnknownElementInTable(childNode.Name, tableDef.Name));
						break;
				}
			}
		}

		private void ReadTablePass2(XmlNode node, DatabaseDefinition db)
		{
			TableDefinition tableDef;
			if (!tablemap.TryGetValue(node, out tableDef))
				tableDef = null;
			foreach (XmlNode childNode in node.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "Index":
						ReadIndex(childNode, tableDef);
						break;
					case "ForeignKey":
						ReadForeignKey(childNode, tableDef);
						break;
				}
			}
		}

		/// <summary>
		/// Reads what the generator writes. Its IsCaseSensitive attribute is the inverse of IsCaseInsensitive.
		/// An unknown column throws, which the document-level catch reports as an error.
		/// </summary>
		private void ReadIndex(XmlNode node, TableDefinition tableDef)
		{
			if (tableDef == null)
				return;
			IndexDefinition index = new IndexDefinition(tableDef, GetAttribute(node, "Name"));
			foreach (string colname in GetAttribute(node, "Columns", ','))
				index.Columns.Add(tableDef.GetColumn(colname));
			index.IsUnique = GetBoolAttribute(node, "IsUnique");
			index.IsCaseInsensitive = !GetBoolAttribute(node, "IsCaseSensitive");
			index.IsPrimary = GetBoolAttribute(node, "IsPrimary");
			index.IsDescending = GetBoolAttribute(node, "IsDescending");
			index.IsFilteredOnNotNull = GetBoolAttribute(node, "IsFilteredOnNotNull");
			tableDef.Indices.Add(index);
		}

		/// <summary>
		/// The foreign table is looked up in the same database as the owning table.
		/// </summary>
		private void ReadForeignKey(XmlNode node, TableDefinition tableDef)
		{
			if (tableDef == null)
				return;
			ForeignKeyDefinition fk = new ForeignKeyDefinition(tableDef, GetAttribute(node, "Name"));
			TableDefinition foreignTable = tableDef.Database.GetTable(GetAttribute(node, "Table"));
			foreach (string colname in GetAttribute(node, "Columns", ','))
				fk.OwnColumns.Add(tableDef.GetColumn(colname));
			foreach (string colname in GetAttribute(node, "ForeignColumns", ','))
				fk.ForeignColumns.Add(foreignTable.GetColumn(colname));
			tableDef.ForeignKeys.Add(fk);
		}

		/// <summary>
		/// A repeated column name within a table is reported and skipped. A missing Length defaults
		/// to 255, Scale and Precision to -1.
		/// </summary>
		private void ReadColumn(XmlNode node, TableDefinition tableDef)
		{
			string columnName = GetAttribute(node, "Name");
			if (tableDef.Columns[columnName] != null)
			{
				Mapping.Error(InterfacesStringRes.sDuplicateColumnDefinitions(columnName, tableDef.Name));
				return;
			}

			ColumnDefinition columnDef = new ColumnDefinition(tableDef, columnName);
			columnDef.AllowNull = GetBoolAttribute(node, "AllowNULL");
			columnDef.Length = GetIntAttribute(node, "Length", 255);
			columnDef.Scale = GetIntAttribute(node, "Scale", -1);
			columnDef.Precision = GetIntAttribute(node, "Precision", -1);

			columnDef.SqlType = GetAttribute(node, "Type");
			// Marking the column explicit makes ReadAttribute leave its nullability and sizes
			// alone.
			columnDef.TypeIsExplicit = true;
			columnDef.DefaultValue = GetAttribute(node, "DefaultValue");
		}
	}
}
