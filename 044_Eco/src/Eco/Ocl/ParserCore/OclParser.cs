using System;
using Eco.Adapter.ZOQL;
using Eco.Ocl.Impl;

namespace Eco.Ocl.ParserCore
{
  /// <summary>
  /// Parses an OCL (or action language) expression into its syntax tree: the lexer follows
  /// <see cref="OclGrammar.MakeLexTable"/>, the LR parser <see cref="OclGrammar.Table"/>, and
  /// <see cref="MDriOclYaccClass"/> builds the nodes through the backend.
  /// </summary>
  public static class OclParser
  {
    // the lexer only reads its rules, so one table serves all parses
    static readonly SSLexTable lexTable = OclGrammar.MakeLexTable();

    /// <summary>
    /// The root node of <paramref name="expression"/>. A syntax error throws
    /// <see cref="InvalidOclSyntaxException"/> with the offset of the offending token; errors the backend
    /// finds (bad literals, unknown enumeration values...) come as its EBoldOCLAbort.
    /// </summary>
    public static OclNode Parse(string expression, OclParserCoreBackend backend)
    {
      if (expression == null)
        throw new ArgumentNullException(nameof(expression));
      MDriOclYaccClass parser = new MDriOclYaccClass(OclGrammar.Table, new SSLex(lexTable, expression), backend);
      bool accepted;
      try
      {
        accepted = parser.parse();
      }
      catch (InvalidOclSyntaxException e) when (!e.ErrorFixed)
      {
        throw SyntaxError(parser, expression);
      }
      if (!accepted)
        throw SyntaxError(parser, expression);
      return ((OclStackElement)parser.finalValue).Node;
    }

    static InvalidOclSyntaxException SyntaxError(MDriOclYaccClass parser, string expression)
    {
      int position = parser.Errorposition;
      if (position < 0)
        position = expression.Length;
      string message;
      if (position >= expression.Length)
        message = string.Format(BoldOclConst.Units.BoldOclConst.sExpressionNotComplete, position + ":");
      else
        message = string.Format(BoldOclConst.Units.BoldOclConst.sOclSyntaxError, position + ":") +
          " at '" + new string(parser.Element.lexeme().lexeme()) + "'";
      InvalidOclSyntaxException result = new InvalidOclSyntaxException(position, message);
      result.OCL = expression;
      return result;
    }
  }
}
