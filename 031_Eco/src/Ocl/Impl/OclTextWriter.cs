/*
 * Turns an OCL syntax tree back into expression text by walking it recursively into a single
 * StringBuilder. Write starts the walk at Append, which handles forced parentheses and passes each
 * node to AppendNode to be dispatched by its class. Operations, iterations, collections, members
 * and literals each have their own writer, and those writers call Append again for their children.
 * Operand wraps child operators and let expressions in parentheses so that the text parses back
 * with the same nesting. Arrow chooses between -> and . from the source's type when it is known,
 * and from the operation's name when it is not.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Writes a syntax tree back as OCL text that parses to the same tree: operators infix (an
	/// operand that is itself an operator, or was written in parentheses, is put in parentheses),
	/// operations and iterations as source->name(args) (source.name on a single value or a type),
	/// members as source.Name. Works on checked trees and on trees built by hand, which have no
	/// types.
	/// </summary>
	public class OclTextWriter
	{
		/// <summary>
		/// The binary operators written infix, including assignment and the sequence separator;
		/// matching ignores case, so AND is found as well as and.
		/// </summary>
		private static readonly HashSet<string> s_Infix = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"and", "or", "xor", "implies", "=", "<", ">", "<=", ">=", "<>", "+", "-", "/", "*", "div", "mod", ":=", ";"
		};

		// operations that take a collection: written with -> when the type of the source is unknown
		private static readonly HashSet<string> s_ListOperations = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"size", "isEmpty", "notEmpty", "first", "last", "at", "indexOf", "includes", "excludes", "count", "sum",
			"union", "intersection", "including", "excluding", "asSet", "minValue", "maxValue", "subsequence", "add", "remove", "clear"
		};

		/// <summary>
		/// A null node gives an empty string, because Append writes nothing for null.
		/// </summary>
		public string Write(OclNode node)
		{
			StringBuilder result = new StringBuilder();
			Append(result, node);
			return result.ToString();
		}

		/// <summary>
		/// An operator is a plain operation (not an iteration or let) with two arguments and an
		/// infix name, or one argument named -, unary- or not. Any other arity is written as a
		/// call, so + with three arguments becomes a.+(b, c).
		/// </summary>
		private static bool IsOperator(OclNode node)
		{
			OclOperation operation = node as OclOperation;
			if (operation == null || node is TBoldOclIteration || node is TBoldOclLetOperation)
				return false;
			int count = operation.Args.Count();
			return (count == 2 && s_Infix.Contains(operation.OperationName ?? ""))
				|| (count == 1 && (operation.OperationName == "-" || operation.OperationName == "unary-" || string.Equals(operation.OperationName, "not", StringComparison.OrdinalIgnoreCase)));
		}

		/// <summary>
		/// When ForceParenthesis is set, Append adds the parentheses itself, so they are skipped
		/// here to avoid writing ((a + b)). A let operand is always wrapped because its body would
		/// otherwise take in the text that follows it.
		/// </summary>
		private void Operand(StringBuilder text, OclNode node)
		{
			OclOperation operation = node as OclOperation;
			bool parenthesis = (IsOperator(node) && !operation.ForceParenthesis) || node is TBoldOclLetOperation;
			if (parenthesis)
				text.Append('(');
			Append(text, node);
			if (parenthesis)
				text.Append(')');
		}

		/// <summary>
		/// The text of a node used as the source of a member or an operation.
		/// </summary>
		protected string SourceText(OclNode node)
		{
			StringBuilder text = new StringBuilder();
			Operand(text, node);
			return text.ToString();
		}

		/// <summary>
		/// ForceParenthesis is honoured only on operator nodes; on any other node it has no effect
		/// here.
		/// </summary>
		protected virtual void Append(StringBuilder text, OclNode node)
		{
			if (node == null)
				return;
			OclOperation operation = node as OclOperation;
			if (operation != null && operation.ForceParenthesis && IsOperator(node))
			{
				text.Append('(');
				AppendNode(text, node);
				text.Append(')');
			}
			else
				AppendNode(text, node);
		}

		/// <summary>
		/// Let and iteration nodes derive from OclOperation, so they must be tested before the
		/// general operation case or they would be written as plain calls.
		/// </summary>
		private void AppendNode(StringBuilder text, OclNode node)
		{
			if (node is TBoldOclLetOperation)
			{
				TBoldOclLetOperation let = (TBoldOclLetOperation)node;
				text.Append("let ").Append(let.variableBinding.VariableName).Append(" = ");
				Append(text, let.variableValue);
				text.Append(" in ");
				Append(text, let.Args[0]);
			}
			else if (node is OclOperationExpandedQualifier)
			{
				OclOperationExpandedQualifier qualified = (OclOperationExpandedQualifier)node;
				text.Append(SourceText(qualified.Args[0])).Append('.').Append(qualified.RoleName).Append('[');
				for (int i = 1; i < qualified.Args.Count(); i++)
				{
					if (i > 1)
						text.Append(", ");
					Append(text, qualified.Args[i]);
				}
				text.Append(']');
			}
			else if (node is TBoldOclIteration)
				AppendIteration(text, (TBoldOclIteration)node);
			else if (node is OclOperation)
				AppendOperation(text, (OclOperation)node);
			else if (node is TBoldOclMember)
				text.Append(Member((TBoldOclMember)node));
			else if (node is OclTypeNode)
			{
				OclTypeNode type = (OclTypeNode)node;
				// The written type name takes precedence, and the classifier's name is used only
				// when the type name is empty and a classifier is set.
				text.Append(!string.IsNullOrEmpty(type.TypeName) || type.ClassifierValue == null ? type.TypeName : type.ClassifierValue.Name);
			}
			else if (node is TBoldOclVariableReference)
				text.Append(Variable((TBoldOclVariableReference)node));
			else if (node is OclListCoercion)
				Append(text, ((OclListCoercion)node).Child);
			else if (node is TBoldOClCollectionLiteral)
				AppendCollection(text, (TBoldOClCollectionLiteral)node);
			else
				text.Append(Literal(node));
		}

		private void AppendOperation(StringBuilder text, OclOperation operation)
		{
			int count = operation.Args.Count();
			string name = operation.OperationName;
			// Binary case: both sides go through Operand, so a + (b * c) keeps its parentheses.
			if (IsOperator(operation) && count == 2)
			{
				Operand(text, operation.Args[0]);
				text.Append(' ').Append(name).Append(' ');
				Operand(text, operation.Args[1]);
				return;
			}
			if (IsOperator(operation))
			{
				// Any unary operator not named - or unary- is the not case; the keyword is written
				// in lower case whatever case the name had.
				text.Append(name == "-" || name == "unary-" ? "-" : "not ");
				Operand(text, operation.Args[0]);
				return;
			}
			if (string.Equals(name, "if", StringComparison.OrdinalIgnoreCase) && count == 3)
			{
				text.Append("if ");
				Append(text, operation.Args[0]);
				text.Append(" then ");
				Append(text, operation.Args[1]);
				text.Append(" else ");
				Append(text, operation.Args[2]);
				text.Append(" endif");
				return;
			}
			OclNode source = count > 0 ? operation.Args[0] : null;
			// the literals true and false are operations on the implicit value, which is not written
			bool literal = count == 1 && (string.Equals(name, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "false", StringComparison.OrdinalIgnoreCase));
			// A null source, or a true/false literal, writes only the name, for example true
			// instead of self.true.
			string sourceText = source == null || literal ? "" : SourceText(source);
			if (sourceText.Length > 0)
				text.Append(sourceText).Append(Arrow(source, name));
			text.Append(name);
			// Args[0] is the source, so parentheses appear only when there are real arguments. For
			// example, includes with Args [list, y] and no types gives list->includes(y), while
			// size with Args [list] gives list->size.
			if (count > 1)
			{
				text.Append('(');
				for (int i = 1; i < count; i++)
				{
					if (i > 1)
						text.Append(", ");
					Append(text, operation.Args[i]);
				}
				text.Append(')');
			}
		}

		/// <summary>
		/// The source's type decides when it is known, so an unknown name on a typed list still
		/// gets -&gt;. The name table is consulted only for untyped trees.
		/// </summary>
		private static string Arrow(OclNode source, string name)
		{
			if (source.IsTypeNode)
				return ".";
			if (source.OclType != null)
				return source.OclType.IsListType() ? "->" : ".";
			return s_ListOperations.Contains(name ?? "") ? "->" : ".";
		}

		private void AppendIteration(StringBuilder text, TBoldOclIteration iteration)
		{
			OclNode source = iteration.Args[0];
			if (source != null)
				text.Append(SourceText(source)).Append("->");
			text.Append(iteration.OperationName).Append('(');
			// An unnamed loop variable is omitted, which gives list->select(x > 0) instead of
			// list->select( | x > 0).
			if (iteration.LoopVar != null && !string.IsNullOrEmpty(iteration.LoopVar.VariableName))
				text.Append(iteration.LoopVar.VariableName).Append(" | ");
			for (int i = 1; i < iteration.Args.Count(); i++)
			{
				if (i > 1)
					text.Append(", ");
				Append(text, iteration.Args[i]);
			}
			text.Append(')');
		}

		/// <summary>
		/// Any kind other than Set or Bag is written as Sequence. A range is written as
		/// start..stop, and null Elements give empty braces, as in Set{}.
		/// </summary>
		private void AppendCollection(StringBuilder text, TBoldOClCollectionLiteral collection)
		{
			switch (collection.CollectionKind)
			{
				case TBOCollectionKind.OclSet: text.Append("Set"); break;
				case TBOCollectionKind.OclBag: text.Append("Bag"); break;
				default: text.Append("Sequence"); break;
			}
			text.Append('{');
			if (collection.IsRange)
			{
				Append(text, collection.RangeStart);
				text.Append("..");
				Append(text, collection.RangeStop);
			}
			else if (collection.Elements != null)
			{
				for (int i = 0; i < collection.Elements.Count(); i++)
				{
					if (i > 0)
						text.Append(", ");
					Append(text, collection.Elements[i]);
				}
			}
			text.Append('}');
		}

		/// <summary>
		/// source.Name[qualifiers], or Name alone when the member has no source.
		/// </summary>
		protected virtual string Member(TBoldOclMember member)
		{
			StringBuilder text = new StringBuilder();
			if (member.MemberOf != null)
				text.Append(SourceText(member.MemberOf)).Append('.');
			text.Append(member.MemberName);
			// An empty but non-null qualifier list still writes [].
			if (member.Qualifier != null)
			{
				text.Append('[');
				for (int i = 0; i < member.Qualifier.Count(); i++)
				{
					if (i > 0)
						text.Append(", ");
					Append(text, member.Qualifier[i]);
				}
				text.Append(']');
			}
			return text.ToString();
		}

		protected virtual string Variable(TBoldOclVariableReference reference)
		{
			return reference.VariableName;
		}

		private static string Literal(OclNode node)
		{
			if (node is TBoldOclStrLiteral)
			{
				string value = ((TBoldOclStrLiteral)node).StrValue ?? "";
				// Backslashes are doubled before quotes are escaped. Otherwise the backslash added
				// for a quote would itself be doubled: a'b must become 'a\'b', not 'a\\'b'.
				return value.Length == 0 ? "''" : "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
			}
			if (node is TBoldOclIntLiteral)
				return ((TBoldOclIntLiteral)node).IntValue.ToString(CultureInfo.InvariantCulture);
			if (node is TBoldOclNumericLiteral)
			{
				string value = ((TBoldOclNumericLiteral)node).FloatValue.ToString("R", CultureInfo.InvariantCulture);
				// The R format keeps the double round-trippable, but 3.0 prints as 3. The suffix
				// gives 3.0 so the text is read back as a numeric literal rather than an integer;
				// 1E+20 already qualifies and is left unchanged.
				return value.Contains(".") || value.Contains("E") ? value : value + ".0";
			}
			if (node is TBoldOclDateLiteral)
			{
				DateTime date = ((TBoldOclDateLiteral)node).DateValue;
				// A value at midnight is written as the date alone; any other time of day adds
				// THH:mm:ss.
				return "#" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			}
			if (node is TBoldOclTimeLiteral)
				return "#" + ((TBoldOclTimeLiteral)node).TimeValue.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
			if (node is TBoldOclTypedEnumLiteral)
				return "#" + ((TBoldOclTypedEnumLiteral)node).EnumValue.Name;
			if (node is TBoldOclNamedEnumLiteral)
				return "#" + ((TBoldOclNamedEnumLiteral)node).Name;
			// Node classes not handled above, such as a moment literal that is neither a date nor
			// a time, cannot be written and raise this exception.
			throw new NotSupportedException("No OCL text for " + node.GetType().Name);
		}
	}
}
