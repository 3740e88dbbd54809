using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// The merge engine behind EALImplementorOpenDocumentService: puts the data of a view model
	/// (as ViewModelXMLUtils.GetDataAsXml gives it) into a template. A placeholder %Name% is
	/// replaced by the root element's child Name, %Name.Label% by the label of that column; a
	/// table row whose placeholders are %Nesting.Column% is repeated once per Nesting element of
	/// the data (ViewModelXMLUtils writes a list as &lt;N&gt;&lt;N&gt;row&lt;/N&gt;&lt;/N&gt;). An
	/// OpenDocument file merges its content.xml.
	/// </summary>
	public class ViewModelOpenDocumentReports
	{
		private static readonly Regex _placeholder = new Regex(@"%([A-Za-z_][A-Za-z0-9_]*)(?:\.([A-Za-z_][A-Za-z0-9_]*))?%");

		/// <summary>Credentials used to download templates instead of the default ones.</summary>
		public static ICredentials CredentialsToInsteadOfDefault { get; set; }

		private bool _skipReplaceOfReturnAndTab;

		public static void InstallAsEALMethod(IEcoServiceProvider sp)
		{
			sp.RegisterEcoService<IOpenDocumentService>(new EALImplementorOpenDocumentService(sp));
		}

		public static XDocument StringToXDocument(string xml)
		{
			return XDocument.Parse(xml, LoadOptions.PreserveWhitespace);
		}

		public static XDocument StreamToXDocument(Stream stream)
		{
			stream.Position = 0;
			return XDocument.Load(stream, LoadOptions.PreserveWhitespace);
		}

		/// <summary>
		/// Merges the data into content.xml of the OpenDocument file (a zip) at zipFile, in place.
		/// </summary>
		public void MergeIntoTempZip(string zipFile, string dataXml, Dictionary<string, string> labels, bool skipReplaceOfReturnAndTab)
		{
			XDocument data = XDocument.Parse(dataXml);
			using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Update))
			{
				ZipArchiveEntry entry = zip.GetEntry("content.xml");
				if (entry == null)
					throw new Exception("The template has no content.xml");
				XDocument content;
				using (Stream s = entry.Open())
					content = XDocument.Load(s, LoadOptions.PreserveWhitespace);
				DoAllTheMerging(content, data, labels, skipReplaceOfReturnAndTab, true);
				entry.Delete();
				entry = zip.CreateEntry("content.xml");
				using (Stream s = entry.Open())
					content.Save(s, SaveOptions.DisableFormatting);
			}
		}

		/// <summary>
		/// Replaces the placeholders of template with the values of data; the template is changed.
		/// </summary>
		public void DoAllTheMerging(XDocument template, XDocument data, Dictionary<string, string> labels, bool skipReplaceOfReturnAndTab, bool repeatRows)
		{
			_skipReplaceOfReturnAndTab = skipReplaceOfReturnAndTab;
			XElement root = data.Root;
			if (repeatRows)
				RepeatRows(template, root);
			ReplaceIn(template.Root, root, labels);
		}

		/// <summary>
		/// A table row (an element whose local name is table-row or tr) that holds a placeholder
		/// %N.C% where the data has elements N gets one copy per element N, merged with it.
		/// </summary>
		private void RepeatRows(XDocument template, XElement data)
		{
			var rows = template.Descendants().Where(e => e.Name.LocalName == "table-row" || e.Name.LocalName == "tr").ToList();
			foreach (XElement row in rows)
			{
				Match m = _placeholder.Matches(row.Value).Cast<Match>().FirstOrDefault(x => x.Groups[2].Success && data.Elements(x.Groups[1].Value).Any());
				if (m == null)
					continue;
				string nesting = m.Groups[1].Value;
				XElement last = row;
				foreach (XElement item in RowsOf(data, nesting).ToList())
				{
					XElement copy = new XElement(row);
					foreach (XText t in copy.DescendantNodes().OfType<XText>().ToList())
						t.Value = _placeholder.Replace(t.Value, x => x.Groups[1].Value == nesting && x.Groups[2].Success ? ValueOf(item.Element(x.Groups[2].Value)) : x.Value);
					last.AddAfterSelf(copy);
					last = copy;
				}
				row.Remove();
			}
		}

		/// <summary>
		/// The rows of a column's list: ViewModelXMLUtils writes it as &lt;Column&gt;&lt;Row&gt;...&lt;/Row&gt;&lt;/Column&gt;,
		/// the rows named after the nesting (or its NodeName); a list written without its wrapper
		/// (XmlChildnode false) is one row per element.
		/// </summary>
		private static IEnumerable<XElement> RowsOf(XElement data, string nesting)
		{
			foreach (XElement list in data.Elements(nesting))
			{
				if (!list.HasElements || list.Elements().Any(e => e.HasElements))
					foreach (XElement row in list.Elements())
						yield return row;
				else
					yield return list;
			}
		}

		private void ReplaceIn(XElement template, XElement data, Dictionary<string, string> labels)
		{
			foreach (XText t in template.DescendantNodes().OfType<XText>().ToList())
			{
				if (!t.Value.Contains("%"))
					continue;
				t.Value = _placeholder.Replace(t.Value, x =>
				{
					string name = x.Groups[1].Value;
					if (x.Groups[2].Success)
					{
						string label;
						if (x.Groups[2].Value == "Label" && labels != null && labels.TryGetValue(name, out label))
							return label;
						return x.Value;
					}
					XElement e = data.Element(name);
					return e == null ? x.Value : ValueOf(e);
				});
			}
		}

		private string ValueOf(XElement e)
		{
			if (e == null)
				return "";
			string v = e.HasElements ? "" : e.Value;
			if (!_skipReplaceOfReturnAndTab)
				v = v.Replace("\r\n", " ").Replace("\n", " ").Replace("\t", " ");
			return v;
		}

		public void CleanForFree()
		{
		}
	}
}
