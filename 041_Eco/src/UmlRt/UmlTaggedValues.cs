/*
 * Reads typed values from a model element's tagged-value collection. Each nested descriptor pairs
 * a tag name with a typed getter. BooleanTV and IntTV go through the static AsBool and AsInt
 * helpers, and StringTV reads the collection directly. EnumTV subclasses such as PersistenceTV
 * check the stored text against a fixed set of allowed values. String comparisons go through
 * StrEqual, and shared descriptors for the documentation, derived and persistence tags are exposed
 * as static fields.
 */
using System;
using System.Text;
using Eco.Interfaces;
using Eco.Support;

namespace Eco.UmlRt
{
	public abstract class UmlTaggedValues
	{
    public abstract class TaggedValue
    {
      public abstract string Tag {get;}
    }

    public class BooleanTV : TaggedValue
    {
      private readonly string m_Tag;
      public override string Tag
      {
        get { return m_Tag; }
      }

      public BooleanTV(string tag)
      {
        m_Tag = tag;
      }

      public bool GetValue(ITaggedValueCollection taggedValues, bool defaultValue)
      {
        return AsBool(taggedValues, Tag, defaultValue);
      }

      /// <summary>
      /// Unlike the defaulting overload, this throws ArgumentOutOfRangeException when the tag is
      /// absent.
      /// </summary>
      public bool GetValue(ITaggedValueCollection taggedValues)
      {
        return AsBool(taggedValues, Tag);
      }
    }

    public class IntTV : TaggedValue
    {
      private readonly string m_Tag;
      private readonly int m_defaultValue;
      public override string Tag
      {
        get { return m_Tag; }
      }

      public int DefaultValue
      {
        get { return m_defaultValue; }
      }

      public IntTV(string tag, int defaultValue)
      {
        m_Tag = tag;
        m_defaultValue = defaultValue;
      }

      public int GetValue(ITaggedValueCollection taggedValues, int defaultValue)
      {
        return AsInt(taggedValues, Tag, defaultValue);
      }

      /// <summary>
      /// Falls back to the default fixed at construction, so a missing tag never throws here; a
      /// value that is present but not numeric still does.
      /// </summary>
      public int GetValue(ITaggedValueCollection taggedValues)
      {
        return AsInt(taggedValues, Tag, DefaultValue);
      }
    }

    public class StringTV : TaggedValue
    {
      private readonly string m_Tag;
      public override string Tag
      {
        get { return m_Tag; }
      }

      public StringTV(string tag)
      {
        m_Tag = tag;
      }

      public string GetValue(ITaggedValueCollection taggedValues, string defaultValue)
      {
        if (taggedValues == null)
          throw new ArgumentNullException("taggedValues");
        return taggedValues.ValueForTag(Tag, defaultValue);
      }

      /// <summary>
      /// Both overloads throw on a null collection, unlike TryGetValue, and leave a missing tag to
      /// ValueForTag.
      /// </summary>
      public string GetValue(ITaggedValueCollection taggedValues)
      {
        if (taggedValues == null)
          throw new ArgumentNullException("taggedValues");
        return taggedValues.ValueForTag(Tag);
      }

      /// <summary>
      /// Returns false, with result set to "", when the collection is null, the tag is absent, or
      /// its value is null or empty; a stored value "abc" gives true and result "abc".
      /// </summary>
      public bool TryGetValue(ITaggedValueCollection taggedValues, out string result)
      {
        result = "";
        if (taggedValues != null)
        {
          var tv = taggedValues.GetItemByTag(Tag);
          if (tv != null)
          {
            if (tv.Value != null)
            {
              result = tv.Value;
            }
          }
        }
        return !string.IsNullOrEmpty(result);
      }
    
    }

    public abstract class EnumTV : TaggedValue
    {
      public abstract System.Collections.Generic.IEnumerable<string> AllValues { get; }

      /// <summary>
      /// Builds a bracketed, comma-separated list for error messages: PersistenceTV yields
      /// "[persistent, transient]", and an empty AllValues yields "[]".
      /// </summary>
      public string FormatAllValues()
      {
        var bFirst = true;
        var sb = new StringBuilder();
        sb.Append("[");
        foreach (var value in AllValues)
        {
          if (!bFirst)
            sb.Append(", ");
          bFirst = false;
          sb.Append(value);
        }
        sb.Append("]");
        return sb.ToString();
      }
    }

