/*
 * Turns the reductions of a table-driven LR parser into OCL expression nodes. The base parser is
 * built from a parse table and a lexer, and it calls reduce each time a grammar rule is matched,
 * passing the rule number. reduce reads the rule's right-hand-side symbols from the stack by
 * position and hands them to the backend. Whatever the backend returns becomes the new stack entry
 * for the rule's left-hand side, so nodes grow bottom-up, and the root is kept in finalValue when
 * the goal rule is reduced. Errorposition reports where in the input the parser currently stands.
 */
using Eco.Ocl.Impl;
using Eco.Adapter.ZOQL;
using System.Diagnostics.CodeAnalysis;

namespace Eco.Ocl.ParserCore {
   /// <summary>
   /// Sealed parser subclass: all the syntax-specific work happens in the reduce override, while
   /// shifting, table lookups and stack handling stay in the base class.
   /// </summary>
   public sealed class MDriOclYaccClass : SSYacc {
      /// <summary>
      /// Production numbers. reduce compares its q_prod argument with these values, so each one
      /// selects exactly one grammar rule, whose shape is written in the comment of the matching
      /// case. The cases in the switch are not in numeric order: the assignment, sequence and let
      /// rules (19 to 21) are handled last.
      /// </summary>
      public const int MDriOclYaccProdGoal = 1;
      public const int MDriOclYaccProdexpressionPost = 2;
      public const int MDriOclYaccProdexpressionAnd = 3;
      public const int MDriOclYaccProdexpressionOr = 4;
      public const int MDriOclYaccProdexpressionXor = 5;
      public const int MDriOclYaccProdexpressionImp = 6;
      public const int MDriOclYaccProdexpressionEQ = 7;
      public const int MDriOclYaccProdexpressionLT = 8;
      public const int MDriOclYaccProdexpressionGT = 9;
      public const int MDriOclYaccProdexpressionLE = 10;
      public const int MDriOclYaccProdexpressionGE = 11;
      public const int MDriOclYaccProdexpressionNE = 12;
      public const int MDriOclYaccProdexpressionAdd = 13;
      public const int MDriOclYaccProdexpressionSub = 14;
      public const int MDriOclYaccProdexpressionDiv = 15;
      public const int MDriOclYaccProdexpressionMul = 16;
      public const int MDriOclYaccProdexpressionDivI = 17;
      public const int MDriOclYaccProdexpressionMod = 18;
      public const int MDriOclYaccProdexpressionASSIGN = 19;
      public const int MDriOclYaccProdexpressionSTRMSEQUENCE = 20;
      public const int MDriOclYaccProdexpressionLET = 21;
      public const int MDriOclYaccProdexpressionNeg = 22;
      public const int MDriOclYaccProdexpressionNOT = 23;
      public const int MDriOclYaccProdifExpression = 24;
      public const int MDriOclYaccProdpostFixFirst = 25;
      public const int MDriOclYaccProdpostFixMember = 26;
      public const int MDriOclYaccProdpostFixMethod = 27;
      public const int MDriOclYaccProdpostFixOperation = 28;
      public const int MDriOclYaccProdpostFixOperationParams = 29;
      public const int MDriOclYaccProdprimaryExpLittCollection = 30;
      public const int MDriOclYaccProdprimaryExpLitt = 31;
      public const int MDriOclYaccProdprimaryExpParen = 32;
      public const int MDriOclYaccProdprimaryExpIf = 33;
      public const int MDriOclYaccProdPrimaryNoParams = 34;
      public const int MDriOclYaccProdPrimaryWithParams = 35;
      public const int MDriOclYaccProdfeatureCallParameters1 = 36;
      public const int MDriOclYaccProdfeatureCallParameters2 = 37;
      public const int MDriOclYaccProdliteral_String = 38;
      public const int MDriOclYaccProdliteral_EmptyString = 39;
      public const int MDriOclYaccProdliteral_Number = 40;
      public const int MDriOclYaccProdliteral_float = 41;
      public const int MDriOclYaccProdliteral_Date = 42;
      public const int MDriOclYaccProdliteral_DateTime = 43;
      public const int MDriOclYaccProdliteral_Time = 44;
      public const int MDriOclYaccProdliteral_Name = 45;
      public const int MDriOclYaccProdliteralCollection = 46;
      public const int MDriOclYaccProdexpressionListOrRange_List = 47;
      public const int MDriOclYaccProdexpressionList = 48;
      public const int MDriOclYaccProdexpressionList_Rec = 49;
      public const int MDriOclYaccProdexpressionListOrRange_Range = 50;
      public const int MDriOclYaccProdqualifiers_Ety = 51;
      public const int MDriOclYaccProdqualifiers = 52;
      public const int MDriOclYaccProdpathName = 53;
      public const int MDriOclYaccProdpathName_Rec = 54;
      public const int MDriOclYaccProdanyName_Name = 55;
      public const int MDriOclYaccProdtimeExpression = 56;
      public const int MDriOclYaccProdtimeExpression_Ety = 57;
      public const int MDriOclYaccProdactualParameterList_ety = 58;
      public const int MDriOclYaccProdActualParameterlist_nonEty = 59;
      public const int MDriOclYaccProdNonEmptyactualParameterList = 60;
      public const int MDriOclYaccProdNonEmptyactualParameterList_Rec = 61;
      public const int MDriOclYaccProdcollectionKind_Set = 62;
      public const int MDriOclYaccProdcollectionKind_Bag = 63;
      public const int MDriOclYaccProdcollectionKind_Sequence = 64;
      public const int MDriOclYaccProdcollectionKind_Collection = 65;

