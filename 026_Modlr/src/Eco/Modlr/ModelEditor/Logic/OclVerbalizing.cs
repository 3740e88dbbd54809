using System.Globalization;
using System.Text;
using Eco.Ocl.Impl;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// The walk over a checked OCL tree that gives the chain the patterns are matched against.
    /// </summary>
    public partial class OclVerbalizing
    {
        /// <summary>
        /// Adds the parts of the expression, in the order they are read, to the chain: the
        /// source of a member, operation or iteration comes before it. A part is one of VARIABLE
        /// (self, a loop or let variable), TYPE (Person in Person.allInstances), MEMBER (an
        /// attribute or role), OPERATION and ITERATION (their further arguments, and the body of an
        /// iteration, are argument chains), LET (with its assign and in chains), CONST (a literal,
        /// its text as constant value), ENUM (an enumeration literal) and COLLECTION (a collection
        /// literal, its elements as argument chains); each carries the type name of its result.
        /// sb gets the parts' signatures, joined by '.'.
        /// </summary>
        void Verbilize(OclNode node, StringBuilder sb, ExpressionChain chain)
        {
            if (node == null)
                return;
            var part = new ExpressionChainPart { Type = GetNameTypeSafe(node.OclType) };
            if (node is OclListCoercion)
            {
                Verbilize(((OclListCoercion)node).Child, sb, chain);
                return;
            }
            else if (node is TBoldOclLetOperation)
            {
                var let = (TBoldOclLetOperation)node;
                part.Identifier = "LET";
                part.Name = let.variableBinding == null ? "" : let.variableBinding.VariableName;
                part.LetAssignChain = SubChain(let.variableValue);
                part.LetActChain = SubChain(let.Args.Count() > 0 ? let.Args[0] : null);
            }
            else if (node is TBoldOclIteration)
            {
                var iteration = (TBoldOclIteration)node;
                Verbilize(iteration.Args[0], sb, chain);
                part.Identifier = "ITERATION";
                part.Name = iteration.OperationName;
                if (iteration.LoopVar != null)
                {
                    part.LoopVarName = iteration.LoopVar.VariableName;
                    part.LoopVarType = GetNameTypeSafe(iteration.LoopVar.OclType);
                }
                for (int i = 1; i < iteration.Args.Count(); i++)
                    part.ArgumentSubExpressions.Add(SubChain(iteration.Args[i]));
            }
            else if (node is OclOperation)
            {
                var operation = (OclOperation)node;
                part.Identifier = "OPERATION";
                part.Name = operation.OperationName;
                // if has no source: condition, then and else are all arguments
                int first = operation.OperationName == "if" ? 0 : 1;
                if (first == 1 && operation.Args.Count() > 0)
                    Verbilize(operation.Args[0], sb, chain);
                for (int i = first; i < operation.Args.Count(); i++)
                    part.ArgumentSubExpressions.Add(SubChain(operation.Args[i]));
            }
            else if (node is TBoldOclMember)
            {
                var member = (TBoldOclMember)node;
                Verbilize(member.MemberOf, sb, chain);
                part.Identifier = "MEMBER";
                part.Name = member.MemberName;
            }
            else if (node is TBoldOclVariableReference)
            {
                part.Identifier = "VARIABLE";
                part.Name = ((TBoldOclVariableReference)node).VariableName;
            }
            else if (node is OclVariableBinding)
            {
                part.Identifier = "VARIABLE";
                part.Name = ((OclVariableBinding)node).VariableName;
            }
            else if (node is OclTypeNode)
            {
                part.Identifier = "TYPE";
                part.Name = ((OclTypeNode)node).TypeName;
            }
            else if (node is TBoldOclNamedEnumLiteral || node is TBoldOclTypedEnumLiteral)
            {
                part.Identifier = "ENUM";
                part.Name = node is TBoldOclNamedEnumLiteral ? ((TBoldOclNamedEnumLiteral)node).Name : ((TBoldOclTypedEnumLiteral)node).EnumValue.Name;
            }
            else if (node is TBoldOClCollectionLiteral)
            {
                part.Identifier = "COLLECTION";
                part.Name = ((TBoldOClCollectionLiteral)node).CollectionKind.ToString();
                var literal = (TBoldOClCollectionLiteral)node;
                if (literal.Elements != null)
                    for (int i = 0; i < literal.Elements.Count(); i++)
                        part.ArgumentSubExpressions.Add(SubChain(literal.Elements[i]));
            }
            else if (node is TBoldOclLiteral)
            {
                part.Identifier = "CONST";
                part.ConstValue = LiteralText(node);
                part.Name = part.ConstValue;
            }
            else
            {
                part.Identifier = node.GetType().Name;
                part.Name = node.ModelName;
            }
            chain.Add(part);
            if (sb.Length > 0)
                sb.Append(".");
            sb.Append(part.GetAsString());
        }

        ExpressionChain SubChain(OclNode node)
        {
            var result = new ExpressionChain();
            Verbilize(node, new StringBuilder(), result);
            return result;
        }

        /// <summary>The literal as it is written: strings quoted, numbers in invariant form.</summary>
        static string LiteralText(OclNode node)
        {
            if (node is TBoldOclStrLiteral)
                return "'" + ((TBoldOclStrLiteral)node).StrValue + "'";
            if (node is TBoldOclIntLiteral)
                return ((TBoldOclIntLiteral)node).IntValue.ToString(CultureInfo.InvariantCulture);
            if (node is TBoldOclNumericLiteral)
                return ((TBoldOclNumericLiteral)node).FloatValue.ToString(CultureInfo.InvariantCulture);
            if (node is TBoldOclDateLiteral)
                return ((TBoldOclDateLiteral)node).DateValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (node is TBoldOclTimeLiteral)
                return ((TBoldOclTimeLiteral)node).TimeValue.ToString();
            return node.ModelName;
        }
    }
}
