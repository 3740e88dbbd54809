// Stand-in for the parser runtime's SSLexLexeme: one token the lexer read (its text, its offset in the
// source, its token number).
namespace Eco.Adapter.ZOQL
{
  /// <summary>A token read by <see cref="SSLex"/>.</summary>
  public class SSLexLexeme
  {
    readonly char[] m_text;
    readonly int m_offset;
    readonly int m_token;

    /// <summary>Makes a lexeme of token number <paramref name="token"/> starting at <paramref name="offset"/>.</summary>
    public SSLexLexeme(string text, int offset, int token)
    {
      m_text = text.ToCharArray();
      m_offset = offset;
      m_token = token;
    }

    /// <summary>The characters of the token.</summary>
    public char[] lexeme() { return m_text; }

    /// <summary>Zero-based offset of the token's first character in the source.</summary>
    public int offset() { return m_offset; }

    /// <summary>The token number (a terminal of the grammar).</summary>
    public int token() { return m_token; }
  }
}
