using System;
using System.Text;

namespace Eco.Persistence.Configuration
{
    using System.Globalization;

    /// <summary>
    /// Common contains utility functions used from the configuration control.
    /// </summary>
    public abstract class Common
    {
        /// <summary>
    /// A character array that is used to reduce model element names that are too long.
    /// </summary>
    internal const string TruncateCharacters = "ABCDEFGHIJKLMNOPQRSTUVXYZ01234567890_";

    /// <summary>
    /// Predicate to determine if a char is OK to use in an ANSI SQL identifier
    /// </summary>
    /// <param name="ch"></param>
    /// <returns></returns>
    private static bool IsAsciiChar(char ch)
    {
      // Quote characters count as allowed too, so quoted parts of a name pass through unmapped.
      return (ch >= 'a' && ch <= 'z') ||
        (ch >= 'A' && ch <= 'Z') ||
        (ch >= '0' && ch <= '9') ||
        ch == '_' || ch == '"' || ch == '\'';
    }

    /// <summary>
    /// "Translate" outside ascii characters to make them "look" a little less ugly.
    /// </summary>
    /// <param name="ch"></param>
        /// <param name="charMode">A char mode to decide what chars that are permitted</param>
    /// <returns></returns>
    private static Char MapAsciiChar(Char ch, IdentifierCharacterMode charMode)
    {
      // Outside MapNationalChars mode, every non-allowed character becomes '_'. Within it,
      // unlisted characters also become '_'.
      if (charMode == IdentifierCharacterMode.MapNationalChars)
        switch (ch)
        {
          case '\u00e0':
          case '\u00e1':
          case '\u00e2':
          case '\u00e3':
          case '\u00e4':
          case '\u00e5':
            return 'a';
          case '\u00e7':
            return 'c';
          case '\u00e8':
          case '\u00e9':
          case '\u00ea':
          case '\u00eb':
            return 'e';
          case '\u00ec':
          case '\u00ed':
          case '\u00ee':
          case '\u00ef':
            return 'i';
          case '\u00f1':
            return 'n';
          case '\u00f2':
          case '\u00f3':
          case '\u00f4':
          case '\u00f5':
          case '\u00f6':
            return 'o';
          case '\u00f8':
            return 'o';
          case '\u00f9':
          case '\u00fa':
          case '\u00fb':
          case '\u00fc':
            return 'u';
          case '\u00fd':
            return 'y';
          case '\u00ff':
            return 'y';
          case '\u00c0':
          case '\u00c1':
          case '\u00c2':
          case '\u00c3':
          case '\u00c4':
          case '\u00c5':
            return 'A';
          case '\u00c7':
            return 'C';
          case '\u00c8':
          case '\u00c9':
          case '\u00ca':
          case '\u00cb':
            return 'E';
          case '\u00cc':
          case '\u00cd':
          case '\u00ce':
          case '\u00cf':
            return 'I';
          case '\u00d0':
            return 'd';
          case '\u00d1':
            return 'N';
          case '\u00d2':
          case '\u00d3':
          case '\u00d4':
          case '\u00d5':
          case '\u00d6':
            return 'O';
          case '\u00d8':
            return 'O';
          case '\u00d9':
          case '\u00da':
          case '\u00db':
          case '\u00dc':
            return 'U';
          case '\u00dd':
            return 'Y';
          default:
            return '_';
        }
      else
        return '_';
    }

    /// <summary>
    /// Map all national characters to equivalent a..zA..Z, if (charMode is MapNationalChars).
    /// </summary>
    /// <param name="s"></param>
    /// <param name="charMode"></param>
    /// <returns></returns>
    public static string MapCharacters(string s, IdentifierCharacterMode charMode)
    {
      // In AllowUnicode mode the name is returned unchanged, with no character filtering.
      if (charMode == IdentifierCharacterMode.AllowUnicode)
      {
        return s;
      }
      else
      {
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
          if (IsAsciiChar(s[i]))
            result.Append(s[i]);
          else
            result.Append(MapAsciiChar(s[i], charMode));
        }
        return result.ToString();
      }
    }

