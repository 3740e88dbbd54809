using System.Net;
using System.Text;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Modlr
{
	/// <summary>
	/// Conversions the editor and its command line share: a model element's documentation (a WPF
	/// FlowDocument or Section as XAML) as HTML.
	/// </summary>
	public static class ModlrCommandLineAPI
	{
		/// <summary>
		/// The documentation as HTML: paragraphs, lists, bold, italic, underline, links and line
		/// breaks; text that is no XAML document is taken as one plain paragraph.
		/// </summary>
		public static string ConvertXamlDocToHtml(string xamlDoc)
		{
			object parsed;
			try
			{
				parsed = XamlReader.Parse(xamlDoc);
			}
			catch (XamlParseException)
			{
				return "<p>" + WebUtility.HtmlEncode(xamlDoc) + "</p>";
			}
			var sb = new StringBuilder();
			if (parsed is FlowDocument)
				WriteBlocks(((FlowDocument)parsed).Blocks, sb);
			else if (parsed is Section)
				WriteBlocks(((Section)parsed).Blocks, sb);
			else if (parsed is Paragraph)
				WriteBlock((Paragraph)parsed, sb);
			return sb.ToString();
		}

		private static void WriteBlocks(BlockCollection blocks, StringBuilder sb)
		{
			foreach (Block block in blocks)
				WriteBlock(block, sb);
		}

		private static void WriteBlock(Block block, StringBuilder sb)
		{
			if (block is Paragraph)
			{
				sb.Append("<p>");
				WriteInlines(((Paragraph)block).Inlines, sb);
				sb.Append("</p>");
			}
			else if (block is List)
			{
				var list = (List)block;
				bool ordered = list.MarkerStyle == System.Windows.TextMarkerStyle.Decimal;
				sb.Append(ordered ? "<ol>" : "<ul>");
				foreach (ListItem item in list.ListItems)
				{
					sb.Append("<li>");
					WriteBlocks(item.Blocks, sb);
					sb.Append("</li>");
				}
				sb.Append(ordered ? "</ol>" : "</ul>");
			}
			else if (block is Section)
				WriteBlocks(((Section)block).Blocks, sb);
		}

		private static void WriteInlines(InlineCollection inlines, StringBuilder sb)
		{
			foreach (Inline inline in inlines)
			{
				if (inline is Run)
					sb.Append(WebUtility.HtmlEncode(((Run)inline).Text));
				else if (inline is LineBreak)
					sb.Append("<br/>");
				else if (inline is Hyperlink)
				{
					var link = (Hyperlink)inline;
					sb.Append("<a href=\"" + WebUtility.HtmlEncode(link.NavigateUri == null ? "" : link.NavigateUri.ToString()) + "\">");
					WriteInlines(link.Inlines, sb);
					sb.Append("</a>");
				}
				else if (inline is Span)
				{
					string tag = inline is Bold ? "b" : inline is Italic ? "i" : inline is Underline ? "u" : null;
					if (tag != null)
						sb.Append("<" + tag + ">");
					WriteInlines(((Span)inline).Inlines, sb);
					if (tag != null)
						sb.Append("</" + tag + ">");
				}
			}
		}
	}
}
