/*
 * Renders a NorviRenTextNode tree as a colored, indented FlowDocument in Consolas 16 and maps
 * character counts to TextPointers. GetDocument creates the document and BuildFlowDoc recurses
 * through the tree, appending paragraphs in document order. The four shared static brushes color
 * classifiers, structure names, attribute names and braces. GetPoint stands apart from the
 * rendering and converts a plain-text character count into a position in such content.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Documents;

namespace Eco.Modlr.ModelEditor
{
	public class RTBTextColorForNorviRenTextNodes
	{
		public static TextPointer GetPoint(TextPointer start, int x)
		{
			TextPointer Result = start;

			int todo = x;

			while (Result != null)
			{
				TextPointer pos = Result.GetPositionAtOffset(todo, LogicalDirection.Forward);
				int count = 1;
				// GetPositionAtOffset returns null past the end of the content, so the offset is
				// stepped back until a position exists.
				while (pos == null)
				{
					pos = Result.GetPositionAtOffset(todo - count, LogicalDirection.Forward);
					count++;
				}

				string s = new TextRange(Result, pos).Text;

				if (s.Length >= x)
					break;

				todo++;

				if (Result.GetPositionAtOffset(todo, LogicalDirection.Forward) == null)
					return Result.GetPositionAtOffset(todo - 1, LogicalDirection.Forward);


			}


			Result = Result.GetPositionAtOffset(todo, LogicalDirection.Forward);


			return Result;
		}

		static SolidColorBrush _classifierbrush = new SolidColorBrush { Color = Colors.Blue };
		static SolidColorBrush _structurenamebrush = new SolidColorBrush { Color = Colors.Maroon };
		static SolidColorBrush _attributenamebrush = new SolidColorBrush { Color = Colors.OrangeRed };
		static SolidColorBrush _paranthesisbrush = new SolidColorBrush { Color = Colors.Blue };

		public static FlowDocument GetDocument(NorviRenTextNode node)
		{
			FlowDocument mainFlowDocument = new FlowDocument();
			mainFlowDocument.FontFamily = new FontFamily("Consolas");
			mainFlowDocument.FontSize = 16;

			BuildFlowDoc(mainFlowDocument, node, "");

			return (mainFlowDocument);

		}

		/// <summary>
		/// Each call adds one paragraph for the node, prefixed by the indentation, and children
		/// indent two more spaces per level.
		/// </summary>
		static void BuildFlowDoc(FlowDocument doc, NorviRenTextNode node, string intendation)
		{
			var paragr = new Paragraph();

			doc.Blocks.Add(paragr);


			paragr.Inlines.Add(new Run(intendation));

			// The classifier appears only alongside a key.
			if (node.Classifier != null && node.Key != null)
			{
				paragr.Inlines.Add(new Run(node.Classifier) { Foreground = _classifierbrush });
				paragr.Inlines.Add(new Run(" "));
			}

			if (node.ValueWhenNoNodes == null)
			{

				if (node.Key != null)
				{
					paragr.Inlines.Add(new Run(node.Key) { Foreground = _structurenamebrush });
					paragr.Inlines.Add(new Run("{") { Foreground = _paranthesisbrush });
				}

				// Children become separate paragraphs placed after this one, so the opening brace
				// ends this line.
				foreach (NorviRenTextNode child in node.ValueAsNodes)
					BuildFlowDoc(doc, child, intendation + "  ");


				// A keyless structure gets no braces, and its children are still indented.
				if (node.Key != null)
				{
					var paragr2 = new Paragraph();

					paragr2.Inlines.Add(new Run(intendation));
					paragr2.Inlines.Add(new Run("}") { Foreground = _paranthesisbrush });
					doc.Blocks.Add(paragr2);
				}

			}
			else
			{
				// An attribute with a null key leaves a paragraph holding only indentation.
				if (node.Key != null)
				{
					paragr.Inlines.Add(new Run(node.Key) { Foreground = _attributenamebrush });
					paragr.Inlines.Add(new Run("{") { Foreground = _paranthesisbrush });
					paragr.Inlines.Add(new Run(node.ValueWhenNoNodes_EscapedCurlyBrace));
					paragr.Inlines.Add(new Run("} ") { Foreground = _paranthesisbrush });
				}
			}
		}
	}
}
