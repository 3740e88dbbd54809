/*
 * Lists token kinds: parentheses, keyword, quoted string, integer value and end of input.
 */
namespace Modlr.Logic
{
  public enum BLDTokenKind
  {
    LPAR,
    RPAR,
    KEYWORD,
    QSTRING,
    INTVALUE,
    ENDOFFILE
  }
}
