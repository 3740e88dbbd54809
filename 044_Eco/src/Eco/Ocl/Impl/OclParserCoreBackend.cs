/*
 * Turns the reductions of an OCL parser into syntax-tree nodes and renders OCL operation
 * signatures as readable text. Each Make method takes OclStackElement values that carry a node, a
 * name, a list of further elements, a range or declarator data, and returns a new element, so the
 * parser feeds the results of earlier calls into later ones. Lists are grown with MakeEmptyList,
 * MakeList and PushList, and RetrieveNodeList later empties them into node argument lists. Binary
 * associative operations are rebalanced as they are built, using Weight and Depth already stored
 * on earlier nodes, and the type system given to the constructor is used only to resolve
 * enumeration literals. The static helpers at the end build the «Type» presentation strings of
 * operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Ocl;
using Eco.Ocl.ParserCore;
using Eco.Ocl.Support;
using Eco.Support;
using Eco.FrameworkImpl;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Impl
{
  public class OclParserCoreBackend
  {

    /// <summary>
    /// Count of tree rotations performed by Balance on this instance; it goes up by one for each
    /// left or right rotation.
    /// </summary>
    int fRotations = 0;
    /// <summary>
    /// Type system used by MakeMember to look up the first part of a two-part name and check
    /// whether it is an enumeration type.
    /// </summary>
    IEcoTypeSystem fTypeSystem = null;

    public OclParserCoreBackend(IEcoTypeSystem TypeSystem)
    {
      fTypeSystem = TypeSystem;
    }

    /// <summary>
    /// Wraps a single operand in an operation node. The returned element keeps the operand's
    /// offset, while the node records Offs as its position.
    /// </summary>
    public OclStackElement Make1Operation(string OpName, OclStackElement arg1, int Offs)
    {
      OclStackElement result = new OclStackElement(arg1.Offset);
      OclOperation op = new OclOperation();

      op.Position = Offs;
      op.Args.Add(arg1.Node);
      op.OperationName = OpName;
      result.Node = op;

      return result;
    }

    /// <summary>
    /// Flags an operation that was written in parentheses so Balance_GetChild will not merge it
    /// into a chain of the same operator, which keeps the written grouping; literals and other
    /// non-operation nodes pass through unchanged.
    /// </summary>
    public OclStackElement ForceParenthesis(OclStackElement arg)
    {
      if (arg.Node is OclOperation)
        ((OclOperation)arg.Node).ForceParenthesis = true;
      OclStackElement result = arg;
      return result;
    }

    /// <summary>
    /// Returns child i of Root only when it can take part in a rotation: an operation with the same
    /// name, exactly two arguments and no forced parentheses. Any other child gives null, which
    /// Balance treats as a leaf of the chain.
    /// </summary>
    public OclOperation Balance_GetChild(OclOperation Root, int i)
    {
      OclOperation result = null;
      if (Root.Args[i] is OclOperation)
      {
        OclOperation t = ((OclOperation)Root.Args[i]);
        if (t.OperationName == Root.OperationName && t.Args.Count() == 2 && !t.ForceParenthesis)
          result = t;
      }
      return result;
    }

    /// <summary>
    /// Builds a string from length characters of a lexeme buffer, starting at index;
    /// MakeLiteralDate uses it to read its fixed-position fields.
    /// </summary>
    private string Copy(char[] chars, int index, int length)
    {
      return new string(chars, index, length);
    }

    /// <summary>
    /// Rebalances a chain of one associative operator in AVL style, so a long chain such as a+b+c+d
    /// does not become a deep one-sided tree. Depth is the height of the same-operator chain below
    /// a node, which is 0 when neither child qualifies; a missing child counts as -1. Weight is the
    /// right depth minus the left depth. Children already carry these values from earlier
    /// Make2Operation calls, so balancing happens bottom-up during parsing. The returned node may
    /// be a former child that is now the root.
    /// </summary>
    private OclOperation Balance(OclOperation Root)
    {
      OclOperation result;
      // Because && binds tighter than ||, the ForceParenthesis test applies only to "and"; a
      // parenthesized "+", "*" or "or" root is still balanced, although Balance_GetChild keeps its
      // parenthesized children out of the chain. Any other operator is returned unchanged, with
      // Weight and Depth left as they were.
      if (Root.OperationName == "+" ||
        Root.OperationName == "*" ||
        Root.OperationName == "or" ||
        Root.OperationName == "and" && !Root.ForceParenthesis)
      {
        OclOperation RootL = Balance_GetChild(Root, 0);
        OclOperation RootR = Balance_GetChild(Root, 1);
        // Neither child is part of the chain, so this node is a leaf of it with height 0.
        if (RootL == null && RootR == null)
        {
          Root.Weight = 0;
          Root.Depth = Root.Weight;
        }
        else if (RootL == null)
        {
          // Only the right side continues the chain, so the height is one above it and the node
          // leans right by the same amount.
          Root.Weight = RootR.Depth + 1;
          Root.Depth = Root.Weight;
        }
        else if (RootR == null)
        {
          // Mirror case: a chain on the left only gives a negative weight of the same size as the
          // depth.
          Root.Weight = -RootL.Depth - 1;
          Root.Depth = Math.Abs(Root.Weight);
        }
        else
        {
          Root.Weight = RootR.Depth - RootL.Depth;
          Root.Depth = Math.Max(RootL.Depth, RootR.Depth) + 1;
        }

        OclNode n;
        // Right-heavy by two or more, so rotate left. Example a+(b+(c+d)): c+d has depth 0 and
        // b+(c+d) has weight 1 and depth 1, which gives the root weight 2. The right child's left
        // operand b becomes the root's right operand, forming a+b. That node is rebalanced and
        // placed as the right child's left operand, and the result (a+b)+(c+d) has depth 1 and
        // weight 0.
        if (Root.Weight >= 2)
        {
          n = RootR.Args[0];
          Root.Args[1] = n;
          RootR.Args[0] = Balance(Root);
          Root = Balance(RootR);
          fRotations++;
        }
        else if (Root.Weight <= -2)
        {
          n = RootL.Args[1];
          Root.Args[0] = n;
          RootL.Args[1] = Balance(Root);
          Root = Balance(RootL);
          fRotations++;
        }
      }
      result = Root;
      return result;
    }

    /// <summary>
    /// Builds a two-operand operation and passes it through Balance. When a rotation happens, the
    /// node stored in the result is a different operation object from the one created here.
    /// </summary>
    public OclStackElement Make2Operation(string OpName, OclStackElement arg1, OclStackElement arg2, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      OclOperation op = new OclOperation();

      op.Position = Offs;
      op.Args.Add(arg1.Node);
      op.Args.Add(arg2.Node);

      op.OperationName = OpName;

      // Balance the tree
      op = Balance(op);
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Three-operand operations are not balanced and keep their arguments in the given order.
    /// </summary>
    public OclStackElement Make3Operation(string OpName, OclStackElement arg1, OclStackElement arg2, OclStackElement arg3, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      OclOperation op = new OclOperation();

      op.Position = Offs;
      op.Args.Add(arg1.Node);
      op.Args.Add(arg2.Node);
      op.Args.Add(arg3.Node);

      op.OperationName = OpName;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Builds a let node. The variable name comes from the declarator's Name, the value node is
    /// held apart from Args, and the body expression is the only argument. The binding's position
    /// assumes the name starts right after the four characters of "let ", so Offs 10 gives position
    /// 14.
    /// </summary>
    public OclStackElement MakeLet(OclStackElement variable, OclStackElement value, OclStackElement expr, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclLetOperation op = new TBoldOclLetOperation();
      op.Position = Offs;
      op.variableBinding = new OclVariableBinding();
      op.variableBinding.VariableName = variable.Name;
      op.variableBinding.Position = Offs + "let ".Length;
      op.variableValue = value.Node;
      op.Args.Add(expr.Node);
      op.OperationName = "let";
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Creates an empty collection literal whose elements or range MakeLiteralCollection fills in
    /// later; any kind other than Set or Bag becomes a Sequence.
    /// </summary>
    public OclStackElement MakeCollectionKind(CollectionKind Kind, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOClCollectionLiteral op = new TBoldOClCollectionLiteral();
      op.Position = Offs;
      if (Kind == CollectionKind.Set)
        op.CollectionKind = TBOCollectionKind.OclSet;
      else if (Kind == CollectionKind.Bag)
        op.CollectionKind = TBOCollectionKind.OclBag;
      else
        op.CollectionKind = TBOCollectionKind.OclSequence;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Collects a variable name and an optional type into a stack element without creating a node;
    /// either part may be null, and that part then stays unset.
    /// </summary>
    public OclStackElement MakeDeclarator(OclStackElement VarName, OclStackElement VarType, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      if (VarName != null)
        result.Name = new string(VarName.lexeme().lexeme());
      if (VarType != null)
      {
        result.DeclaratorTypeList = VarType.List;
        result.SimpleTypeSpecifierIsEnum = VarType.SimpleTypeSpecifierIsEnum;
      }
      return result;
    }

    /// <summary>
    /// Starting point for a parameter or element list; PushList and RetrieveNodeList later change
    /// this same list object.
    /// </summary>
    public OclStackElement MakeEmptyList()
    {
      OclStackElement result = new OclStackElement(0);
      result.List = new List<OclStackElement>();
      return result;
    }

    /// <summary>
    /// Merges an optional declarator (name and type) with an optional parameter list into one
    /// element. The declarator is built at the name's own offset, while the result uses Offs. The
    /// parameter list object is shared with ParamList.
    /// </summary>
    public OclStackElement MakeFeatureCall(OclStackElement DeclaratorName, OclStackElement DeclaratorType, OclStackElement ParamList, int Offs)
    {
      OclStackElement result;
      OclStackElement Decl = null;
      if (DeclaratorName != null)
        Decl = MakeDeclarator(DeclaratorName, DeclaratorType, DeclaratorName.Offset);

      result = new OclStackElement(Offs);
      if (Decl != null)
      {
        result.Name = Decl.Name;
        result.DeclaratorTypeList = Decl.DeclaratorTypeList;
        result.SimpleTypeSpecifierIsEnum = Decl.SimpleTypeSpecifierIsEnum;
      }
      if (ParamList != null)
        result.List = ParamList.List;
      return result;
    }

    /// <summary>
    /// Starts a one-element list holding a clone of First.
    /// </summary>
    public OclStackElement MakeList(OclStackElement First, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      List<OclStackElement> l = new List<OclStackElement>();
      l.Add(First.Clone());
      result.List = l;
      return result;
    }

    /// <summary>
    /// Completes the collection literal node made by MakeCollectionKind and reuses that node
    /// instead of creating a new one. An element from MakeRange is recognised by its non-null
    /// Start; otherwise the list entries become the literal's elements and the list is emptied.
    /// </summary>
    public OclStackElement MakeLiteralCollection(OclStackElement CollectionType, OclStackElement ExprListOrRange, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOClCollectionLiteral op = (TBoldOClCollectionLiteral)CollectionType.Node;
      op.Position = Offs;

      if (ExprListOrRange.Start != null)
      {
        op.IsRange = true;
        op.RangeStart = ExprListOrRange.Start;
        op.RangeStop = ExprListOrRange.Stop;
      }
      else
      {
        op.IsRange = false;
        op.Elements = new TBoldOclNodeList();
        RetrieveNodeList(ExprListOrRange, op.Elements);
      }
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Reads the date from fixed character positions after the lexeme's first character: year at
    /// 1–4, month at 6–7 and day at 9–10; the separator characters are not checked. Non-digit
    /// fields make Int32.Parse throw before the try block. Only values the DateTime constructor
    /// rejects, such as a month of 13, are reported as an EBoldOCLAbort that names the offset and
    /// the lexeme.
    /// </summary>
    public OclStackElement MakeLiteralDate(OclStackElement Date, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclDateLiteral op = new TBoldOclDateLiteral();
      int Year = Int32.Parse(Copy(Date.lexeme().lexeme(), 1, 4), CultureInfo.InvariantCulture);
      int Month = Int32.Parse(Copy(Date.lexeme().lexeme(), 6, 2), CultureInfo.InvariantCulture);
      int Day = Int32.Parse(Copy(Date.lexeme().lexeme(), 9, 2), CultureInfo.InvariantCulture);
      try
      {
        op.DateValue = new DateTime(Year, Month, Day);
      }
      catch (ArgumentException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
        new object[] { Offs, Date.lexeme().lexeme(), "System.DateTime" });
      }
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Uses the same date layout as MakeLiteralDate, followed by the hour at 12–13 and the minute
    /// at 15–16. Seconds are 0 unless the lexeme is exactly 20 characters long; in that case
    /// StrToIntDef reads characters 18–19, with 0 as its fallback.
    /// </summary>
    public OclStackElement MakeLiteralDateTime(OclStackElement DateTime, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclDateLiteral op = new TBoldOclDateLiteral();

      string Date = new string(DateTime.lexeme().lexeme());
      int Year = Int32.Parse(Date.Substring(1, 4), CultureInfo.InvariantCulture);
      int Month = Int32.Parse(Date.Substring(6, 2), CultureInfo.InvariantCulture);
      int Day = Int32.Parse(Date.Substring(9, 2), CultureInfo.InvariantCulture);
      int Hour = Int32.Parse(Date.Substring(12, 2), CultureInfo.InvariantCulture);
      int Minute = Int32.Parse(Date.Substring(15, 2), CultureInfo.InvariantCulture);
      int Second = 0;
      if (Date.Length == 20)
        Second = EcoSupport.StrToIntDef(Date.Substring(18, 2), 0);
      try
      {
        op.DateValue = new System.DateTime(Year, Month, Day, Hour, Minute, Second);
      }
      catch (ArgumentException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
        new object[] { Offs, DateTime.lexeme().lexeme(), "System.DateTime" });
      }
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// The lexeme always uses '.' as its decimal point. The code rewrites it to the current
    /// culture's currency decimal separator, not the number separator, before parsing. With "," as
    /// that separator, "1.5" becomes "1,5" and parses to 1.5. Format, null and overflow failures
    /// all produce the same EBoldOCLAbort.
    /// </summary>
    public OclStackElement MakeLiteralFloat(OclStackElement Float, int Offs)
    {
      string CurrencyDecimalSeparator = EcoSupport.CurrentCultureInfo.NumberFormat.CurrencyDecimalSeparator;
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclNumericLiteral op = new TBoldOclNumericLiteral();
      try
      {
        // The float literal uses "." as decimal separator, so we replace it with the one of the current culture
        string LiteralString = new String(Float.lexeme().lexeme());
        if (CurrencyDecimalSeparator != ".")
        {
          LiteralString = LiteralString.Replace(".", CurrencyDecimalSeparator);
        }
        // NumberStyles.Any also accepts signs, exponents, thousands separators and currency
        // symbols.
        op.FloatValue = Double.Parse(LiteralString, NumberStyles.Any, EcoSupport.CurrentCultureInfo.NumberFormat);
      }
      catch (FormatException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
        new object[] { Offs, Float.lexeme().lexeme(), "System.Double" });
      }
      catch (ArgumentNullException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
          new object[] { Offs, Float.lexeme().lexeme(), "System.Double" });
      }
      catch (OverflowException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
          new object[] { Offs, Float.lexeme().lexeme(), "System.Double" });
      }
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Parses the digits with the invariant culture. A value beyond the Int32 range, such as
    /// 3000000000, raises OverflowException and is reported as an EBoldOCLAbort with the offset and
    /// the lexeme.
    /// </summary>
    public OclStackElement MakeLiteralInt(OclStackElement Int, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclIntLiteral op = new TBoldOclIntLiteral();
      try
      {
        op.IntValue = Int32.Parse(new string(Int.lexeme().lexeme()), CultureInfo.InvariantCulture);
      }
      catch (FormatException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
          new object[] { Offs, Int.lexeme().lexeme(), "System.Int32" });
      }
      catch (ArgumentNullException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
          new object[] { Offs, Int.lexeme().lexeme(), "System.Int32" });
      }
      catch (OverflowException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
          new object[] { Offs, Int.lexeme().lexeme(), "System.Int32" });
      }
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Creates an untyped enum literal from a name; a single leading '#' is removed, so "#red"
    /// stores "red".
    /// </summary>
    public OclStackElement MakeLiteralName(OclStackElement Name, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclNamedEnumLiteral op = new TBoldOclNamedEnumLiteral();
      op.Position = Offs;
      string s = new string(Name.lexeme().lexeme());
      if (s.StartsWith("#"))
        s = s.Remove(0, 1);
      op.Name = s;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Decodes backslash escapes. Each recognised pair becomes one control or quote character, and
    /// the index steps over the second character. An unknown pair is kept as both characters, so
    /// "a\tb" gives a, TAB, b while "\q" stays "\q". A null Str gives an empty string.
    /// </summary>
    public OclStackElement MakeLiteralString(OclStackElement Str, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclStrLiteral op = new TBoldOclStrLiteral();

      if (Str != null)
      {
        string s = new string(Str.lexeme().lexeme());
        int i = 0;
        StringBuilder sb = new StringBuilder();
        while (i < s.Length)
        {
          char ch = s[i];
          if (ch == '\\' && i < s.Length)
          {
            char nextchar = s[i + 1];
            switch (nextchar)
            {
              case '0':
                sb.Append((char)0x0);
                break;
              case 'a':
                sb.Append((char)0x7);
                break;
              case 'b':
                sb.Append((char)0x8);
                break;
              case 't':
                sb.Append((char)0x9);
                break;
              case 'r':
                sb.Append((char)0xD);
                break;
              case 'v':
                sb.Append((char)0xB);
                break;
              case 'f':
                sb.Append((char)0xC);
                break;
              case 'n':
                sb.Append((char)0xA);
                break;
              case '\'':
                sb.Append('\'');
                break;
              case '\\':
                sb.Append('\\');
                break;
              default:
                sb.Append('\\');
                sb.Append(nextchar);
                break;
            }
            ++i;
          }
          else
            sb.Append(ch);
          ++i;
        }
        op.StrValue = sb.ToString();
      }
      else
        op.StrValue = "";
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Reads the hour from characters 1–2 and the minute from 4–5, after a leading character.
    /// Seconds come from 7–8 only when the lexeme is exactly 9 characters long and are 0 otherwise.
    /// Only an exception from the TimeSpan constructor is turned into an EBoldOCLAbort.
    /// </summary>
    public OclStackElement MakeLiteralTime(OclStackElement Time, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      TBoldOclTimeLiteral op = new TBoldOclTimeLiteral();
      string t = new string(Time.lexeme().lexeme());
      int Hour = Int32.Parse(t.Substring(1, 2), CultureInfo.InvariantCulture);
      int Minute = Int32.Parse(t.Substring(4, 2), CultureInfo.InvariantCulture);
      int Second = 0;
      if (t.Length == 9)
        Second = EcoSupport.StrToIntDef(t.Substring(7, 2), 0);
      try
      {
        op.TimeValue = new TimeSpan(Hour, Minute, Second);
      }
      catch (ArgumentOutOfRangeException e)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
        new object[] { Offs, Time.lexeme().lexeme(), "Sysem.TimeSpan" });
      }
      op.Position = Offs;
      result.Node = op;
      return result;
    }

    /// <summary>
    /// Turns the declarator part of an iterator's parameters into the loop-variable binding. With
    /// no parameters the binding stays empty and is not marked as a loop variable; a declared type
    /// for the variable aborts parsing.
    /// </summary>
    OclVariableBinding MakeLoopVar(OclStackElement __Params)
    {
      OclVariableBinding result = new OclVariableBinding();
      if (__Params != null)
      {
        result.Position = __Params.Offset;
        result.VariableName = __Params.Name;
        result.IsLoopVar = true;
        if (__Params.DeclaratorTypeList != null && __Params.DeclaratorTypeList.Count > 0)
          throw new EBoldOCLAbort("Explicit types not allowed (or necessary!)");
      }
      return result;
    }

    /// <summary>
    /// Resolves a name list, with an optional context and qualifier, into one of four nodes: a
    /// typed enumeration literal, a type reference, a qualified association access or a plain
    /// member access. The Time argument is not read here.
    /// </summary>
    public OclStackElement MakeMember(OclStackElement Context, OclStackElement Name, OclStackElement Time, OclStackElement Qual, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      List<OclStackElement> l = Name.List;
      // A two-part name can be Enum.Literal. The first part, with ".." collapsed to ".", is looked
      // up in the type system, and the second part must match a literal name exactly. If the first
      // part is not an enumeration type, the code falls through to the cases below.
      if (l.Count == 2)
      {
        IClassifier ct = fTypeSystem.GetClassifierByName(l[0].Name.Replace("..", "."));
        if (ct is IEnumerationType)
        {
          IEnumerationType et = (IEnumerationType)ct;
          for (int i = 0; i < et.Literals.Count; i++)
          {
            if (et.Literals[i].Name.Equals(l[1].Name))
            {
              TBoldOclTypedEnumLiteral op = new TBoldOclTypedEnumLiteral();
              op.EnumType = et;
              op.EnumValue = et.Literals[i];
              op.Position = Offs;
              result.Node = op;
              return result;
            }
          }
          // The first part named an enumeration, but none of its literals matched the second part.
          throw EBoldOCLAbort.CreateFmt("{0}:Enumeration {1} does not have a value called {2}", new object[] { Offs, l[0].Name.Replace("..", "."), l[1].Name });
        }
      }

      // With no context, any name other than self is taken as a type, and only a one-part name is
      // accepted.
      if (Context == null && l[0].Name != "self")
      {
        if (l.Count != 1)
        {
          throw EBoldOCLAbort.CreateFmt("{0}:This Multiple parts in type names are not implemented",
            new object[] { Offs });
        }
        OclTypeNode type = new OclTypeNode(l[0].Name.Replace("..", "."));
        type.Position = Offs;
        Name.List = null;
        result.Node = type;
      }
      else if (Qual != null && Qual.List != null && Name.List.Count == 1)
      {
        result = new OclStackElement(Offs);
        OclOperation op = new OclOperationExpandedQualifier() { RoleName = Name.List[0].Name };
        op.Position = Offs;
        op.Args.Add(Context.Node);
        foreach (var qualarg in Qual.List)
          op.Args.Add(qualarg.Node);
        op.OperationName = "Qualify_" + Name.List[0].Name;
        result.Node = op;
      }
      else
      {
        // Otherwise the name is a plain member. MemberOf stays unset when there is no context,
        // which is the case for a bare self.
        TBoldOclMember op = new TBoldOclMember();
        op.Position = Offs;

        l = Name.List;
        if (l.Count != 1)
        {
          Name.List = null;
          throw EBoldOCLAbort.CreateFmt("{0}:Member names may not be type path-names, only single names",
        new object[] { Offs });
        }

        op.MemberName = l[0].Name;
        Name.List = null;
        if (Context != null)
          op.MemberOf = Context.Node;
        result.Node = op;
      }
      return result;
    }

    public OclStackElement MakeName(OclStackElement Name, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      result.Name = new string(Name.lexeme().lexeme());
      return result;
    }

    /// <summary>
    /// Maps an operation name to its iterator kind while ignoring case, so "Select" and "select"
    /// both give OclSelect. Any other name gives OclNoIterator, which MakeOperation treats as an
    /// ordinary operation.
    /// </summary>
    public static TBoldOCLIteratorSpecifier GetIteratorSpecifierFromOperationName(string opname)
    {
      string operation = opname.ToUpperInvariant();
      TBoldOCLIteratorSpecifier iteratorSpecifier;
      if (operation == "SELECT")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclSelect;
      else if (operation == "REJECT")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclReject;
      else if (operation == "COLLECT")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclCollect;
      else if (operation == "FOREACH")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclForEach;
      else if (operation == "DICTIONARY")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclDictionary;
      else if (operation == "FORALL")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclForAll;
      else if (operation == "EXISTS")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclExists;
      else if (operation == "ITERATE")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclIterate;
      else if (operation == "ORDERBY")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclOrderBy;
      else if (operation == "ORDERGENERIC")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclOrderGeneric;
      else if (operation == "ORDERDESCENDING")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclOrderDescending;
      else if (operation == "UNIQUE")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclUnique;
      else if (operation == "GROUPBY")
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclGroupBy;
      else
        iteratorSpecifier = TBoldOCLIteratorSpecifier.OclNoIterator;
      return iteratorSpecifier;
    }

    /// <summary>
    /// Builds an operation call node. Args[0] holds the context node, or null when there is none,
    /// and the parsed parameters follow from index 1. Qual and Time are dereferenced without a null
    /// check, so the parser must pass elements for them.
    /// </summary>
    public OclStackElement MakeOperation(OclStackElement Context, OclStackElement Name, OclStackElement Time, OclStackElement Qual, OclStackElement __Params, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      List<OclStackElement> l = Name.List;
      OclOperation op;

      // Test if is iterator
      TBoldOCLIteratorSpecifier iterspeci = GetIteratorSpecifierFromOperationName(l[0].Name);
      // For an iterator such as select, the declarator in __Params supplies the loop variable, and
      // its list supplies the remaining arguments.
      if (iterspeci != TBoldOCLIteratorSpecifier.OclNoIterator)
      // Iterator
      {
        TBoldOclIteration iter = new TBoldOclIteration();
        iter.LoopVar = MakeLoopVar(__Params);
        iter.IteratorSpecifier = iterspeci;
        iter.Position = Offs;
        result.Node = iter;
        op = iter;
      }
      else
      {
        /// Normal operation
        op = new OclOperation();
        op.IteratorSpecifier = iterspeci;
        // An ordinary operation whose parameters carry a non-empty declarator name is rejected.
        if (__Params != null && __Params.Name != null && __Params.Name.Length > 0)
          throw EBoldOCLAbort.CreateFmt("{0}:This function ({1}) may not define a loop variable",
            new object[] { Offs, l[0].Name });
        op.Position = Offs;
        result.Node = op;
      }

      // These checks run after the node is built but before it is returned, so a rejected call
      // gives no result.
      if (Qual.List != null)
        throw EBoldOCLAbort.CreateFmt("{0}:Qualifiers aren't legal here",
          new object[] { Offs });
      if (Time.Name != null && Time.Name.Length != 0)
        throw EBoldOCLAbort.CreateFmt("{0}:Timespecifiers aren't legal here",
          new object[] { Offs });

      if (l.Count != 1)
      {
        Name.List = null;
        throw EBoldOCLAbort.CreateFmt("{0}:Member names may not be type path-names, only single names",
          new object[] { Offs });
      }

      op.OperationName = l[0].Name;
      Name.List = null;
      if (Context != null)
        op.Args.Add(Context.Node);
      else
        op.Args.Add(null);
      // Parameters are appended after the context slot, and the parameter list is emptied.
      RetrieveNodeList(__Params, op.Args);

      return result;
    }

    /// <summary>
    /// Records the bounds of a range for MakeLiteralCollection, which tells a range from an element
    /// list by its non-null Start.
    /// </summary>
    public OclStackElement MakeRange(OclStackElement Start, OclStackElement Stop, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      result.Start = Start.Node;
      result.Stop = Stop.Node;
      return result;
    }

    /// <summary>
    /// Always aborts with the offset, so a user-defined enumeration type never yields a node.
    /// </summary>
    public OclStackElement MakeSimpleEnumType(OclStackElement Enumeration, int Offs)
    {
      throw EBoldOCLAbort.CreateFmt("{0}:User specified enumerations aren't implemented",
        new object[] { Offs });
    }

    /// <summary>
    /// Accepts only one-part type paths and passes the same list object on.
    /// </summary>
    public OclStackElement MakeSimplePath(OclStackElement Path, int Offs)
    {
      List<OclStackElement> l = Path.List;
      if (l.Count != 1)
      {
        throw EBoldOCLAbort.CreateFmt("{0}:Package specification in types aren't implemented",
        new object[] { Offs });
      }
      OclStackElement result = new OclStackElement(Offs);
      result.List = l;
      return result;
    }

    /// <summary>
    /// Always aborts with the offset, so a time expression never yields a node.
    /// </summary>
    public OclStackElement MakeTimeExpression(OclStackElement Kind, int Offs)
    {
      throw EBoldOCLAbort.CreateFmt("{0}:Timeexpressions aren't implemented",
        new object[] { Offs });
    }

    /// <summary>
    /// OpName is ignored; every unary minus is stored under the fixed name "unary-".
    /// </summary>
    public OclStackElement MakeUnaryMinus(string OpName, OclStackElement arg1, int Offs)
    {
      OclStackElement result = Make1Operation("unary-", arg1, Offs);
      return result;
    }

    /// <summary>
    /// Prepends a clone of First to the existing list in place and returns a new element that
    /// shares that list. A right-recursive rule that builds x, y, z therefore keeps source order.
    /// </summary>
    public OclStackElement PushList(OclStackElement First, OclStackElement List, int Offs)
    {
      OclStackElement result = new OclStackElement(Offs);
      List<OclStackElement> l = List.List;
      l.Insert(0, First.Clone());
      result.List = l;
      return result;
    }

    /// <summary>
    /// Appends the node of each list entry to NodeList in order, then sets the list to null so a
    /// second call on the same element adds nothing. A null element, or one without a list, leaves
    /// NodeList unchanged.
    /// </summary>
    void RetrieveNodeList(OclStackElement ParseList, TBoldOclNodeList NodeList)
    {
      if (ParseList == null)
        return;
      if (ParseList.List != null)
      {
        List<OclStackElement> l = ParseList.List;
        for (int i = 0; i < l.Count; ++i)
          NodeList.Add(l[i].Node);
        ParseList.List = null;
      }
    }
    /// <summary>
    /// Presents the receiver type, which is the first formal parameter, in «Type» form.
    /// </summary>
    public static string GetOnType(IOclOperation symbol)
    {
      return CleanUpTypePres(symbol.FormalParameters[0].Name());
    }
    /// <summary>
    /// Strips one pair of surrounding angle brackets and any namespace prefix, then wraps the
    /// result in «». For example "&lt;System.String&gt;" gives "«String»", and with parameter name
    /// x it gives "«x:String»". The view-model reference type is shown as selfVM. The type name
    /// must not be empty.
    /// </summary>
    internal static string CleanUpTypePres(string paramType, string optionalparamname = "")
    {
      if (paramType.Substring(0, 1) == "<" && paramType.Substring(paramType.Length - 1, 1) == ">")
        paramType = paramType.Substring(1, paramType.Length - 2); // remove <>
      if (paramType == "Eco.UmlRt.ViewModelReferenceType")
        paramType = "selfVM";
      else
        paramType = paramType.Split('.').Last(); // remove leading namespace
      if (String.IsNullOrEmpty(optionalparamname))
        return "«" + paramType + "»";
      else
        return "«" + optionalparamname + ":" + paramType + "»";
    }
    /// <summary>
    /// if and let do not fit the receiver and parameter pattern, so fixed texts are returned for
    /// them.
    /// </summary>
    static bool OddCaseSymbol(IOclOperation symbol, out string res)
    {
      res = "";
      if (symbol is Ocl_if)
      {
        res = "if «Boolean» then «any» else «any» endif";
        return true;
      }
      if (symbol is Ocl_Let)
      {
        res = "let localvar= «any» in («any»)";
        return true;
      }
      return false;
    }
    /// <summary>
    /// Joins the receiver type, the call form and the result type. A dot-notation operation max on
    /// Integer, with one Integer parameter and an Integer result, gives "«Integer».max( «Integer»
    /// ):«Integer»".
    /// </summary>
    public static string GetFormalPresentationComplete(IOclOperation symbol)
    {
      string odd;
      if (OddCaseSymbol(symbol, out odd))
        return odd;
      var s = GetOnType(symbol) + GetFormalPresentation(symbol);
      if (symbol.ResultType != null)
        s = s + ":" + CleanUpTypePres(symbol.ResultType.Name());
      return s;
    }
    // Return formal presentation so user can understand how to use the operation
    // Parameter types are each enclosed in «»; iterators get a leading "loopvar|",
    // and repeatable parameters are enclosed in [...]
    //
    // parameter names in symbol.NameOfParameters - can be empty or null, which will give «Type» 
    //  - otherwise  «x:Type» is given for param named x
    //
    public static string GetFormalPresentation(IOclOperation symbol)
    {
      // The symbol must be an OclOperationBase, because the cast result is used without a check.
      bool isInfix = (symbol as OclOperationBase).IsInfix;
      // Dot notation takes precedence over infix and gives "."; infix gives a space; every other
      // operation gets "->".
      StringBuilder res = new StringBuilder(_prefix[symbol.IsDotNotation ? 1 : (symbol as OclOperationBase).IsInfix ? 2 : 0]);
      string odd;
      if (OddCaseSymbol(symbol, out odd))
        return odd;
      res.Append(symbol.Name);
      // Parameter 0 is the receiver and is skipped, so an operation with only a receiver shows
      // just its name.
      if (symbol.FormalParameters.Length > 1)
      {
        if (!isInfix)
          res.Append("(");
        bool first = true;
        for (int i = 1; i < symbol.FormalParameters.Length; i++)
        {
          var itSpecii = OclParserCoreBackend.GetIteratorSpecifierFromOperationName(symbol.Name);
          // Iterators get "loopvar|" once, before the first parameter shown.
          if (first && itSpecii != TBoldOCLIteratorSpecifier.OclNoIterator)
          {
            res.Append("loopvar|");
          }
          // The bracket opens before the separator of the first repeatable parameter. With three
          // formal parameters and one repeat, the output is "( «A» [,  «B» ...])".
          if (i == symbol.FormalParameters.Length - symbol.RepeatParameters)
            res.Append("[");
          if (!first)
            res.Append(", ");
          var paramType = symbol.FormalParameters[i].Name();
          var paramName = "";
          if (symbol.NameOfParameters != null && i < symbol.NameOfParameters.Length)
            paramName = symbol.NameOfParameters[i];
          paramType = CleanUpTypePres(paramType, paramName);
          res.Append(" ");
          res.Append(paramType);
          res.Append(" ");
          first = false;
        }
        if (symbol.RepeatParameters > 0)
          res.Append("...]");
        if (!isInfix)
          res.Append(")");
      }
      return res.ToString();
    }
    /// <summary>
    /// Indexed by 0 for arrow calls, 1 for dot notation and 2 for infix.
    /// </summary>
    static string[] _prefix = new[] { "->", ".", " " };
  }
}
