// Stand-in for the parser runtime's SSLex: a lexer driven by the rules of an SSLexTable. It reads the
// text from left to right, taking at each position the longest match among the rules of its current
// state; characters no rule matches become an error token (number -1), which no parse table accepts.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Eco.Adapter.ZOQL
{
  /// <summary>Splits a text into <see cref="SSLexLexeme"/>s by the rules of an <see cref="SSLexTable"/>.</summary>
  public class SSLex
  {
    /// <summary>Token number of text that no rule matches.</summary>
    public const int ErrorToken = -1;

    readonly SSLexTable m_table;
    readonly string m_text;
    int m_pos;
    string m_state = "";
    Dictionary<string, int> m_tokenNumbers;

    /// <summary>A lexer over <paramref name="text"/> that follows <paramref name="table"/>.</summary>
    public SSLex(SSLexTable table, string text)
    {
      m_table = table ?? throw new ArgumentNullException(nameof(table));
      m_text = text ?? "";
    }

    /// <summary>Resolves the token names of the rules to the terminal numbers of a parse table.</summary>
    internal void bind(SSYaccTable table)
    {
      m_tokenNumbers = new Dictionary<string, int>();
      foreach (SSLexTable.Rule r in m_table.AllRules())
      {
        if (r.Token == null || m_tokenNumbers.ContainsKey(r.Token))
          continue;
        int n = table.terminalNumber(r.Token);
        if (n < 0)
          throw new InvalidOperationException("Lexer token '" + r.Token + "' is not a terminal of the grammar");
        m_tokenNumbers.Add(r.Token, n);
      }
    }

    /// <summary>The next token; at the end of the text a lexeme of token 0 (end of input) with an empty text.</summary>
    internal SSLexLexeme next()
    {
      while (true)
      {
        if (m_pos >= m_text.Length)
          return new SSLexLexeme("", m_text.Length, SSYaccTable.EndOfInput);
        SSLexTable.Rule best = null;
        int bestLength = 0;
        foreach (SSLexTable.Rule r in m_table.RulesOf(m_state))
        {
          Match m = r.Pattern.Match(m_text, m_pos);
          if (m.Success && m.Length > bestLength)
          {
            best = r;
            bestLength = m.Length;
          }
        }
        int start = m_pos;
        if (best == null)
        {
          m_pos = m_text.Length;
          return new SSLexLexeme(m_text.Substring(start, 1), start, ErrorToken);
        }
        m_pos += bestLength;
        if (best.NextState != null)
          m_state = best.NextState;
        if (best.Token != null)
          return new SSLexLexeme(m_text.Substring(start, bestLength), start, m_tokenNumbers[best.Token]);
      }
    }
  }
}