    public class PersistenceTV : EnumTV
    {
      public override string Tag
      {
        get { return "persistence"; }
      }

      public static string Persistent
      {
        get { return "persistent"; }
      }

      public static string Transient
      {
        get { return "transient"; }
      }

      /// <summary>
      /// Matches the stored value against "persistent" and "transient" with StrEqual. Any other
      /// value throws ArgumentOutOfRangeException, whose message carries the tag, the allowed
      /// values and the value found.
      /// </summary>
      public bool GetIsPersistent(ITaggedValueCollection taggedValues)
      {
        if (taggedValues == null)
          throw new ArgumentNullException("taggedValues");
        var tagged = taggedValues.GetItemByTag(Tag);
        if (StrEqual(tagged.Value, Persistent))
          return true;
        if(StrEqual(tagged.Value, Transient))
          return false;
        throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), tagged.Value));
      }

      public override System.Collections.Generic.IEnumerable<string> AllValues
      {
        get
        {
          return new[]
                   {
                     Persistent,
                     Transient
                   };
        }
      }
    }

    /// <summary>
    /// Checks == first, which covers two nulls or identical text, before falling back to
    /// EcoSupport.CaseIndependentEqual.
    /// </summary>
    static protected bool StrEqual(string s1, string s2)
    {
      if (s1 == s2)
        return true;
      return EcoSupport.CaseIndependentEqual(s1, s2);
    }

		/// <summary>
		/// Shared descriptor instances for commonly read tags; each holds only its readonly tag
		/// name.
		/// </summary>
		public readonly static StringTV Documentation = new StringTV("documentation");
    public readonly static BooleanTV Derived = new BooleanTV("derived");
    public readonly static PersistenceTV Persistence = new PersistenceTV();

    /// <summary>
    /// A missing tag yields defaultValue, but a value that is present and does not parse still
    /// throws rather than falling back.
    /// </summary>
    public static int AsInt(ITaggedValueCollection taggedValues, string tag, int defaultValue)
    {
      if (taggedValues == null)
        throw new ArgumentNullException("taggedValues");
      var Tagged = taggedValues.GetItemByTag(tag);
      if(Tagged == null)
        return defaultValue;
      return AsInt(Tagged.Value);
    }

    public static int AsInt(ITaggedValueCollection taggedValues, string tag)
    {
      if (taggedValues == null)
        throw new ArgumentNullException("taggedValues");
      var Tagged = taggedValues.GetItemByTag(tag);
      if (Tagged == null)
        throw new ArgumentOutOfRangeException("tag");
      return AsInt(Tagged.Value);
    }

    /// <summary>
    /// Parses with int.TryParse, so "42" gives 42, while "4.2", "" or text beyond the int range
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static int AsInt(string value)
    {
      int val;
      if (!int.TryParse(value, out val))
        throw new ArgumentOutOfRangeException(InterfacesStringRes.sInvalidIntegerTVValue(value));
      return val;
    }

		public const string TrueString = "True";
		public const string FalseString = "False";

    /// <summary>
    /// Same pattern as AsInt: the default applies only to a missing tag.
    /// </summary>
    public static bool AsBool(ITaggedValueCollection taggedValues, string tag, bool defaultValue)
    {
      if (taggedValues == null)
        throw new ArgumentNullException("taggedValues");
      var Tagged = taggedValues.GetItemByTag(tag);
      if (Tagged == null)
        return defaultValue;
      return AsBool(Tagged.Value);
    }

    public static bool AsBool(ITaggedValueCollection taggedValues, string tag)
    {
      if (taggedValues == null)
        throw new ArgumentNullException("taggedValues");
      var Tagged = taggedValues.GetItemByTag(tag);
      if (Tagged == null)
        throw new ArgumentOutOfRangeException("tag");
      return AsBool(Tagged.Value);
    }

    /// <summary>
    /// Only text matching TrueString under StrEqual gives true; anything else, such as "False",
    /// "yes" or "1", gives false without throwing.
    /// </summary>
    public static bool AsBool(string value)
    {
      if (StrEqual(value, TrueString))
        return true;
      return false;
    }

		/// <summary>
		/// Produces the TrueString and FalseString constants, so AsBool(BoolAsString(v)) returns v
		/// for either value.
		/// </summary>
		public static string BoolAsString(bool value)
		{
			if (value)
				return TrueString;
			return FalseString;
		}

	}
}
