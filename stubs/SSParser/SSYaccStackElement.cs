// Stand-in for the parser runtime's SSYaccStackElement: the value an LR parser keeps on its stack for
// one grammar symbol; shifted tokens carry their lexeme. Subclasses (the OCL stack element) add the data
// that reductions build.
namespace Eco.Adapter.ZOQL
{
  /// <summary>One symbol's value on the <see cref="SSYacc"/> stack.</summary>
  public class SSYaccStackElement
  {
    SSLexLexeme m_lexeme;

    /// <summary>The token this element was shifted for; null for elements made by a reduction.</summary>
    public SSLexLexeme lexeme() { return m_lexeme; }

    /// <summary>Sets the token (the parser does this when it shifts).</summary>
    public void setLexeme(SSLexLexeme q_lexeme) { m_lexeme = q_lexeme; }
  }
}
