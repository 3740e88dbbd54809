using System.Collections.Generic;
using Eco.Adapter.ZOQL;

namespace Eco.Ocl.ParserCore
{
  /// <summary>
  /// The OCL grammar and token rules that <see cref="MDriOclYaccClass"/> reduces. Productions are listed in
  /// the order of MDriOclYaccClass's production constants: the n-th entry is production n (1..65), which is
  /// the number reduce() switches on, and each right side has the symbols reduce() reads by position.
  /// Precedence, lowest binding first: let body, ';', ':=', implies, or/xor, and, comparisons, additive,
  /// multiplicative, unary minus and not; '.' and '->' bind tightest through the postfixExpression rules.
  /// </summary>
  public static class OclGrammar
  {
    public static readonly string[] Productions = new string[]
    {
      /*  1 */ "Goal : expression",
      /*  2 */ "expression : postfixExpression",
      /*  3 */ "expression : expression 'and' expression",
      /*  4 */ "expression : expression 'or' expression",
      /*  5 */ "expression : expression 'xor' expression",
      /*  6 */ "expression : expression 'implies' expression",
      /*  7 */ "expression : expression '=' expression",
      /*  8 */ "expression : expression '<' expression",
      /*  9 */ "expression : expression '>' expression",
      /* 10 */ "expression : expression '<=' expression",
      /* 11 */ "expression : expression '>=' expression",
      /* 12 */ "expression : expression '<>' expression",
      /* 13 */ "expression : expression '+' expression",
      /* 14 */ "expression : expression '-' expression",
      /* 15 */ "expression : expression '/' expression",
      /* 16 */ "expression : expression '*' expression",
      /* 17 */ "expression : expression 'div' expression",
      /* 18 */ "expression : expression 'mod' expression",
      /* 19 */ "expression : expression ':=' expression",
      /* 20 */ "expression : expression ';' expression",
      /* 21 */ "expression : 'let' anyName '=' expression 'in' expression",
      /* 22 */ "expression : '-' expression %prec UMINUS",
      /* 23 */ "expression : 'not' expression",
      /* 24 */ "ifExpression : 'if' expression 'then' expression 'else' expression 'endif'",
      /* 25 */ "postfixExpression : primaryExpression",
      /* 26 */ "postfixExpression : postfixExpression '.' pathName timeExpression qualifiers",
      /* 27 */ "postfixExpression : postfixExpression '.' pathName timeExpression qualifiers featureCallParameters",
      /* 28 */ "postfixExpression : postfixExpression '->' pathName timeExpression qualifiers",
      /* 29 */ "postfixExpression : postfixExpression '->' pathName timeExpression qualifiers featureCallParameters",
      /* 30 */ "primaryExpression : literalCollection",
      /* 31 */ "primaryExpression : literal",
      /* 32 */ "primaryExpression : '(' expression ')'",
      /* 33 */ "primaryExpression : ifExpression",
      /* 34 */ "primaryExpression : pathName timeExpression qualifiers",
      /* 35 */ "primaryExpression : pathName timeExpression qualifiers featureCallParameters",
      /* 36 */ "featureCallParameters : '(' actualParameterList ')'",
      /* 37 */ "featureCallParameters : '(' NAME '|' actualParameterList ')'",
      /* 38 */ "literal : QUOTE STRING QUOTE",
      /* 39 */ "literal : EMPTYSTR",
      /* 40 */ "literal : NUMBER",
      /* 41 */ "literal : FLOAT",
      /* 42 */ "literal : DATE",
      /* 43 */ "literal : DATETIME",
      /* 44 */ "literal : TIME",
      /* 45 */ "literal : ENUMNAME",
      /* 46 */ "literalCollection : collectionKind '{' expressionListOrRange '}'",
      /* 47 */ "expressionListOrRange : expressionList",
      /* 48 */ "expressionList : expression",
      /* 49 */ "expressionList : expression ',' expressionList",
      /* 50 */ "expressionListOrRange : expression '..' expression",
      /* 51 */ "qualifiers :",
      /* 52 */ "qualifiers : '[' NonEmptyactualParameterList ']'",
      /* 53 */ "pathName : anyName",
      /* 54 */ "pathName : anyName '::' pathName",
      /* 55 */ "anyName : NAME",
      /* 56 */ "timeExpression : '@' TIME",
      /* 57 */ "timeExpression :",
      /* 58 */ "actualParameterList :",
      /* 59 */ "actualParameterList : NonEmptyactualParameterList",
      /* 60 */ "NonEmptyactualParameterList : expression",
      /* 61 */ "NonEmptyactualParameterList : expression ',' NonEmptyactualParameterList",
      /* 62 */ "collectionKind : 'Set'",
      /* 63 */ "collectionKind : 'Bag'",
      /* 64 */ "collectionKind : 'Sequence'",
      /* 65 */ "collectionKind : 'Collection'",
    };

