using System.Linq;
using System.Text;
using System.Windows.Controls;
using Eco.Modlr.ModelEditor;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Newtonsoft.Json.Linq;

namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>
		/// "Experimental Edit as NorviRenText...": the class through the same view model as its Json
		/// edit, written as NorviRenText nodes (a property with an object is a structure node, a
		/// value an attribute node, each element of a list a structure node of classifier "[]"),
		/// shown coloured for editing; on Ok the text is read back and applied as the Json edit is.
		/// </summary>
		static void A_EditAsMDriveText_Class(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			const string viewModelName = "TajsonInformationVibeForClass";
			var es = Singleton.GetCurrentEcoSpace();
			string json = JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject(viewModelName, nac.ObjectToPerformActionOn.AsObject as IEcoObject, es, false);
			var root = new NorviRenTextNode();
			AddNodes(root, JObject.Parse(json));
			var rtb = new RichTextBox { Document = RTBTextColorForNorviRenTextNodes.GetDocument(root), AcceptsReturn = true };
			var window = new System.Windows.Window { Title = "Edit as NorviRenText", Width = 800, Height = 600 };
			var ok = new Button { Content = "Ok", IsDefault = true };
			ok.Click += (s, e) => window.DialogResult = true;
			var dock = new DockPanel();
			DockPanel.SetDock(ok, Dock.Bottom);
			dock.Children.Add(ok);
			dock.Children.Add(rtb);
			window.Content = dock;
			if (window.ShowDialog() != true)
				return;
			string text = new System.Windows.Documents.TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd).Text;
			int pos = 0;
			JObject edited = ReadNodes(text, ref pos);
			JsonHierarchyImportExport.ApplyOneObjectRecurse(edited.ToString(), nac.ObjectToPerformActionOn, viewModelName, false);
		}

		private static void AddNodes(NorviRenTextNode parent, JObject obj)
		{
			foreach (JProperty p in obj.Properties())
			{
				if (p.Value is JObject)
				{
					var node = new NorviRenTextNode { Key = p.Name };
					AddNodes(node, (JObject)p.Value);
					parent.ValueAsNodes.Add(node);
				}
				else if (p.Value is JArray)
				{
					foreach (JObject element in ((JArray)p.Value).OfType<JObject>())
					{
						var node = new NorviRenTextNode { Key = p.Name, Classifier = "[]" };
						AddNodes(node, element);
						parent.ValueAsNodes.Add(node);
					}
				}
				else
					parent.ValueAsNodes.Add(new NorviRenTextNode { Key = p.Name, ValueWhenNoNodes = p.Value.Type == JTokenType.Null ? "" : p.Value.ToString() });
			}
		}

		/// <summary>
		/// Reads "[Classifier ]Key{...}" entries up to an unmatched '}' or the end. A value holds no
		/// unescaped brace, so an entry whose braces enclose another '{' is a structure.
		/// </summary>
		private static JObject ReadNodes(string text, ref int pos)
		{
			var result = new JObject();
			while (true)
			{
				while (pos < text.Length && char.IsWhiteSpace(text[pos]))
					pos++;
				if (pos >= text.Length || text[pos] == '}')
				{
					pos++;
					return result;
				}
				int brace = text.IndexOf('{', pos);
				string[] head = text.Substring(pos, brace - pos).Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
				string key = head.Last();
				pos = brace + 1;
				int scan = pos;
				while (scan < text.Length && text[scan] != '}' && text[scan] != '{')
					scan += text[scan] == '\\' ? 2 : 1;
				if (scan < text.Length && text[scan] == '{')
				{
					JObject child = ReadNodes(text, ref pos);
					if (head.Length > 1 && head[0] == "[]")
					{
						if (!(result[key] is JArray))
							result[key] = new JArray();
						((JArray)result[key]).Add(child);
					}
					else
						result[key] = child;
				}
				else
				{
					var value = new StringBuilder();
					for (int i = pos; i < scan; i++)
					{
						if (text[i] == '\\')
							i++;
						value.Append(text[i]);
					}
					result[key] = value.ToString();
					pos = scan + 1;
				}
			}
		}
	}
}
