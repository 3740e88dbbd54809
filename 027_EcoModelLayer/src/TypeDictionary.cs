/*
 * Maps data type names to TypeDictionaryEntry records and loads them from an XML configuration.
 * Entries are indexed by canonical name. Common names go either into a case-sensitive table or
 * into a case-insensitive table keyed by upper-cased names. Per-language code names, which come
 * from the CLR type, are held in separate tables that entries update through internal callbacks.
 * LookupDatatype removes array and nullable suffixes, resolves the base name to its canonical
 * form, adds the suffixes back and fetches the Datatype from IDatatypeCache. TypeDictionaryReader
 * parses EcoDatatypes/Type elements and creates or updates entries.
 */
namespace Eco.ModelLayer
{
	using System;
	using System.Xml;
	using System.Collections;
	using System.Collections.Generic;
	using Eco.ObjectRepresentation;
	using Eco.UmlRt;

	public class TypeDictionary
	{
		/// <summary>
		/// Canonical name to entry; AddType rejects duplicate keys.
		/// </summary>
		private Hashtable m_CanonicalNameDictionary = new Hashtable();
		private Hashtable m_CommonNameDictionary = new Hashtable();
		/// <summary>
		/// Keys are upper-cased on both insert and lookup, so "string" and "STRING" hit the same
		/// slot.
		/// </summary>
		private Hashtable m_CommonNameCaseInsensitiveDictionary = new Hashtable();
		/// <summary>
		/// Language to an inner Hashtable that maps a code name to its entry; each inner table is
		/// created on first use by AddLanguageName.
		/// </summary>
		private Hashtable languageNames = new Hashtable();
		private TypeDictionaryEntry m_DefaultType;

		public static string Delphi = "Delphi";
		public static string CSharp = "C#";
		public static string[] AllLanguages = new string[] { Delphi, CSharp };

		/// <summary>
		/// Seeds a "String" entry for System.String, which is also the DefaultType. Assigning Type
		/// registers "System.String" as a code name for both Delphi and C#.
		/// </summary>
		public TypeDictionary()
		{
			m_DefaultType = new TypeDictionaryEntry("String", this);
			m_DefaultType.Type = typeof(string);
			m_DefaultType.AddCommonName("String", false);
			m_DefaultType.SetLanguageName(TypeDictionary.Delphi, "string");
			m_DefaultType.SetLanguageName(TypeDictionary.CSharp, "string");
			AddType(m_DefaultType);
		}

		public TypeDictionaryEntry GetType(String name)
		{
			if (name == null)
				return null;
			return (TypeDictionaryEntry)m_CanonicalNameDictionary[name];
		}
		/// <summary>
		/// The case-sensitive table wins; otherwise the name is upper-cased and looked up again. So
		/// "string" finds an entry registered case-insensitively as "String".
		/// </summary>
		public TypeDictionaryEntry GetTypeByCommonName(String name)
		{
			TypeDictionaryEntry e = (TypeDictionaryEntry)m_CommonNameDictionary[name];
			if (e == null)
				e = (TypeDictionaryEntry)m_CommonNameCaseInsensitiveDictionary[name.ToUpper()];
			return e;
		}
		/// <summary>
		/// Throws if the canonical name already exists. Only the case-sensitive common-name table
		/// is cleaned; case-insensitive entries are left alone.
		/// </summary>
		public void AddType(TypeDictionaryEntry type)
		{
			if (m_CanonicalNameDictionary.ContainsKey(type.CanonicalName))
				throw new ArgumentException(ModelLayerStringRes.sCannotAddCanonicalName(type.CanonicalName));
			m_CanonicalNameDictionary[type.CanonicalName] = type;
			// If old common name was registered, remove it.
			m_CommonNameDictionary.Remove(type.CanonicalName);
		}

		/// <summary>
		/// A name that is already another entry's canonical name is ignored, so common names cannot
		/// redirect a canonical lookup. Re-adding a common name overwrites the earlier entry.
		/// </summary>
		internal void AddCommonName(TypeDictionaryEntry entry, string name, bool caseSensitive)
		{
			if (! m_CanonicalNameDictionary.ContainsKey(name) || m_CanonicalNameDictionary[name] == entry)
			{
				if (caseSensitive)
					m_CommonNameDictionary[name] = entry;
				else
					m_CommonNameCaseInsensitiveDictionary[name.ToUpper()] = entry;
			}
		}

		internal void AddLanguageName(TypeDictionaryEntry entry, string language, string name)
		{
			Hashtable table = languageNames[language] as Hashtable;
			if (table == null)
			{
				table = new Hashtable();
				languageNames[language] = table;
			}
			// Registering the same code name again overwrites the previous entry for that
			// language.
			table[name] = entry;
		}

		internal void RemoveLanguageName(string language, string name)
		{
			Hashtable table = languageNames[language] as Hashtable;
			if (table != null)
				table.Remove(name);
		}
		
		public TypeDictionaryEntry DefaultType
		{
			get { return m_DefaultType; }
			set { m_DefaultType = value; }
		}

		/// <summary>
		/// Returns null for an unknown language or name; the name must match exactly, for example
		/// "System.String".
		/// </summary>
		public TypeDictionaryEntry LookupCodeName(string language, string name)
		{
			Hashtable table = languageNames[language] as Hashtable;
			if (table == null)
				return null;
			return table[name] as TypeDictionaryEntry;
		}
		
