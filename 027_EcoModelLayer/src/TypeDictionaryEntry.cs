/*
 * Describes one data type: its canonical name, CLR Type, per-language names and tagged values.
 * Common names and Type-derived code names are stored in the owning TypeDictionary rather than in
 * the entry, so the entry needs that dictionary from construction.
 */
namespace Eco.ModelLayer
{
	using System;
	using System.Collections;
	using Eco.UmlRt;

	public class TypeDictionaryEntry
	{
		private TypeDictionary m_Dictionary;
		private String m_CanonicalName;
		private Type m_Type;
		private Hashtable m_LanguageNames = new Hashtable();
		private Hashtable m_TaggedValues = new Hashtable();

		public TypeDictionaryEntry(String cannonicalName, TypeDictionary dictionary)
		{
			m_CanonicalName = cannonicalName;
			m_Dictionary = dictionary;
		}

		public String CanonicalName
		{
			get { return m_CanonicalName; }
		}

		public Type Type
		{
			get { return m_Type; }
			// Removes the old Type's ToString() code name for every language in AllLanguages, then
			// registers the new one. The new value must be non-null, because its ToString() is
			// registered.
			set
			{
				if (m_Type != null)
				{
					foreach (string language in TypeDictionary.AllLanguages)
						m_Dictionary.RemoveLanguageName(language, m_Type.ToString());
				}
				m_Type = value;
				foreach (string language in TypeDictionary.AllLanguages)
					m_Dictionary.AddLanguageName(this, language, Type.ToString());

			}
		}

		public void AddCommonName(string name, bool caseSensitive)
		{
			m_Dictionary.AddCommonName(this, name, caseSensitive);
		}

		public String GetLanguageName(String language)
		{
			return (String)m_LanguageNames[language];
		}

		public bool HasLanguageName(string language)
		{
			return m_LanguageNames.ContainsKey(language);
		}

		/// <summary>
		/// Stored only in this entry; the dictionary's code-name tables are not touched.
		/// </summary>
		public void SetLanguageName(String language, string name)
		{
			m_LanguageNames[language] = name;
		}

		/// <summary>
		/// An absent tag yields String.Empty rather than null.
		/// </summary>
		public String GetTaggedValue(String tag)
		{
			ITaggedValue val = (ITaggedValue)m_TaggedValues[tag];
			if (val != null)
				return val.Value;
			return String.Empty;
		}

		public bool HasTaggedValue(String tag)
		{
			return m_TaggedValues.ContainsKey(tag);
		}

		/// <summary>
		/// An existing tag is updated in place, so arrays returned earlier by AllTaggedValues see
		/// the new value.
		/// </summary>
		public void SetTaggedValue(String tag, String value)
		{
			if (m_TaggedValues[tag] is XTaggedValueImpl val)
				val.Value = value;
			else
			{
				val = new XTaggedValueImpl(tag, value);
				m_TaggedValues[tag] = val;
			}
		}

		/// <summary>
		/// Returns a snapshot array whose order follows the Hashtable, which is unspecified.
		/// </summary>
		public ITaggedValue[] AllTaggedValues()
		{
			ITaggedValue[] result = new ITaggedValue[m_TaggedValues.Count];
			m_TaggedValues.Values.CopyTo(result, 0);
			return result;
		}
	}
}
