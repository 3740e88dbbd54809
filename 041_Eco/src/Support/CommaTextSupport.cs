/*
 * Converts between a list of strings and one comma-separated line. StringCollectionToCommaText
 * writes the values with commas between them. It wraps in quotes any value that is empty or holds
 * a comma, space or quote, and doubles any quotes inside it. CommaTextToStringCollection reads
 * such text back one character at a time, using a small state machine driven by the State enum.
 */
using System.Collections.Generic;
using System.Text;


namespace Eco.Support
{
  /// <summary>
  /// Support methods for comma text representation
  /// </summary>
  public abstract class CommaTextSupport
  {
    private const char QuoteChar = '"';
    private const char Delimiter = ',';
    private const char Space = ' ';

    /// <summary>
    /// Values containing a comma, space or quote, and empty values, are quoted on output.
    /// </summary>
    private static char[] ForceQuoteChars = new [] { Delimiter, Space, QuoteChar };

    /// <summary>
    /// Parser states. Between means nothing is pending. BetweenDelimiterFound means a comma was
    /// seen, so a value is owed even if empty. InUnQuoted and InQuoted mean the parser is inside a
    /// value. InQuotedQuteFound means a quote was just read inside quotes and may be a doubled
    /// quote or the closing one.
    /// </summary>
    enum State
    {
      Between,
      BetweenDelimiterFound,
      InUnQuoted,
      InQuoted,
      InQuotedQuteFound
    }

    ///<summary>
    ///    Convert ECO String collection (ICollection(String)) to comma text
    ///</summary>
    ///<param name="strCollection">ECO String collection</param>
    public static string StringCollectionToCommaText(ICollection<string> strCollection)
    {
      if (strCollection == null) return "";
      // The capacity is only a guess of 100 characters per value; the builder grows as needed.
      var result = new StringBuilder(strCollection.Count*100);
      bool isFirst = true;
      foreach (string str in strCollection)
      {
        if (isFirst)
          isFirst = false;
        else
          result.Append(Delimiter);

        // Example: the values a b, empty, x"y and c are written as "a b","","x""y",c.
        if (str.Length > 0 && str.IndexOfAny(ForceQuoteChars) == -1)
          result.Append(str);
        else
        {
          result.Append(QuoteChar);

          // quote chars are doubled
          result.Append(str.Replace(QuoteChar.ToString(), QuoteChar.ToString() + QuoteChar.ToString()));

          result.Append(QuoteChar);
        }
      }
      return result.ToString();
    }

    ///<summary>
    /// Convert comma text to ECO String collection (ICollection(String))
    ///</summary>
    ///<param name="s">Comma text</param>
    public static IList<string> CommaTextToStringCollection(string s)
    {
      var result = new List<string>();
      StringBuilder stringBuilder = new StringBuilder();
      State state = State.Between;
      // Null input gives an empty list. Empty or all-space text does too, because the state never
      // leaves Between.
      if (s == null) return result;
      foreach (char c in s)
      {
        switch (state)
        {
            case State.Between:
            case State.BetweenDelimiterFound:
              // A comma right after a comma emits an empty value and stays in
              // BetweenDelimiterFound, so a,,b yields a, empty, b. A leading comma only moves to
              // BetweenDelimiterFound and emits nothing, so ,a yields just a.
              if (state == State.BetweenDelimiterFound && c == ',')
              {
                result.Add(stringBuilder.ToString());
                stringBuilder = new StringBuilder();
                break;
              }
              switch (c)
              {
                case '"':
                  state = State.InQuoted;
                  break;
                case ',':
                  state = State.BetweenDelimiterFound;
                  break;
                case ' ':
                  break;
                default:
                  stringBuilder.Append(c);
                  state = State.InUnQuoted;
                  break;

              }
              break;

            // Outside quotes every space is dropped, including inner ones, so unquoted a b reads
            // as ab. A quote character here is kept as a literal.
            case State.InUnQuoted:
              switch (c)
              {
                case ',':
                  result.Add(stringBuilder.ToString());
                  stringBuilder = new StringBuilder();
                  state = State.BetweenDelimiterFound;
                  break;
                case ' ':
                  break;
                default:
                  stringBuilder.Append(c);
                  break;
              }
              break;

            case State.InQuoted:
              if (c == '"')
                state = State.InQuotedQuteFound;
              else
                stringBuilder.Append(c);
              break;

            // A second quote is an escaped quote and returns to InQuoted. Any other character ends
            // the value, which is emitted, and that character is then handled as it would be in
            // Between.
            case State.InQuotedQuteFound:
              if (c == '"')
              {
                stringBuilder.Append('"');
                state = State.InQuoted;
              }
              else
              {
                result.Add(stringBuilder.ToString());
                stringBuilder = new StringBuilder();
                state = State.Between;
                switch (c)
                {
                  case '"':
                    state = State.InQuoted;
                    break;
                  case ',':
                    state = State.BetweenDelimiterFound;
                    break;
                  case ' ':
                    break;
                  default:
                    stringBuilder.Append(c);
                    state = State.InUnQuoted;
                    break;
                }
              }
              break;
        }
      }

      // Every state other than Between holds a pending value. This includes BetweenDelimiterFound
      // after a trailing comma, so a, yields a and an empty value, and "" yields one empty value.
      // Between here means the last value was already emitted or nothing was read.
      if (state != State.Between)
        result.Add(stringBuilder.ToString());
      
      return result;
    }
  }



}