      /// <summary>
      /// Builder that creates every node. It is set once in the constructor and used by each
      /// reduction that does more than pass a child through.
      /// </summary>
      OclParserCoreBackend backend;
      /// <summary>
      /// Root of the parse, assigned only when the goal rule is reduced. Until then it keeps its
      /// default null, so a caller reads it after parsing finishes.
      /// </summary>
      public SSYaccStackElement finalValue;
      
      /// <summary>
      /// Fetches the symbol at a zero-based position in the right-hand side of the rule being
      /// reduced. For example, in "expression 'and' expression" index 0 is the left operand, 1 is
      /// the 'and' token and 2 is the right operand. The cast means every entry on the stack is
      /// expected to be an OclStackElement; any other type raises InvalidCastException.
      /// </summary>
      OclStackElement getStackElement(int index) {
         SSYaccStackElement res = elementFromProduction(index);
         return (OclStackElement)res;
      }

      /// <summary>
      /// The table and lexer go to the base parser, and the backend is stored for use by the
      /// reductions.
      /// </summary>
      public MDriOclYaccClass(SSYaccTable q_table, SSLex q_lex, OclParserCoreBackend initBackend)
         : base(q_table, q_lex) {
         backend = initBackend;
      }

      /// <summary>
      /// Factory the base parser uses for new stack entries; reduce also returns it for rules with
      /// nothing to build. Each call yields a fresh OclStackElement constructed with -1, so
      /// placeholders are never shared between rules.
      /// </summary>
      public override SSYaccStackElement stackElement() {
         return new OclStackElement(-1);
      }
      /// <summary>
      /// Called once per matched rule with the rule number and the count of symbols on its
      /// right-hand side. q_size is not read here, because positions come from getStackElement.
      /// Whatever is returned replaces those symbols on the stack. Rules that only rename a symbol
      /// return the child unchanged, and numbers with no case fall through to a new empty element
      /// at the end.
      /// </summary>
      public override SSYaccStackElement reduce(int q_prod, int q_size) {

         switch (q_prod) {
            case MDriOclYaccProdGoal:
               {
                  /* expression  */
                  finalValue = getStackElement(0);
                  break;
               }
            case MDriOclYaccProdexpressionPost:
               {
                  /* expression : postfixExpression  */
                  return (getStackElement(0));
               }
            // All binary operators share one pattern: the operator text names the operation,
            // elements 0 and 2 are the operands, and element 1, the operator token, supplies the
            // source offset. For "a + b" starting at offset 0, the node gets offset 2, the
            // position of '+'. Precedence and associativity are settled by the parse table before
            // reduce is called, not here.
            case MDriOclYaccProdexpressionAnd:
               {
                  /* expression : expression 'and' expression  */
                  return (backend.Make2Operation("and", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionOr:
               {
                  /* expression : expression 'or' expression  */
                  return (backend.Make2Operation("or", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionXor:
               {
                  /* expression : expression 'xor' expression  */
                  return (backend.Make2Operation("xor", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionImp:
               {
                  /* expression : expression 'implies' expression  */
                  return (backend.Make2Operation("implies", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionEQ:
               {
                  /* expression : expression '=' expression  */
                  return (backend.Make2Operation("=", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionLT:
               {
                  /* expression : expression '<' expression  */
                  return (backend.Make2Operation("<", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionGT:
               {
                  /* expression : expression '>' expression  */
                  return (backend.Make2Operation(">", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionLE:
               {
                  /* expression : expression '<=' expression  */
                  return (backend.Make2Operation("<=", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionGE:
               {
                  /* expression : expression '>=' expression  */
                  return (backend.Make2Operation(">=", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionNE:
               {
                  /* expression : expression '<>' expression  */
                  return (backend.Make2Operation("<>", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionAdd:
               {
                  /* expression : expression '+' expression  */
                  return (backend.Make2Operation("+", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionSub:
               {
                  /* expression : expression '-' expression  */
                  return (backend.Make2Operation("-", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionDiv:
               {
                  /* expression : expression '/' expression  */
                  return (backend.Make2Operation("/", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionMul:
               {
                  /* expression : expression '*' expression  */
                  return (backend.Make2Operation("*", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionDivI:
               {
                  /* expression : expression 'div' expression  */
                  return (backend.Make2Operation("div", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionMod:
               {
                  /* expression : expression 'mod' expression  */
                  return (backend.Make2Operation("mod", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            // Unary forms put the operator first, so the operand is element 1 and the offset comes
            // from the operator token at element 0. Minus goes to its own backend method, while
            // 'not' below uses the generic one-operand builder.
            case MDriOclYaccProdexpressionNeg:
               {
                  /* expression : '-' expression  */
                  return (backend.MakeUnaryMinus("-", getStackElement(1), getStackElement(0).Offset));
               }
            case MDriOclYaccProdexpressionNOT:
               {
                  /* expression : 'not' expression  */
                  return (backend.Make1Operation("not", getStackElement(1), getStackElement(0).Offset));
               }
            // The condition, then part and else part sit at positions 1, 3 and 5, skipping the
            // keyword tokens between them. The node is placed at the 'if' keyword.
            case MDriOclYaccProdifExpression:
               {
                  /* expression : 'if' expression 'then' expression 'else' expression 'endif'  */
                  return (backend.Make3Operation("if", getStackElement(1), getStackElement(3), getStackElement(5), getStackElement(0).Offset));
               }
            case MDriOclYaccProdpostFixFirst:
               {
                  /* postfixExpression : primaryExpression  */
                  return (getStackElement(0));
               }
            // Element 0 is the receiver built so far, 2 the member path, 3 the optional qualifier
            // and 4 the optional time expression. The empty forms of the last two arrive as
            // placeholder elements, not null. The offset is that of the path, so a chain such as
            // a.b.c gets one node per dot, each nested inside the next.
            case MDriOclYaccProdpostFixMember:
               {
                  /* postfixExpression : postfixExpression '.' pathName qualifiers timeExpression  */
                  return (backend.MakeMember(getStackElement(0), getStackElement(2), getStackElement(3), getStackElement(4), getStackElement(2).Offset));
               }
            case MDriOclYaccProdpostFixMethod:
               {
                  /* postfixExpression : postfixExpression '->' pathName qualifiers '(' actualParameterList ')'  */
                  return (backend.MakeOperation(getStackElement(0), getStackElement(2), getStackElement(3), getStackElement(4), getStackElement(5), getStackElement(2).Offset));
               }
            // The '->all' form has no parenthesised argument list of its own, so null is passed
            // where the arguments would go.
            case MDriOclYaccProdpostFixOperation:
               {
                  /* postfixExpression : postfixExpression '->all' pathName qualifiers actualParameterList_ety  */
                  return (backend.MakeOperation(getStackElement(0), getStackElement(2), getStackElement(3), getStackElement(4), null, getStackElement(2).Offset));
               }
            case MDriOclYaccProdpostFixOperationParams:
               {
                  /* postfixExpression : postfixExpression '->' pathName qualifiers actualParameterList_ety '(' actualParameterList ')'  */
                  return (backend.MakeOperation(getStackElement(0), getStackElement(2), getStackElement(3), getStackElement(4), getStackElement(5), getStackElement(2).Offset));
               }
            case MDriOclYaccProdprimaryExpLittCollection:
               {
                  /* primaryExpression : literalCollection  */
                  return (getStackElement(0));
               }
            case MDriOclYaccProdprimaryExpLitt:
               {
                  /* primaryExpression : literal  */
                  return (getStackElement(0));
               }
            // Parentheses leave no node of their own. The inner expression at position 1 is handed
            // to ForceParenthesis so the backend can keep the grouping.
            case MDriOclYaccProdprimaryExpParen:
               {
                  /* primaryExpression : '(' expression ')'  */
                  return (backend.ForceParenthesis(getStackElement(1)));
               }
            case MDriOclYaccProdprimaryExpIf:
               {
                  /* primaryExpression : ifExpression  */
                  return (getStackElement(0));
               }
            // A path with no receiver: null stands for the missing object. This uses the same
            // member builder as "x.name", but without a left side.
            case MDriOclYaccProdPrimaryNoParams:
               {
                  /* primaryExpression : pathName qualifiers timeExpression  */
                  return (backend.MakeMember(null, getStackElement(0), getStackElement(1), getStackElement(2), getStackElement(0).Offset));
               }
            // As above, but with a parenthesised argument part, which makes it an operation call
            // rather than a member access.
            case MDriOclYaccProdPrimaryWithParams:
               {
                  /* primaryExpression : pathName qualifiers timeExpression '(' featureCallParameters ')'  */
                  return (backend.MakeOperation(null, getStackElement(0), getStackElement(1), getStackElement(2), getStackElement(3), getStackElement(0).Offset));
               }
            case MDriOclYaccProdfeatureCallParameters1:
               {
                  /* featureCallParameters : actualParameterList  */
                  return (backend.MakeFeatureCall(null, null, getStackElement(1), getStackElement(1).Offset));
               }
            case MDriOclYaccProdfeatureCallParameters2:
               {
                  /* featureCallParameters : actualParameterList ';' actualParameterList  */
                  return (backend.MakeFeatureCall(getStackElement(1), null, getStackElement(3), getStackElement(3).Offset));
               }
            case MDriOclYaccProdliteral_String:
               {
                  /* literal : STRING  */
                  return (backend.MakeLiteralString(getStackElement(1), getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_EmptyString:
               {
                  /* literal : EMPTYSTR  */
                  return (backend.MakeLiteralString(null, getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_Number:
               {
                  /* literal : NUMBER  */
                  return (backend.MakeLiteralInt(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_float:
               {
                  /* literal : FLOAT  */
                  return (backend.MakeLiteralFloat(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_Date:
               {
                  /* literal : DATE  */
                  return (backend.MakeLiteralDate(getStackElement(0), getStackElement(0).Offset));
               }
            // 43 is the value of MDriOclYaccProdliteral_DateTime, so this case is the date-time
            // literal rule.
            case 43:
               {
                  /* literal : datetime  */
                  return (backend.MakeLiteralDateTime(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_Time:
               {
                  /* literal : TIME  */
                  return (backend.MakeLiteralTime(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdliteral_Name:
               {
                  /* literal : NAME  */
                  return (backend.MakeLiteralName(getStackElement(0), getStackElement(0).Offset));
               }
            // Element 0 is the collection kind node and element 2 is the list or range between the
            // braces; the braces themselves are skipped.
            case MDriOclYaccProdliteralCollection:
               {
                  /* literalCollection : collectionKind '{' expressionListOrRange '}'  */
                  return (backend.MakeLiteralCollection(getStackElement(0), getStackElement(2), getStackElement(0).Offset));
               }
            case MDriOclYaccProdexpressionListOrRange_List:
               {
                  /* expressionListOrRange : expressionList  */
                  return (getStackElement(0));
               }
            // Lists are built left-recursively: the first item starts a list and each later item
            // is appended. For "1, 2, 3" the reductions are MakeList(1), then PushList(list, 2),
            // then PushList(list, 3). Each appended node takes the offset of the list, which stays
            // at the first item.
            case MDriOclYaccProdexpressionList:
               {
                  /* expressionList : expression  */
                  return (backend.MakeList(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdexpressionList_Rec:
               {
                  /* expressionList : expressionList ',' expression  */
                  return (backend.PushList(getStackElement(0), getStackElement(2), getStackElement(0).Offset));
               }
            // A range keeps only its two bounds, at positions 0 and 2, and drops the '..' token
            // between them.
            case MDriOclYaccProdexpressionListOrRange_Range:
               {
                  /* expressionListOrRange : simpleExpression '..' simpleExpression  */
                  return (backend.MakeRange(getStackElement(0), getStackElement(2), getStackElement(0).Offset));
               }
            // Empty rules match no input, so a fresh placeholder is returned. This way the member
            // and operation builders always receive an element for the qualifier slot.
            case MDriOclYaccProdqualifiers_Ety:
               {
                  /* qualifiers :  */
                  return stackElement();
               }
            // Only the path inside the brackets is kept as the qualifier.
            case MDriOclYaccProdqualifiers:
               {
                  /* qualifiers : '[' pathName ']'  */
                  return (getStackElement(1));
               }
            // A qualified name like A::B::C becomes a list of name nodes. The list is started with
            // A and extended by PushList for B and then C, the same left-recursive pattern as
            // expression lists.
            case MDriOclYaccProdpathName:
               {
                  /* pathName : anyName  */
                  return (backend.MakeList(getStackElement(0), getStackElement(0).Offset));
               }
            case MDriOclYaccProdpathName_Rec:
               {
                  /* pathName : pathName '::' anyName  */
                  return (backend.PushList(getStackElement(0), getStackElement(2), getStackElement(0).Offset));
               }
            // Every name segment is wrapped by the backend at the offset of its own token.
            case MDriOclYaccProdanyName_Name:
               {
                  /* anyName : NAME  */
                  return (backend.MakeName(getStackElement(0), getStackElement(0).Offset));
               }
            // Only the TIME token after '@' is kept, and the node is placed at that token.
            case MDriOclYaccProdtimeExpression:
               {
                  /* timeExpression : '@' TIME  */
                  return backend.MakeTimeExpression(getStackElement(1), getStackElement(1).Offset);
               }
            // Same placeholder rule as for the empty qualifiers, so a missing time expression
            // still yields an element.
            case MDriOclYaccProdtimeExpression_Ety:
               {
                  /* timeExpression :  */
                  return stackElement();
               }
            // An empty pair of parentheses yields an empty list from the backend rather than a
            // placeholder.
            case MDriOclYaccProdactualParameterList_ety:
               {
                  /* actualParameterList_ety : '(' ')'  */
                  return (backend.MakeEmptyList());
               }
            case MDriOclYaccProdActualParameterlist_nonEty:
               {
                  /* actualParameterList_ety : '(' NonEmptyactualParameterList ')'  */
                  return (getStackElement(0));
               }
            case MDriOclYaccProdNonEmptyactualParameterList:
               {
                  /* NonEmptyactualParameterList : expression  */
                  return (backend.MakeList(getStackElement(0), getStackElement(0).Offset));
               }
            // Appends each further argument to the list started by the previous case, in source
            // order.
            case MDriOclYaccProdNonEmptyactualParameterList_Rec:
               {
                  /* NonEmptyactualParameterList : NonEmptyactualParameterList ',' expression  */
                  return backend.PushList(getStackElement(0), getStackElement(2), getStackElement(0).Offset);
               }
            // The three supported kinds map to the matching CollectionKind values, each placed at
            // the offset of its keyword.
            case MDriOclYaccProdcollectionKind_Set:
               {
                  /* collectionKind : 'Set' */
                  return (backend.MakeCollectionKind(CollectionKind.Set, getStackElement(0).Offset));
               }
            case MDriOclYaccProdcollectionKind_Bag:
               {
                  /* collectionKind : 'Bag' */
                  return (backend.MakeCollectionKind(CollectionKind.Bag, getStackElement(0).Offset));
               }
            case MDriOclYaccProdcollectionKind_Sequence:
               {
                  /* collectionKind : 'Sequence' */
                  return (backend.MakeCollectionKind(CollectionKind.Sequence, getStackElement(0).Offset));
               }
            // The generic 'Collection' keyword is parsed but rejected: reducing it raises
            // InvalidOclSyntaxException, which ends the parse.
            case MDriOclYaccProdcollectionKind_Collection:
               {
                  /* collectionKind : 'Collection' */
                  throw new InvalidOclSyntaxException();
               }
            // Assignment and statement sequencing are built like ordinary binary operators, named
            // ":=" and ";", with the offset of that token.
            case MDriOclYaccProdexpressionASSIGN:
               {
                  /* expression : expression ':=' expression  */
                  return (backend.Make2Operation(":=", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            case MDriOclYaccProdexpressionSTRMSEQUENCE:
               {
                  /* expression : expression ';' expression  */
                  return (backend.Make2Operation(";", getStackElement(0), getStackElement(2), getStackElement(1).Offset));
               }
            // The let node is placed at the 'let' keyword, which sits at position 0.
            case MDriOclYaccProdexpressionLET:
               {
                  /* expression : 'let' expression 'in' expression  */
                  return (backend.MakeLet(getStackElement(1), getStackElement(3), getStackElement(5), getStackElement(0).Offset));
               }
         }
         // Reached by the goal rule and by any rule number not listed above, and returns a new
         // empty element.
         return stackElement();
      }
      /// <summary>
      /// Offset in the input of the lexeme held by the base parser's Element. It is -1 when there
      /// is no element or the element carries no lexeme, so a missing position stays distinct from
      /// offset 0.
      /// </summary>
      public int Errorposition {
         get {
            if (Element != null && Element.lexeme() != null)
               return Element.lexeme().offset();
            else
               return -1;
         }
      }
   }
}