		/// <summary>
		/// The TypeDictionary and IDatatypeCache services must both be registered with the
		/// provider. Example: "Foo?[]" loses "[]" (arrayCount 1), then "?", and resolves "Foo" to
		/// canonical C. The result is "C[]?", with the nullable marker placed after the array
		/// brackets.
		/// </summary>
		public static Datatype LookupDatatype(string name, IEcoServiceProvider sp)
		{
			TypeDictionary dictionary = sp.GetEcoService(typeof(TypeDictionary)) as TypeDictionary;
			
			if (name == null || name.Length == 0)
				return null;
			
			int arrayCount = 0;
			// Trims between strips, so "Foo [] []" yields arrayCount 2 and base "Foo".
			while (name.EndsWith("[]"))
			{
				name = name.Remove(name.Length - 2).Trim();
				arrayCount++;
			}
			
			string nullMarker = "";
			if (name.EndsWith("?"))
			{
				nullMarker = "?";
				name = name.Substring(0, name.Length - 1);
			}

			// Canonical names are tried before common names; an unknown name passes through
			// unchanged.
			TypeDictionaryEntry entry = dictionary.GetType(name);
			if (entry == null)
				entry = dictionary.GetTypeByCommonName(name);
			string canonicalName;
			if (entry != null)
				canonicalName = entry.CanonicalName;
			else
				canonicalName = name;
		
			for (int i = 0; i < arrayCount; i++)
				canonicalName += "[]";
			canonicalName += nullMarker;

			IDatatypeCache dtc = sp.GetEcoService<IDatatypeCache>();
			Datatype result = dtc.GetDatatypeByName(canonicalName);
			// If nothing is cached under that name, a new Datatype carrying only the name is
			// returned; it is not added to the cache here.
			if (result == null)
			{
				result = new Datatype(sp);
				result.Name = canonicalName;
			}
			return result;
		}

		public ICollection Entries
		{
			// This is the Hashtable's Values view, so entries added later appear in it.
			get { return m_CanonicalNameDictionary.Values; }
		}
	}

	public class TypeDictionaryReader
	{
		public TypeDictionaryReader()
		{
		}

		/// <summary>
		/// Throws for a null or empty name. Setting XmlResolver to null stops external resources
		/// from being resolved, and the finally block closes the reader even when Load throws.
		/// </summary>
		public void ReadFromFile(String fileName, TypeDictionary dictionary)
		{
			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName", ModelLayerStringRes.sFileNameIsEmpty);

			// Read xml file
			XmlDocument doc = new XmlDocument();
			XmlTextReader textReader = new XmlTextReader(fileName);
			textReader.WhitespaceHandling = WhitespaceHandling.None;
			textReader.XmlResolver = null;
			try
			{
				doc.Load(textReader);
			}
			finally
			{
				textReader.Close();
			}
			ReadXml(doc, dictionary);
		}

		/// <summary>
		/// Only top-level EcoDatatypes elements are processed.
		/// </summary>
		public void ReadXml(XmlDocument doc, TypeDictionary dictionary)
		{
			foreach (XmlNode node in doc.ChildNodes)
			{
				if (node.Name == "EcoDatatypes")
					ReadDatatypes(node, dictionary);
			}
		}

		void ReadDatatypes(XmlNode node, TypeDictionary dictionary)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "Type")
					ReadDatatype(child, dictionary);
			}
		}

		/// <summary>
		/// A missing attribute yields ""; ReadDatatype treats that as a missing canonical name.
		/// </summary>
		string GetValue(XmlNode node, string attributeName)
		{
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Name == attributeName)
					return attr.Value;
			}
			return "";
		}

		/// <summary>
		/// Only the exact text "true" counts as true, so "True" gives false.
		/// </summary>
		bool GetBooleanValue(XmlNode node, string attributeName, bool defaultValue)
		{
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Name == attributeName)
					return attr.Value == "true";
			}
			return defaultValue;
		}

		/// <summary>
		/// Throws when CanonicalName is missing. If Type.GetType cannot resolve the Type attribute,
		/// the element is skipped without error and no entry is created. An existing entry is
		/// reused, so a second file can replace its Type and add names.
		/// </summary>
		private void ReadDatatype(XmlNode node, TypeDictionary dictionary)
		{
			string name = GetValue(node, "CanonicalName");
			if (name == "")
				throw new ArgumentException(ModelLayerStringRes.sTypeWithNoNameInConfig);
			Type type = Type.GetType(GetValue(node, "Type"), false, false);
			if (type == null)
				return;
			TypeDictionaryEntry entry = dictionary.GetType(name);
			if (entry == null)
			{
				entry = new TypeDictionaryEntry(name, dictionary);
				dictionary.AddType(entry);
			}
			entry.Type = type;

			// CommonName defaults to case-insensitive; unrecognised child elements are ignored.
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "CommonName")
					entry.AddCommonName(GetValue(child, "Name"), GetBooleanValue(child, "CaseSensitive", false));
				if (child.Name == "LanguageName")
					entry.SetLanguageName(GetValue(child, "Language"), GetValue(child, "Name"));
				if (child.Name == "TaggedValue")
					entry.SetTaggedValue(GetValue(child, "Tag"), GetValue(child, "Value"));
			}
		}
	}
}
