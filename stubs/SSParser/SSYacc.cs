// Stand-in for the parser runtime's SSYacc: an LR parser driven by an SSYaccTable that reads its tokens
// from an SSLex. A subclass builds the values: stackElement() makes the element for each shifted token and
// reduce() is called with the production number for each reduction, reading the right-hand side through
// elementFromProduction().
using System;
using System.Collections.Generic;

namespace Eco.Adapter.ZOQL
{
  /// <summary>Table-driven LR parser; subclasses supply the semantic actions.</summary>
  public abstract class SSYacc
  {
    readonly SSYaccTable m_table;
    readonly SSLex m_lex;
    readonly List<int> m_states = new List<int>();
    readonly List<SSYaccStackElement> m_elements = new List<SSYaccStackElement>();
    int m_productionSize;
    SSYaccStackElement m_element;

    /// <summary>A parser that follows <paramref name="q_table"/> over the tokens of <paramref name="q_lex"/>.</summary>
    protected SSYacc(SSYaccTable q_table, SSLex q_lex)
    {
      m_table = q_table ?? throw new ArgumentNullException(nameof(q_table));
      m_lex = q_lex ?? throw new ArgumentNullException(nameof(q_lex));
      m_lex.bind(m_table);
    }

    /// <summary>
    /// The element of the current lookahead token. After <see cref="parse"/> returned false it is the token
    /// the parser could not accept (at the end of the text, an empty token whose offset is the text length).
    /// </summary>
    public SSYaccStackElement Element { get { return m_element; } }

    /// <summary>Makes a new, empty stack element (for shifted tokens and by subclasses for empty values).</summary>
    public virtual SSYaccStackElement stackElement()
    {
      return new SSYaccStackElement();
    }

    /// <summary>
    /// Called for each reduction by production <paramref name="q_prod"/> (numbered from 1 in the grammar's
    /// order) whose right side has <paramref name="q_size"/> symbols; returns the value of the left side.
    /// </summary>
    public abstract SSYaccStackElement reduce(int q_prod, int q_size);

    /// <summary>During <see cref="reduce"/>: the element of right-hand-side symbol <paramref name="q_index"/> (from 0).</summary>
    protected SSYaccStackElement elementFromProduction(int q_index)
    {
      if (q_index < 0 || q_index >= m_productionSize)
        throw new ArgumentOutOfRangeException(nameof(q_index), "The production being reduced has " + m_productionSize + " symbols");
      return m_elements[m_elements.Count - m_productionSize + q_index];
    }

    /// <summary>
    /// Parses the whole input. Returns true when it was accepted, false at the first syntax error (then
    /// <see cref="Element"/> holds the offending token). Exceptions thrown by <see cref="reduce"/> pass through.
    /// </summary>
    public bool parse()
    {
      m_states.Clear();
      m_elements.Clear();
      m_states.Add(0);
      m_elements.Add(null);
      ReadToken();
      while (true)
      {
        int state = m_states[m_states.Count - 1];
        bool shift, accept;
        int target;
        if (!m_table.action(state, m_element.lexeme().token(), out shift, out accept, out target))
          return false;
        if (accept)
          return true;
        if (shift)
        {
          m_states.Add(target);
          m_elements.Add(m_element);
          ReadToken();
        }
        else
        {
          int size = m_table.productionSize(target);
          m_productionSize = size;
          SSYaccStackElement value = reduce(target, size) ?? stackElement();
          m_productionSize = 0;
          m_states.RemoveRange(m_states.Count - size, size);
          m_elements.RemoveRange(m_elements.Count - size, size);
          int next = m_table.gotoState(m_states[m_states.Count - 1], m_table.productionLhs(target));
          m_states.Add(next);
          m_elements.Add(value);
        }
      }
    }

    void ReadToken()
    {
      SSLexLexeme lexeme = m_lex.next();
      m_element = stackElement();
      m_element.setLexeme(lexeme);
    }
  }
}
