using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Modlr.Logic
{
	/// <summary>
	/// GA's set-up: the submenus and conversions its actions are registered with (Init), the plugin
	/// actions, copy and paste of actions and styles, and the context menus built from the actions.
	/// </summary>
	public partial class GA
	{
		public const string subMenuAddModElem = "Add";
		public const string subMenuAddDiagrams = "Add diagram";
		public const string subTreeOps = "Tree";
		public const string subMenuFeatures = "Features";
		public const string subMenuViaPoints = "Via points";
		public const string subMenuImpExp = "Import/Export";
		public const string subMenuFunctions = "Functions";
		public const string subMenuExtras = "Extras";
		public const string subMenuPlugins = "Plugins";
		public const string subMenuPluginViews = "Plugin views";
		public const string subMenuAutoForms = "AutoForms";

		/// <summary>The conversions that offer the actions of one class for a selected object of another.</summary>
		private readonly List<ObjectConvert> _conv = new List<ObjectConvert>();

		/// <summary>
		/// Adds the plugins' view models as actions (each opens its view over the selection, or over
		/// nothing when the view needs no root) and their snippets as actions that import them.
		/// </summary>
		private void ExpandPlugins(NamedObjectActionCollection nac)
		{
			foreach (PluginViewData pvd in PluginInfrastructure.PluginViewModels2)
			{
				PluginViewData view = pvd;
				NamedObjectAction action = new NamedObjectAction(view.RequiresRoot ? view.RootClassName : "", subMenuPluginViews, view.PluginName + " - " + view.ViewModelName,
					n => { if (!n.InitPass) new Eco.Modlr.ModelEditor.Diagrams.GenericModalViewModel(GetCurrentEcoSpace(), view.ViewModelName, view.RequiresRoot ? n.ObjectToPerformActionOn?.AsObject as IEcoObject : null).DoModalDialogWithTransaction(); },
					"", "PLUGINS", "10");
				action.IsPlugin = true;
				nac.Add(action);
			}
			foreach (KeyValuePair<string, string> snippets in PluginInfrastructure.PlugInSnippets)
			{
				string xml = snippets.Value;
				NamedObjectAction action = new NamedObjectAction("", subMenuPlugins, "Snippet " + snippets.Key,
					n => { if (!n.InitPass) ImportSnippetsXml(GetCurrentEcoSpace(), xml); }, "", "PLUGINS", "20");
				action.IsPlugin = true;
				nac.Add(action);
			}
		}

		/// <summary>Copy of an action (or style) from its own menu: its XML goes to the clipboard.</summary>
		private void OnCopyAbstractAction(object sender, EventArgs e)
		{
			IObject o = (sender as MdrSuper)?.AsIObject();
			if (o == null)
				return;
			StringWriter sw = new StringWriter();
			new OneElementXmlWriter().Write(o, sw);
			System.Windows.Forms.Clipboard.SetText(sw.ToString());
		}

		/// <summary>Writes one element inside the "allactions" root that ActionXmlReader reads.</summary>
		private class OneElementXmlWriter : PackageXmlWriter
		{
			public void Write(IObject o, TextWriter tw)
			{
				CommonWrite(tw, xw => { xw.WriteStartDocument(); xw.WriteStartElement("allactions"); WriteElement(o, xw); xw.WriteEndElement(); xw.WriteEndDocument(); });
			}
		}

		/// <summary>
		/// Paste on an action (or style): the copied elements are made again beside it, with new
		/// ids, in what owns it; what they refer to outside the copy is the model's own element.
		/// </summary>
		private void OnPasteAbstractAction(object sender, EventArgs e)
		{
			IObject target = (sender as MdrSuper)?.AsIObject();
			if (target == null || !System.Windows.Forms.Clipboard.ContainsText())
				return;
			XDocument doc;
			try { doc = XDocument.Parse(System.Windows.Forms.Clipboard.GetText()); }
			catch (System.Xml.XmlException) { return; }
			if (doc.Root == null || doc.Root.Name != "allactions")
				return;
			foreach (XAttribute id in doc.Descendants().Attributes("id").ToList())
			{
				string newId = Guid.NewGuid().ToString();
				foreach (XAttribute r in doc.Descendants().Attributes("idref").Where(a => a.Value == id.Value))
					r.Value = newId;
				id.Value = newId;
			}
			var es = GetCurrentEcoSpace();
			ActionXmlReader reader = new ActionXmlReader(es, true, new KnownAndNewModlrFileReaderTracker());
			foreach (IObject o in es.Extents.AllInstances<MdrSuper>().Select(m => m.AsIObject()))
			{
				string id = o.Properties.TryGetName("id")?.AsObject as string;
				if (!string.IsNullOrEmpty(id))
					reader.KnownElementsCurrentFilerun[id] = o;
			}
			List<string> pastedIds = doc.Root.Elements().Select(x => (string)x.Attribute("id")).ToList();
			reader.ReadActions(new StringReader(doc.ToString()));
			foreach (string id in pastedIds)
			{
				IObject pasted = id == null ? null : reader.KnownElementsCurrentFilerun[id] as IObject;
				if (pasted != null)
					PutBeside(pasted, target);
			}
		}

		/// <summary>Links copy to the owner(s) of original: every single end whose other end owns it (composite).</summary>
		private static void PutBeside(IObject copy, IObject original)
		{
			foreach (IStructuralFeature f in original.UmlClass.AllStructuralFeatures)
			{
				IAssociationEnd end = f as IAssociationEnd;
				if (end == null || !end.Multiplicity.IsSingle || end.IsDerived || end.OppositeEnd == null || end.OppositeEnd.Aggregation != AggregationKind.Composite)
					continue;
				IProperty own = copy.Properties.TryGetName(f.Name);
				if (own != null && original.Properties[f].AsObject != null)
					own.AsObject = original.Properties[f].AsObject;
			}
		}

		/// <summary>
		/// Fills the context menu with the actions that apply to focusObject (or to what it converts
		/// to) in the categories: submenus by name, a separator between divider groups, disabled,
		/// checked and shortcut texts as each action's init pass left them. With ignoreUncategorized
		/// the actions of no category are left out. Where commandTarget is given, the actions'
		/// command bindings are added to it, so their shortcuts work there.
		/// </summary>
		public void PopulateContextMenu(ContextMenu cm, IObject focusObject, double downPointX, double downPointY, object context, bool ignoreUncategorized, EcoModelLayerSpace es, string categories, object populateProvidedTag, UIElement commandTarget)
		{
			cm.Items.Clear();
			_nac.Downpointx = downPointX;
			_nac.Downpointy = downPointY;
			string cats = (categories ?? "") + (ignoreUncategorized ? NamedObjectAction.IGNOREUNCATEGORIZED : "");
			Dictionary<string, MenuItem> subMenus = new Dictionary<string, MenuItem>();
			Dictionary<ItemsControl, string> lastGroup = new Dictionary<ItemsControl, string>();
			foreach (NamedObjectAction action in _nac.ApplicableActions(focusObject, cats, populateProvidedTag, context, _conv))
			{
				ItemsControl parent = cm;
				if (!string.IsNullOrEmpty(action._subMenuName))
				{
					MenuItem sub;
					if (!subMenus.TryGetValue(action._subMenuName, out sub))
					{
						sub = new MenuItem { Header = action._subMenuName };
						subMenus.Add(action._subMenuName, sub);
						cm.Items.Add(sub);
					}
					parent = sub;
				}
				string group;
				if (lastGroup.TryGetValue(parent, out group) && group != action.DerivedGrouper)
					parent.Items.Add(new Separator());
				lastGroup[parent] = action.DerivedGrouper;
				parent.Items.Add(CreateMenuItem(action));
				if (commandTarget != null && action.CommandBinding != null && !commandTarget.CommandBindings.Contains(action.CommandBinding))
					commandTarget.CommandBindings.Add(action.CommandBinding);
			}
		}

		private static MenuItem CreateMenuItem(NamedObjectAction action)
		{
			MenuItem mi = new MenuItem
			{
				Header = action.WpfContent ?? (object)(string.IsNullOrEmpty(action.ContextDependantPresentation) ? action._name : action.ContextDependantPresentation),
				IsEnabled = action.Enabled,
				IsCheckable = action.Checkable,
				IsChecked = action.Checked,
			};
			if (action.Shortcutkey != System.Windows.Input.Key.None)
				mi.InputGestureText = new System.Windows.Input.KeyGesture(action.Shortcutkey, action.Modifier).GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentUICulture);
			if (action.SubMenuActions != null && action.SubMenuActions.Count > 0)
			{
				foreach (NamedObjectAction sub in action.SubMenuActions)
					mi.Items.Add(CreateMenuItem(sub));
			}
			else
				mi.Click += (s, e) => action.Perform();
			action.NativePopulateAction?.Invoke(mi);
			return mi;
		}
	}
}