    /// <summary>
    /// Apply prefix rules to name to expand it before using it.
    /// </summary>
    /// <param name="name">The name to expand</param>
    /// <param name="defaultName">Default name to use if name is empty.</param>
    /// <param name="maxLength">Maximum length of the name (longer names will be truncated)</param>
    /// <param name="config">The parent SqlDatabaseConfig</param>
    /// <param name="isTable">The name refers to a table</param>
    /// <param name="suffix">The suffix to use in disambiguate a reserved word</param>
    /// <returns></returns>
    public static string ExpandName(string name, string defaultName, int maxLength, SqlDatabaseConfig config, string suffix, bool isTable)
    {
      if (config == null) throw new ArgumentNullException("config");
      if (name == null) throw new ArgumentNullException("name");

      string result = name;
      // Placeholders are replaced first. If nothing was substituted and no tenant prefix was
      // added, the name is returned raw and skips mapping, reserved-word, length and case rules.
      result = result.Replace(TV_NAME, defaultName);
      result = result.Replace(TV_PREFIX, config.SystemTablePrefix);
      // The multi-tenant prefix applies only to table names and is added before the reserved-word
      // check and truncation.
      if (isTable && !String.IsNullOrEmpty(config.MultiTenantPrefix))
        result = config.MultiTenantPrefix + result;
      if (result == name)
        return result;
      result = MapCharacters(result, config.IdentifierCharacterMode);

      // Reserved words are matched in upper case. The suffix is added before truncation, so it can
      // be cut off again.
      if (config.ReservedWordsHash.ContainsKey(result.ToUpper(CultureInfo.InvariantCulture)))
        result = result + suffix;

      // Long names keep maxLength - 3 characters and then get up to three characters derived from
      // a 16-bit rotating XOR checksum of the whole name, written in base 37 from the low digit
      // up. For example, with maxLength 10 a 20-character name keeps 7 characters plus up to 3
      // checksum characters. A checksum of 0 adds nothing, so the result may be shorter than
      // maxLength. maxLength must be at least 3 or Substring throws.
      if (maxLength > 0 && result.Length > maxLength)
      {
        StringBuilder s = new StringBuilder();
        s.Append(result.Substring(0, maxLength - 3));
        UInt16 checkVal = 0;
        foreach (char c in result)
        {
          checkVal = unchecked((UInt16)(checkVal ^ c));
          checkVal = unchecked((UInt16)((checkVal << 3) + (checkVal >> 13)));
        }
        int i = checkVal, mod;
        while (i > 0 && s.Length < maxLength)
        {
          i = Math.DivRem(i, TruncateCharacters.Length, out mod);
          s.Append(TruncateCharacters.Substring(mod, 1));
        }
        result = s.ToString();
      }
      // Upper casing is applied last, so it also affects the checksum characters.
      if (config.ForceUpperCase)
        result = result.ToUpper(CultureInfo.InvariantCulture);
      return result;
    }

    /// <summary>
    /// Name used in prefixes
    /// </summary>
    public const string TV_NAME = "<Name>";
    /// <summary>
    /// Prefix used in prefixes
    /// </summary>
    public const string TV_PREFIX = "<Prefix>";
    public const string STARTTIMECOLUMNNAME = "TIMESTAMPSTART";
    public const string STOPTIMECOLUMNNAME = "TIMESTAMPSTOP";
    public const string Primary = "<Primary>";

  }

    /// <summary>
    /// Needed to get control of the type convertor.
    /// </summary>
    public sealed class SqlDatabaseConfigConverter
      : System.ComponentModel.ExpandableObjectConverter
    {

        /// <summary>
        /// Implements a special CanConvertTo.
        /// </summary>
        /// <param name="context">
        /// The
        /// <see cref="System.ComponentModel.ITypeDescriptorContext">
        /// ITypeDescriptorContext
        /// </see>
        /// to use.
        /// </param>
        /// <param name="destinationType">The type to convert from.</param>
        /// <returns>True if the conversion is possible, otherwise false.</returns>
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof(string))
        return true;
      else
        return base.CanConvertTo(context, destinationType);
    } //CanConvertTo 

      /// <summary>
      /// Create conversion behaves differently depending on the content of the PersistenceMappers property.
      /// </summary>
      /// <param name="context">
      /// The
      /// <see cref="System.ComponentModel.ITypeDescriptorContext">
      /// ITypeDescriptorContext
      /// </see>
      /// to use.
      /// </param>
      /// <param name="culture">The CultureInfo to use.</param>
      /// <param name="value">The value to convert.</param>
      /// <param name="destinationType">The type to convert into.</param>
      /// <returns>The converted value.</returns>
      public override object ConvertTo(
      System.ComponentModel.ITypeDescriptorContext context, 
      System.Globalization.CultureInfo culture, 
      object value, 
      Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // A value that is not a SqlDatabaseConfig makes the cast yield null and throws
        // NullReferenceException.
        if ((value as SqlDatabaseConfig).PersistenceMappers.Count == 0)
          return "<<EMPTY PERSISTENCE MAPPER CONFIG>>";
        else
          return "SqlDatabaseConfig";
      }
      else
        return base.ConvertTo(context, culture, value, destinationType);
    }
  }//SqlDatabaseConfigConverter
}