    /// <summary>Operator precedence levels, lowest binding first ("left|right|nonassoc token ...").</summary>
    public static readonly string[] Precedence = new string[]
    {
      "right in",
      "left ;",
      "right :=",
      "left implies",
      "left or xor",
      "left and",
      "left = <> < > <= >=",
      "left + -",
      "left * / div mod",
      "right UMINUS not",
    };

    static readonly string[] Keywords = new string[]
    {
      "and", "or", "xor", "implies", "not", "div", "mod", "let", "in", "if", "then", "else", "endif",
      "Set", "Bag", "Sequence", "Collection",
    };

    static readonly string[] Operators = new string[]
    {
      "->", "::", ":=", "..", "<=", ">=", "<>", "=", "<", ">", "+", "-", "*", "/", ";", ",", ".",
      "(", ")", "[", "]", "{", "}", "|", "@",
    };

    const string StringState = "string";

    /// <summary>
    /// The token rules. White space and "--" comments to the end of the line are skipped. A string is
    /// a QUOTE, its text (STRING, backslash escapes kept for the backend) and a QUOTE; '' is EMPTYSTR.
    /// Dates are #yyyy-mm-dd, date-times #yyyy-mm-ddThh:mm[:ss] (or a space instead of T), times
    /// #hh:mm[:ss]; #name is an enumeration literal.
    /// </summary>
    public static SSLexTable MakeLexTable()
    {
      SSLexTable t = new SSLexTable();
      t.AddRule("", @"\s+", null, null);
      t.AddRule("", @"--[^\r\n]*", null, null);
      foreach (string k in Keywords)
        t.AddRule("", k, k, null);
      foreach (string o in Operators)
        t.AddRule("", System.Text.RegularExpressions.Regex.Escape(o), o, null);
      // a method's "can call" query is named with a trailing '?' (Add?(step), OclMethodBase)
      t.AddRule("", @"[A-Za-z_][A-Za-z0-9_]*\??", "NAME", null);
      t.AddRule("", @"[0-9]+", "NUMBER", null);
      t.AddRule("", @"[0-9]+\.[0-9]+([eE][+-]?[0-9]+)?", "FLOAT", null);
      t.AddRule("", @"#[0-9]{4}-[0-9]{2}-[0-9]{2}", "DATE", null);
      t.AddRule("", @"#[0-9]{4}-[0-9]{2}-[0-9]{2}[T ][0-9]{2}:[0-9]{2}(:[0-9]{2})?", "DATETIME", null);
      t.AddRule("", @"#[0-9]{2}:[0-9]{2}(:[0-9]{2})?", "TIME", null);
      t.AddRule("", @"#[A-Za-z_][A-Za-z0-9_]*", "ENUMNAME", null);
      t.AddRule("", "''", "EMPTYSTR", null);
      t.AddRule("", "'", "QUOTE", StringState);
      t.AddRule(StringState, @"([^'\\]|\\.)+", "STRING", null);
      t.AddRule(StringState, "'", "QUOTE", "");
      return t;
    }

    static SSYaccTable table;
    static readonly object tableLock = new object();

    /// <summary>The LALR(1) table of <see cref="Productions"/>, built on first use.</summary>
    public static SSYaccTable Table
    {
      get
      {
        lock (tableLock)
        {
          if (table == null)
            table = new SSYaccTable(Productions, Precedence);
          return table;
        }
      }
    }
  }
}
