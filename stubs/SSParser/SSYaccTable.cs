// Stand-in for the parser runtime's SSYaccTable: the LR parse table. Instead of loading a table made by a
// generator, it builds an LALR(1) table at run time from a grammar given as productions (numbered from 1 in
// the order given) and operator precedence levels, resolving shift/reduce conflicts by precedence as yacc
// does. A conflict that precedence does not settle is a grammar error and throws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Eco.Adapter.ZOQL
{
  /// <summary>An LALR(1) parse table built from a grammar.</summary>
  public class SSYaccTable
  {
    /// <summary>Terminal number of the end of the input.</summary>
    public const int EndOfInput = 0;
    const int Accept = int.MinValue;

    sealed class Production
    {
      public int Lhs;
      public int[] Rhs;
      public int PrecLevel = -1;
      public char Assoc;
      public string Text;
    }

    readonly List<string> m_symbols = new List<string>();   // terminals first, then nonterminals
    readonly Dictionary<string, int> m_terminals = new Dictionary<string, int>();
    readonly Dictionary<string, int> m_nonterminals = new Dictionary<string, int>();
    readonly List<Production> m_productions = new List<Production>();
    int m_terminalCount;
    int[][] m_action;   // [state][terminal]: >0 shift to state v-1, <0 reduce production -v-1, Accept, 0 error
    int[][] m_goto;     // [state][nonterminal - terminalCount]: target state or -1

    /// <summary>
    /// Builds the table. Each production reads "lhs : sym sym ..." with an optional trailing "%prec TOKEN";
    /// the first production's left side is the start symbol. Symbols in single quotes are terminals named by
    /// the text between the quotes; a bare symbol is a nonterminal when some production has it on its left
    /// side, else a terminal. <paramref name="precedence"/> lists levels from the lowest binding to the
    /// highest, each "left|right|nonassoc tok tok ...".
    /// </summary>
    public SSYaccTable(IList<string> productions, IList<string> precedence)
    {
      if (productions == null || productions.Count == 0)
        throw new ArgumentException("No productions", nameof(productions));
      var split = productions.Select(p => SplitProduction(p)).ToList();
      var lhsNames = new HashSet<string>(split.Select(s => s.Item1));

      AddTerminal("$end");
      foreach (var s in split)
        foreach (string sym in s.Item2)
          if (IsTerminal(sym, lhsNames))
            AddTerminal(Unquote(sym));
      m_terminalCount = m_symbols.Count;
      AddNonterminal("$accept");
      foreach (var s in split)
        AddNonterminal(s.Item1);

      var tokenPrec = new Dictionary<string, Tuple<int, char>>();
      if (precedence != null)
        for (int level = 0; level < precedence.Count; level++)
        {
          string[] parts = precedence[level].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
          char assoc = parts[0] == "left" ? 'L' : parts[0] == "right" ? 'R' : parts[0] == "nonassoc" ? 'N' :
            throw new ArgumentException("Precedence level must start with left, right or nonassoc: " + precedence[level]);
          for (int i = 1; i < parts.Length; i++)
            tokenPrec[Unquote(parts[i])] = Tuple.Create(level, assoc);
        }

      m_productions.Add(new Production { Lhs = m_nonterminals["$accept"], Rhs = new[] { m_nonterminals[split[0].Item1] }, Text = "$accept : " + split[0].Item1 });
      for (int i = 0; i < split.Count; i++)
      {
        var prod = new Production { Lhs = m_nonterminals[split[i].Item1], Text = productions[i].Trim() };
        prod.Rhs = split[i].Item2.Select(sym => IsTerminal(sym, lhsNames) ? m_terminals[Unquote(sym)] : m_nonterminals[sym]).ToArray();
        string precToken = split[i].Item3;
        if (precToken == null)
          foreach (string sym in split[i].Item2)
            if (IsTerminal(sym, lhsNames) && tokenPrec.ContainsKey(Unquote(sym)))
              precToken = Unquote(sym);
        Tuple<int, char> p;
        if (precToken != null && tokenPrec.TryGetValue(precToken, out p))
        {
          prod.PrecLevel = p.Item1;
          prod.Assoc = p.Item2;
        }
        else if (split[i].Item3 != null)
          throw new ArgumentException("%prec names a token without precedence: " + productions[i]);
        m_productions.Add(prod);
      }
      Build(tokenPrec);
    }

    static Tuple<string, string[], string> SplitProduction(string text)
    {
      string t = text.Trim() + " ";
      int colon = t.IndexOf(" : ", StringComparison.Ordinal);
      if (colon < 0)
        throw new ArgumentException("Production lacks ' : ': " + text);
      string lhs = t.Substring(0, colon).Trim();
      var rhs = t.Substring(colon + 3).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
      string prec = null;
      int p = rhs.IndexOf("%prec");
      if (p >= 0)
      {
        if (p != rhs.Count - 2)
          throw new ArgumentException("%prec must end the production: " + text);
        prec = Unquote(rhs[p + 1]);
        rhs.RemoveRange(p, 2);
      }
      return Tuple.Create(lhs, rhs.ToArray(), prec);
    }

    static bool IsTerminal(string sym, HashSet<string> lhsNames)
    {
      return sym.Length >= 2 && sym[0] == '\'' && sym[sym.Length - 1] == '\'' || !lhsNames.Contains(sym);
    }

    static string Unquote(string sym)
    {
      return sym.Length >= 2 && sym[0] == '\'' && sym[sym.Length - 1] == '\'' ? sym.Substring(1, sym.Length - 2) : sym;
    }

    void AddTerminal(string name)
    {
      if (!m_terminals.ContainsKey(name))
      {
        m_terminals.Add(name, m_symbols.Count);
        m_symbols.Add(name);
      }
    }

    void AddNonterminal(string name)
    {
      if (!m_nonterminals.ContainsKey(name))
      {
        m_nonterminals.Add(name, m_symbols.Count);
        m_symbols.Add(name);
      }
    }

    /// <summary>The number of the terminal called <paramref name="name"/>, or -1.</summary>
    internal int terminalNumber(string name)
    {
      int n;
      return m_terminals.TryGetValue(name, out n) ? n : -1;
    }

    internal string symbolName(int symbol)
    {
      return symbol >= 0 && symbol < m_symbols.Count ? m_symbols[symbol] : "?";
    }

    internal int productionLhs(int production) { return m_productions[production].Lhs; }
    internal int productionSize(int production) { return m_productions[production].Rhs.Length; }

    /// <summary>Action for <paramref name="terminal"/> in <paramref name="state"/>.</summary>
    internal bool action(int state, int terminal, out bool shift, out bool accept, out int target)
    {
      shift = accept = false;
      target = 0;
      if (terminal < 0 || terminal >= m_terminalCount)
        return false;
      int v = m_action[state][terminal];
      if (v == 0)
        return false;
      if (v == Accept)
        accept = true;
      else if (v > 0)
      {
        shift = true;
        target = v - 1;
      }
      else
        target = -v - 1;
      return true;
    }

    internal int gotoState(int state, int nonterminal)
    {
      return m_goto[state][nonterminal - m_terminalCount];
    }

    // ---- LALR(1) construction: LR(1) item sets merged by their LR(0) core as they are found ----

    sealed class State
    {
      public List<long> Kernel;                                  // items (production << 16 | dot), sorted
      public Dictionary<long, HashSet<int>> Lookaheads = new Dictionary<long, HashSet<int>>();
      public Dictionary<int, int> Transitions = new Dictionary<int, int>();
    }

    static long Item(int production, int dot) { return ((long)production << 16) | (long)dot; }
    static int ItemProduction(long item) { return (int)(item >> 16); }
    static int ItemDot(long item) { return (int)(item & 0xFFFF); }

    bool[] m_nullable;
    HashSet<int>[] m_first;

    void ComputeFirst()
    {
      int n = m_symbols.Count;
      m_nullable = new bool[n];
      m_first = new HashSet<int>[n];
      for (int s = 0; s < n; s++)
        m_first[s] = s < m_terminalCount ? new HashSet<int> { s } : new HashSet<int>();
      bool changed = true;
      while (changed)
      {
        changed = false;
        foreach (Production p in m_productions)
        {
          bool allNullable = true;
          foreach (int sym in p.Rhs)
          {
            foreach (int t in m_first[sym])
              if (m_first[p.Lhs].Add(t))
                changed = true;
            if (!m_nullable[sym])
            {
              allNullable = false;
              break;
            }
          }
          if (allNullable && !m_nullable[p.Lhs])
          {
            m_nullable[p.Lhs] = true;
            changed = true;
          }
        }
      }
    }

    Dictionary<long, HashSet<int>> Closure(State state)
    {
      var items = new Dictionary<long, HashSet<int>>();
      var work = new Queue<long>();
      foreach (long k in state.Kernel)
      {
        items[k] = new HashSet<int>(state.Lookaheads[k]);
        work.Enqueue(k);
      }
      while (work.Count > 0)
      {
        long item = work.Dequeue();
        Production p = m_productions[ItemProduction(item)];
        int dot = ItemDot(item);
        if (dot >= p.Rhs.Length || p.Rhs[dot] < m_terminalCount)
          continue;
        // lookaheads of B -> .gamma: FIRST(beta), plus this item's lookaheads when beta is nullable
        var la = new HashSet<int>();
        bool betaNullable = true;
        for (int i = dot + 1; i < p.Rhs.Length; i++)
        {
          la.UnionWith(m_first[p.Rhs[i]]);
          if (!m_nullable[p.Rhs[i]])
          {
            betaNullable = false;
            break;
          }
        }
        if (betaNullable)
          la.UnionWith(items[item]);
        for (int q = 0; q < m_productions.Count; q++)
        {
          if (m_productions[q].Lhs != p.Rhs[dot])
            continue;
          long ni = Item(q, 0);
          HashSet<int> existing;
          if (!items.TryGetValue(ni, out existing))
          {
            items[ni] = new HashSet<int>(la);
            work.Enqueue(ni);
          }
          else
          {
            int before = existing.Count;
            existing.UnionWith(la);
            if (existing.Count != before)
              work.Enqueue(ni);
          }
        }
      }
      return items;
    }

    void Build(Dictionary<string, Tuple<int, char>> tokenPrec)
    {
      ComputeFirst();
      var states = new List<State>();
      var byCore = new Dictionary<string, int>();
      var start = new State { Kernel = new List<long> { Item(0, 0) } };
      start.Lookaheads[Item(0, 0)] = new HashSet<int> { EndOfInput };
      states.Add(start);
      byCore[CoreKey(start.Kernel)] = 0;
      var work = new Queue<int>();
      var queued = new HashSet<int> { 0 };
      work.Enqueue(0);
      while (work.Count > 0)
      {
        int si = work.Dequeue();
        queued.Remove(si);
        State s = states[si];
        var closure = Closure(s);
        var next = new SortedDictionary<int, Dictionary<long, HashSet<int>>>();
        foreach (var kv in closure.OrderBy(kv => kv.Key))
        {
          Production p = m_productions[ItemProduction(kv.Key)];
          int dot = ItemDot(kv.Key);
          if (dot >= p.Rhs.Length)
            continue;
          Dictionary<long, HashSet<int>> kernel;
          if (!next.TryGetValue(p.Rhs[dot], out kernel))
            next.Add(p.Rhs[dot], kernel = new Dictionary<long, HashSet<int>>());
          kernel[Item(ItemProduction(kv.Key), dot + 1)] = kv.Value;
        }
        foreach (var kv in next)
        {
          var kernelItems = kv.Value.Keys.OrderBy(x => x).ToList();
          string key = CoreKey(kernelItems);
          int ti;
          bool changed = false;
          if (!byCore.TryGetValue(key, out ti))
          {
            ti = states.Count;
            var t = new State { Kernel = kernelItems };
            foreach (long k in kernelItems)
              t.Lookaheads[k] = new HashSet<int>(kv.Value[k]);
            states.Add(t);
            byCore[key] = ti;
            changed = true;
          }
          else
          {
            State t = states[ti];
            foreach (long k in kernelItems)
            {
              int before = t.Lookaheads[k].Count;
              t.Lookaheads[k].UnionWith(kv.Value[k]);
              if (t.Lookaheads[k].Count != before)
                changed = true;
            }
          }
          s.Transitions[kv.Key] = ti;
          if (changed && queued.Add(ti))
            work.Enqueue(ti);
        }
      }

      int nonterminalCount = m_symbols.Count - m_terminalCount;
      m_action = new int[states.Count][];
      m_goto = new int[states.Count][];
      var conflicts = new List<string>();
      for (int si = 0; si < states.Count; si++)
      {
        State s = states[si];
        int[] action = m_action[si] = new int[m_terminalCount];
        int[] go = m_goto[si] = Enumerable.Repeat(-1, nonterminalCount).ToArray();
        foreach (var kv in s.Transitions)
        {
          if (kv.Key < m_terminalCount)
            action[kv.Key] = kv.Value + 1;
          else
            go[kv.Key - m_terminalCount] = kv.Value;
        }
        foreach (var kv in Closure(s).OrderBy(kv => kv.Key))
        {
          int prod = ItemProduction(kv.Key);
          Production p = m_productions[prod];
          if (ItemDot(kv.Key) != p.Rhs.Length)
            continue;
          foreach (int la in kv.Value.OrderBy(x => x))
          {
            if (prod == 0)
            {
              action[la] = Accept;
              continue;
            }
            int reduce = -(prod + 1);
            int current = action[la];
            if (current == 0)
              action[la] = reduce;
            else if (current > 0)
            {
              // shift/reduce: precedence of the token against that of the production
              Tuple<int, char> tp;
              if (p.PrecLevel >= 0 && tokenPrec.TryGetValue(m_symbols[la], out tp))
              {
                if (tp.Item1 < p.PrecLevel || tp.Item1 == p.PrecLevel && p.Assoc == 'L')
                  action[la] = reduce;
                else if (tp.Item1 == p.PrecLevel && p.Assoc == 'N')
                  action[la] = 0;
                // else shift stays
              }
              else
                conflicts.Add("shift/reduce on '" + m_symbols[la] + "' between a shift and production " + prod + " (" + p.Text + ")");
            }
            else if (current != reduce)
              conflicts.Add("reduce/reduce on '" + m_symbols[la] + "' between production " + (-current - 1) + " and " + prod + " (" + p.Text + ")");
          }
        }
      }
      if (conflicts.Count > 0)
        throw new InvalidOperationException("The grammar is not LALR(1):" + Environment.NewLine + string.Join(Environment.NewLine, conflicts.Distinct()));
    }

    static string CoreKey(List<long> kernel)
    {
      var sb = new StringBuilder();
      foreach (long k in kernel)
        sb.Append(k).Append(',');
      return sb.ToString();
    }
  }
}
