/*
 * Tests the OCL parser: the binary operator precedence, shown as a fully parenthesised tree by the
 * backend printer; unary minus against member access; iterators and their loop variable; literal
 * values; and syntax errors with their position. Parse runs each expression through a backend made
 * with null.
 */
using System;
using Eco.Ocl.Impl;
using Eco.Ocl.ParserCore;
using Xunit;
using Printer = BoldOclParserCoreBackend.Units.BoldOclParserCoreBackend;

namespace Eco.Core.Tests
{
  public class OclParserTests
  {
    static OclNode Parse(string ocl) { return OclParser.Parse(ocl, new OclParserCoreBackend(null)); }

    /// <summary>
    /// The printer brackets every operation and drops spaces; "1 + 2 * 3 - 4" becomes
    /// "((1+(2*3))-4)", where * binds first and + and - then group from the left.
    /// </summary>
    [Theory]
    [InlineData("1 + 2 * 3 - 4", "((1+(2*3))-4)")]
    [InlineData("1 = 2 + 3 * 4", "(1=(2+(3*4)))")]
    [InlineData("1 < 2 and 3 > 4 or 5 = 6 implies 7 <> 8", "((((1<2)and(3>4))or(5=6))implies(7<>8))")]
    [InlineData("(1 + 2) * 3 div 4 mod 5", "((((1+2)*3)div4)mod5)")]
    [InlineData("1 := 2 + 3; 4 := 5", "((1:=(2+3));(4:=5))")]
    public void BinaryOperatorsFollowOclPrecedence(string ocl, string tree)
    {
      Assert.Equal(tree, Printer.PrintExpr(Parse(ocl)));
    }

    [Fact]
    public void PostfixBindsTighterThanUnaryMinus()
    {
      // The expected tree has unary minus applied to a.b, and that result is the left operand of
      // +.
      var plus = (OclOperation)Parse("-a.b + 1");
      Assert.Equal("+", plus.OperationName);
      var minus = (OclOperation)plus.Args[0];
      Assert.Equal("unary-", minus.OperationName);
      var member = (TBoldOclMember)minus.Args[0];
      Assert.Equal("b", member.MemberName);
      Assert.Equal("a", ((OclTypeNode)member.MemberOf).TypeName);
    }

    [Fact]
    public void IteratorsTakeTheirLoopVariable()
    {
      var size = (OclOperation)Parse("self.items->select(x | x.price > 10)->size");
      Assert.Equal("size", size.OperationName);
      // The select is the argument of size; its Args[0] is the source items and its Args[1] is the
      // body p.price > 10.
      var select = (TBoldOclIteration)size.Args[0];
      Assert.Equal("x", select.LoopVar.VariableName);
      Assert.Equal("items", ((TBoldOclMember)select.Args[0]).MemberName);
      Assert.Equal(">", ((OclOperation)select.Args[1]).OperationName);
    }

    [Fact]
    public void LiteralsKeepTheirValues()
    {
      // The backslash escapes the quote, so the value is it's.
      Assert.Equal("it's", ((TBoldOclStrLiteral)Parse(@"'it\'s'")).StrValue);
      Assert.Equal("", ((TBoldOclStrLiteral)Parse("''")).StrValue);
      Assert.Equal(new DateTime(2024, 1, 31, 10, 11, 12), ((TBoldOclDateLiteral)Parse("#2024-01-31T10:11:12")).DateValue);
      Assert.Equal(new TimeSpan(10, 11, 0), ((TBoldOclTimeLiteral)Parse("#10:11")).TimeValue);
      var range = (TBoldOClCollectionLiteral)Parse("Sequence{1..5}");
      Assert.True(range.IsRange);
    }

    /// <summary>
    /// Positions count from 0: in "1 + * 2" the * is at 4, in "a.b ? c" the ? is at 4, and in "(1 +
    /// 2" position 6 is the end of input.
    /// </summary>
    [Theory]
    [InlineData("1 + * 2", 4)]
    [InlineData("a.b ? c", 4)]
    [InlineData("(1 + 2", 6)]
    public void SyntaxErrorsGiveTheirPosition(string ocl, int position)
    {
      var e = Assert.Throws<InvalidOclSyntaxException>(() => Parse(ocl));
      Assert.Equal(position, e.Position);
      // The message starts with the position and a colon.
      Assert.StartsWith(position + ":", e.Message);
    }
  }
}
