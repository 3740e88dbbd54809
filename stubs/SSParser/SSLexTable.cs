// Stand-in for the parser runtime's SSLexTable: the rules a lexer follows. Each rule belongs to a lexer
// state, matches a regular expression and yields a token (or nothing, for white space and comments), and
// may move the lexer to another state.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Eco.Adapter.ZOQL
{
  /// <summary>The lexer rules, grouped by lexer state (the empty string is the initial state).</summary>
  public class SSLexTable
  {
    internal sealed class Rule
    {
      public Regex Pattern;
      public string Token;
      public string NextState;
    }

    readonly Dictionary<string, List<Rule>> m_rules = new Dictionary<string, List<Rule>>();

    /// <summary>
    /// Adds a rule. In state <paramref name="state"/> the lexer tries every rule at the current position and
    /// takes the longest match (the earliest added rule on a tie). <paramref name="token"/> names a terminal
    /// of the grammar, or is null for text that is skipped. <paramref name="nextState"/>, when not null, is
    /// the state the lexer goes to after the match.
    /// </summary>
    public void AddRule(string state, string pattern, string token, string nextState)
    {
      if (state == null)
        throw new ArgumentNullException(nameof(state));
      List<Rule> list;
      if (!m_rules.TryGetValue(state, out list))
      {
        list = new List<Rule>();
        m_rules.Add(state, list);
      }
      list.Add(new Rule
      {
        Pattern = new Regex(@"\G(?:" + pattern + ")", RegexOptions.CultureInvariant),
        Token = token,
        NextState = nextState
      });
    }

    internal List<Rule> RulesOf(string state)
    {
      List<Rule> list;
      if (!m_rules.TryGetValue(state, out list))
        throw new InvalidOperationException("Lexer state '" + state + "' has no rules");
      return list;
    }

    internal IEnumerable<Rule> AllRules()
    {
      foreach (List<Rule> list in m_rules.Values)
        foreach (Rule r in list)
          yield return r;
    }
  }
}
