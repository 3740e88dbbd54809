using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// The view-model editor's actions (context "SPANS"): nestings, columns, variables, validation
	/// rules, placing containers, ordering and copy/paste of view-model parts. Each runs twice: on
	/// the init pass it only sets Enabled/Checked, the work is done on the second pass.
	/// </summary>
	public partial class GA
	{
		/// <summary>The view model part last copied with Copy (Ctrl+C in the view-model tree).</summary>
		private static IObject _vmThingCopied;

		/// <summary>
		/// The Span or Nesting the selected object adds to: a placing container's top owner, a
		/// column's span or nesting.
		/// </summary>
		private static SpanNestingBase OwnerOfSelected(object o)
		{
			if (o is PlacingContainer) return (o as PlacingContainer).TopSpanNestingBase();
			if (o is SpanNestingBase) return o as SpanNestingBase;
			if (o is Column)
			{
				if ((o as Column).Span != null) return (o as Column).Span;
				return (o as Column).OwningNesting;
			}
			return null;
		}

		private static Span SpanOf(SpanNestingBase snb)
		{
			return snb is Span ? snb as Span : (snb as Nesting)?.Span;
		}

		private static IEcoList<Column> OwnedColumnsOf(SpanNestingBase snb)
		{
			return snb is Span ? (snb as Span).OwnedColumns : (snb as Nesting).OwnedColumns;
		}

		/// <summary>The list the column is ordered in: its placing container's, else its owner's.</summary>
		private static IEcoList<Column> ColumnOrderListOf(Column c)
		{
			if (c.PlacingContainer != null) return c.PlacingContainer.Columns;
			SpanNestingBase owner = OwnerOfSelected(c);
			return owner != null ? OwnedColumnsOf(owner) : null;
		}

		/// <summary>Moves item one step (-1 up, +1 down) in list; false when it is already at that end.</summary>
		private static bool MoveInList<T>(IList<T> list, T item, int step)
		{
			if (list == null) return false;
			int i = list.IndexOf(item);
			if (i < 0 || i + step < 0 || i + step >= list.Count) return false;
			// Insert of a member moves it; the index counts positions before the move.
			list.Insert(step < 0 ? i + step : i + step + 1, item);
			return true;
		}

		/// <summary>Puts the items of list in the order given by key (each moved to its place by Insert, as PlacingContainer sorts).</summary>
		private static void SortList<T, TKey>(IList<T> list, Func<T, TKey> key)
		{
			var sorted = list.OrderBy(key).ToList();
			for (int i = 0; i < sorted.Count; i++)
				list.Insert(i, sorted[i]);
		}

		/// <summary>Adds the column to the owner, in the placing container after the selected column when there is one.</summary>
		private static void AddColumnNextToSelected(SpanNestingBase owner, Column col, object selected)
		{
			OwnedColumnsOf(owner).Add(col);
			PlacingContainer pc = selected as PlacingContainer ?? (selected as Column)?.PlacingContainer ?? (selected as SpanNestingBase)?.PlacingContainer;
			if (pc != null)
			{
				int i = selected is Column ? pc.Columns.IndexOf(selected as Column) : -1;
				if (i >= 0) pc.Columns.Insert(i + 1, col);
				else pc.Columns.Add(col);
			}
		}

		/// <summary>
		/// A new nesting of class cls in the span, named uniquely from name, and the column that refers
		/// to it.
		/// </summary>
		private static Nesting AddNestingForColumn(Span span, Column col, Class cls, string name)
		{
			Nesting n = new Nesting(span.AsIObject().ServiceProvider);
			span.Nesting.Add(n);
			n.Class = cls;
			n.Name = n.GetUniqueNestingName(span, name);
			col.ReferedNesting = n;
			return n;
		}

		/// <summary>
		/// "Add nested ViewModel class": on a column that has none, a nesting typed by the column's last
		/// checked result; on anything else, a new column "self" with a Detail nesting of the owner's class.
		/// </summary>
		static void A_AddSpanNesting(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn.AsObject;
			SpanNestingBase owner = OwnerOfSelected(o);
			nac.Enabled = owner != null && SpanOf(owner) != null;
			if (!nac.InitPass)
			{
				Span span = SpanOf(owner);
				if (o is Column && (o as Column).ReferedNesting == null)
				{
					Column c = o as Column;
					IClassifier t = c.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck;
					if (t is ICollectionType) t = (t as ICollectionType).ElementType;
					Class cls = t is IClass ? ModlrLogic.FindClassFromName(Singleton.GetCurrentEcoSpace(), t.Name) : null;
					nac.ResultFromAction = AddNestingForColumn(span, c, cls, c.Name);
					return;
				}
				Column col = new Column(owner.AsIObject().ServiceProvider);
				AddColumnNextToSelected(owner, col, o);
				col.Name = col.GetUniqueColumnName(owner, "Detail");
				col.Expression = "self";
				nac.ResultFromAction = AddNestingForColumn(span, col, owner.ClassDerived, "Detail");
			}
		}

		/// <summary>
		/// Columns (and nestings for objects and lists) from the JSON, or XML, on the clipboard: each
		/// key a column, typed by its value.
		/// </summary>
		static void A_AddColumnsAndNestingsFromClipboardJson(NamedObjectAction nac)
		{
			try
			{
				nac.Enabled = System.Windows.Clipboard.ContainsText(System.Windows.TextDataFormat.Text);
				if (!nac.InitPass)
				{
					string data = System.Windows.Clipboard.GetText();
					object o;
					try
					{
						o = Newtonsoft.Json.JsonConvert.DeserializeObject(data);
					}
					catch
					{
						data = Newtonsoft.Json.JsonConvert.SerializeXNode(System.Xml.Linq.XDocument.Parse(data));
						o = Newtonsoft.Json.JsonConvert.DeserializeObject(data);
					}
					if (o is Newtonsoft.Json.Linq.JObject)
						AddColumnsFromJsonRecurse(o as Newtonsoft.Json.Linq.JObject, nac.ObjectToPerformActionOn.AsObject as Span);
					else
						System.Windows.Forms.MessageBox.Show("No valid Json in clipboard");
				}
			}
			catch (Exception xc)
			{
				if (!nac.InitPass)
					System.Windows.Forms.MessageBox.Show("Failed to interpret Json/Xml in clipboard " + xc.Message);
			}
		}

		private static void AddColumnsFromJsonRecurse(Newtonsoft.Json.Linq.JObject json, SpanNestingBase owner)
		{
			foreach (var prop in json.Properties())
			{
				Column col = new Column(owner.AsIObject().ServiceProvider);
				OwnedColumnsOf(owner).Add(col);
				col.Name = col.GetUniqueColumnName(owner, prop.Name);
				Newtonsoft.Json.Linq.JToken value = prop.Value;
				if (value is Newtonsoft.Json.Linq.JArray)
					value = (value as Newtonsoft.Json.Linq.JArray).FirstOrDefault() ?? new Newtonsoft.Json.Linq.JObject();
				if (value is Newtonsoft.Json.Linq.JObject)
				{
					col.Expression = prop.Value is Newtonsoft.Json.Linq.JArray ? "self->asbag" : "self";
					Nesting n = AddNestingForColumn(SpanOf(owner), col, owner.ClassDerived, prop.Name);
					AddColumnsFromJsonRecurse(value as Newtonsoft.Json.Linq.JObject, n);
					continue;
				}
				string type = "String";
				switch (value.Type)
				{
					case Newtonsoft.Json.Linq.JTokenType.Integer: type = "Integer"; break;
					case Newtonsoft.Json.Linq.JTokenType.Float: type = "Double"; break;
					case Newtonsoft.Json.Linq.JTokenType.Boolean: type = "Boolean"; break;
					case Newtonsoft.Json.Linq.JTokenType.Date: type = "DateTime"; break;
				}
				col.Expression = type + ".nullvalue";
				col.SetTaggedValue("UIFirst", type);
			}
		}

		static void A_DeleteSpan(NamedObjectAction nac)
		{
			Span span = nac.ObjectToPerformActionOn.AsObject as Span;
			if (!nac.InitPass && System.Windows.Forms.MessageBox.Show("Delete ViewModel " + span.Name + "?", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
				span.AsIObject().Delete();
		}

		/// <summary>
		/// The diagram that shows the view model (a new one when it is placed on none) gets the classes
		/// the view model and its nestings are built on, those not yet on it; the diagram is then shown.
		/// </summary>
		static void A_UpdateDiagramUsedModelElements(NamedObjectAction nac)
		{
			Span span = nac.ObjectToPerformActionOn.AsObject as Span;
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				Diagram diagram = span.PlacedViewModel.Select(p => p.AbstractDiagram).OfType<Diagram>().FirstOrDefault();
				if (diagram == null)
				{
					diagram = new Diagram(es) { Name = span.Name };
					new PlacedViewModel(es) { Span = span, AbstractDiagram = diagram };
				}
				var used = new List<Class>();
				foreach (Class c in new[] { span.Class }.Concat(span.Nesting.Select(n => n.Class)))
					if (c != null && !used.Contains(c) && !diagram.PlacedClass.Any(pc => pc.Class == c))
						used.Add(c);
				int x = 20;
				foreach (Class c in used)
				{
					diagram.PlaceClassOnDiagram(c, x, 300);
					x += 220;
				}
				nac.ResultFromAction = diagram;
				ModlrLogic.HandleStandardNavigationForObject(es, diagram, "");
			}
		}

		static void A_DeleteNesting(NamedObjectAction nac)
		{
			Nesting n = nac.ObjectToPerformActionOn.AsObject as Nesting;
			if (!nac.InitPass && System.Windows.Forms.MessageBox.Show("Delete nested ViewModel class " + n.Name + "?", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
				n.AsIObject().Delete();
		}

		/// <summary>"Add column": a new string column in the owner, after the selected column in its placing container.</summary>
		static void A_AddSpanColumn(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn.AsObject;
			SpanNestingBase owner = OwnerOfSelected(o);
			nac.Enabled = owner != null;
			if (!nac.InitPass)
			{
				Column col = new Column(owner.AsIObject().ServiceProvider);
				AddColumnNextToSelected(owner, col, o);
				col.Name = col.GetUniqueColumnName(owner, "NewColumn");
				col.Expression = "String.nullvalue";
				col.SetTaggedValue("UIFirst", "String");
				nac.ResultFromAction = col;
			}
		}

		static void A_DeleteSpanOrNestingColumn(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as Column).AsIObject().Delete();
		}

		/// <summary>
		/// "Move selected to new PlacingContainer": a child container (crosswise to its parent) where the
		/// column was, and the column moved into it.
		/// </summary>
		static void A_AddSelectedIntoNewPC(NamedObjectAction nac)
		{
			Column col = nac.ObjectToPerformActionOn.AsObject as Column;
			SpanNestingBase owner = OwnerOfSelected(col);
			nac.Enabled = owner != null;
			if (!nac.InitPass)
			{
				if (col.PlacingContainer == null)
					owner.EnsurePlacingContainerAndAddRougeColumns();
				PlacingContainer parent = col.PlacingContainer ?? owner.PlacingContainer;
				PlacingContainer pc = new PlacingContainer(col.AsIObject().ServiceProvider)
				{
					Type = parent.Type == PlacingContainerType.Column ? PlacingContainerType.Row : PlacingContainerType.Column
				};
				parent.ChildContainers.Add(pc);
				pc.Columns.Add(col);
				nac.ResultFromAction = pc;
			}
		}

		static void A_MoveUpPlacingContainer(NamedObjectAction nac)
		{
			MovePlacingContainer(nac, -1);
		}

		static void A_MoveDownPlacingContainer(NamedObjectAction nac)
		{
			MovePlacingContainer(nac, 1);
		}

		private static void MovePlacingContainer(NamedObjectAction nac, int step)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			IEcoList<PlacingContainer> siblings = pc.Parent?.ChildContainers;
			int i = siblings != null ? siblings.IndexOf(pc) : -1;
			nac.Enabled = i >= 0 && i + step >= 0 && i + step < siblings.Count;
			if (!nac.InitPass && nac.Enabled)
				MoveInList(siblings, pc, step);
		}

		static void A_MoveUpNesting(NamedObjectAction nac)
		{
			MoveNesting(nac, -1);
		}

		static void A_MoveDownNesting(NamedObjectAction nac)
		{
			MoveNesting(nac, 1);
		}

		private static void MoveNesting(NamedObjectAction nac, int step)
		{
			Nesting n = nac.ObjectToPerformActionOn.AsObject as Nesting;
			nac.Enabled = n.Span != null;
			if (!nac.InitPass && nac.Enabled)
				MoveInList(n.Span.Nesting, n, step);
		}

		static void A_SortNesting(NamedObjectAction nac)
		{
			Nesting n = nac.ObjectToPerformActionOn.AsObject as Nesting;
			nac.Enabled = n.Span != null;
			if (!nac.InitPass && nac.Enabled)
				SortList(n.Span.Nesting, x => x.Name, StringComparer.OrdinalIgnoreCase);
		}

		private static void SortList<T>(IList<T> list, Func<T, string> key, StringComparer comparer)
		{
			var sorted = list.OrderBy(key, comparer).ToList();
			for (int i = 0; i < sorted.Count; i++)
				list.Insert(i, sorted[i]);
		}

		static void A_MoveUpColumn(NamedObjectAction nac)
		{
			MoveColumn(nac, -1);
		}

		static void A_MoveDownColumn(NamedObjectAction nac)
		{
			MoveColumn(nac, 1);
		}

		private static void MoveColumn(NamedObjectAction nac, int step)
		{
			Column c = nac.ObjectToPerformActionOn.AsObject as Column;
			IEcoList<Column> list = ColumnOrderListOf(c);
			nac.Enabled = list != null;
			if (!nac.InitPass && nac.Enabled && MoveInList(list, c, step) && c.PlacingContainer != null)
				c.PlacingContainer.UpdatePCIndexFromColumnOrderRecurse();
		}

		static void A_SpanColSortXY(NamedObjectAction nac)
		{
			SortColumns(nac, c => c.SortCritXY());
		}

		static void A_SpanColSortYX(NamedObjectAction nac)
		{
			SortColumns(nac, c => c.SortCritYX());
		}

		static void A_SpanColSortAlpha(NamedObjectAction nac)
		{
			SortColumns(nac, c => c.SortCritAlpha());
		}

		/// <summary>Sorts the columns the selected column is ordered among (see ColumnOrderListOf).</summary>
		private static void SortColumns<TKey>(NamedObjectAction nac, Func<Column, TKey> key)
		{
			Column c = nac.ObjectToPerformActionOn.AsObject as Column;
			IEcoList<Column> list = ColumnOrderListOf(c);
			nac.Enabled = list != null;
			if (!nac.InitPass && nac.Enabled)
			{
				SortList(list, key);
				if (c.PlacingContainer != null)
					c.PlacingContainer.UpdatePCIndexFromColumnOrderRecurse();
			}
		}

		/// <summary>Remembers the selected column, nesting, variable, view model or placing container for Paste.</summary>
		static void A_VMThingsCopy(NamedObjectAction nac)
		{
			nac.CreateUndoBlock = false;
			if (!nac.InitPass)
				_vmThingCopied = nac.ObjectToPerformActionOn;
		}

		/// <summary>
		/// Pastes a copy of what Copy remembered where it fits the selection: a column into the selected
		/// owner, a nesting or variable into its view model, a view model as a new view model, a placing
		/// container as a child of the selected one.
		/// </summary>
		static void A_VMThingsPaste(NamedObjectAction nac)
		{
			object copied = _vmThingCopied != null && !_vmThingCopied.Deleted ? _vmThingCopied.AsObject : null;
			object o = nac.ObjectToPerformActionOn.AsObject;
			SpanNestingBase owner = OwnerOfSelected(o);
			nac.Enabled = (copied is Column && owner != null)
				|| ((copied is Nesting || copied is SpanVariable) && (owner != null ? SpanOf(owner) : (o as SpanVariable)?.Span) != null)
				|| copied is Span
				|| (copied is PlacingContainer && o is PlacingContainer);
			if (nac.InitPass || !nac.Enabled)
				return;
			if (copied is Column)
			{
				Column col = CopyColumn(copied as Column, owner);
				AddColumnNextToSelected(owner, col, o);
				col.Name = col.GetUniqueColumnName(owner, col.Name);
				nac.ResultFromAction = col;
			}
			else if (copied is Nesting)
				nac.ResultFromAction = CopyNesting(copied as Nesting, SpanOf(owner));
			else if (copied is SpanVariable)
			{
				Span span = owner != null ? SpanOf(owner) : (o as SpanVariable).Span;
				SpanVariable v = (SpanVariable)CopyAttributes((copied as SpanVariable).AsIObject()).AsObject;
				v.Name = ModlrLogic.UniqifyName(Singleton.GetCurrentEcoSpace(), "SpanVariable", v.Name, " and (a.Span.id='" + span.id + "')");
				span.SpanVariables.Add(v);
				nac.ResultFromAction = v;
			}
			else if (copied is Span)
				nac.ResultFromAction = CopySpan(copied as Span);
			else
			{
				PlacingContainer pc = CopyPlacingContainer(copied as PlacingContainer);
				(o as PlacingContainer).ChildContainers.Add(pc);
				nac.ResultFromAction = pc;
			}
		}

		/// <summary>
		/// A new object of the same class with the same stored attribute values (its id left to the new
		/// object); links are not copied.
		/// </summary>
		private static IObject CopyAttributes(IObject from)
		{
			IObject to = ((MdrSuper)Activator.CreateInstance(from.AsObject.GetType(), from.ServiceProvider)).AsIObject();
			for (int i = 0; i < from.Properties.Count; i++)
			{
				IStructuralFeature sf = from.Properties[i].StructuralFeature;
				if (sf.FeatureType == FeatureType.Attribute && !sf.IsDerived && sf.Name != "id" && !to.Properties[i].ReadOnly)
					to.Properties[i].AsObject = from.Properties[i].AsObject;
			}
			return to;
		}

		/// <summary>
		/// A copy of the column for owner; its nesting is copied with it into owner's view model, its
		/// validation rules kept when owner is in the same view model.
		/// </summary>
		private static Column CopyColumn(Column from, SpanNestingBase owner)
		{
			Column col = (Column)CopyAttributes(from.AsIObject()).AsObject;
			col.ActionToExecute = from.ActionToExecute;
			col.MountedViewModel = from.MountedViewModel;
			if (SpanOf(OwnerOfSelected(from)) == SpanOf(owner))
				foreach (SpanValidationRule r in from.Rules)
					col.Rules.Add(r);
			if (from.ReferedNesting != null && SpanOf(owner) != null)
				col.ReferedNesting = CopyNesting(from.ReferedNesting, SpanOf(owner));
			return col;
		}

		private static Nesting CopyNesting(Nesting from, Span span)
		{
			Nesting n = (Nesting)CopyAttributes(from.AsIObject()).AsObject;
			span.Nesting.Add(n);
			n.Class = from.Class;
			n.Name = n.GetUniqueNestingName(span, from.Name);
			foreach (Column c in from.OwnedColumns.ToList())
				n.OwnedColumns.Add(CopyColumn(c, n));
			return n;
		}

		private static Span CopySpan(Span from)
		{
			var es = Singleton.GetCurrentEcoSpace();
			Span span = (Span)CopyAttributes(from.AsIObject()).AsObject;
			span.Class = from.Class;
			span.Name = ModlrLogic.UniqifyName(es, "Span", from.Name + "Copy", "");
			foreach (SpanVariable v in from.SpanVariables)
				span.SpanVariables.Add((SpanVariable)CopyAttributes(v.AsIObject()).AsObject);
			foreach (Column c in from.OwnedColumns.ToList())
				span.OwnedColumns.Add(CopyColumn(c, span));
			return span;
		}

		private static PlacingContainer CopyPlacingContainer(PlacingContainer from)
		{
			PlacingContainer pc = (PlacingContainer)CopyAttributes(from.AsIObject()).AsObject;
			foreach (PlacingContainer child in from.ChildContainers)
				pc.ChildContainers.Add(CopyPlacingContainer(child));
			return pc;
		}

		/// <summary>"Add Variable": a new String variable vNewVariable (numbered when taken) in the view model.</summary>
		static void A_AddSpanVariable(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn.AsObject;
			Span span = o as Span ?? (o as SpanVariable)?.Span;
			nac.Enabled = span != null;
			if (!nac.InitPass)
			{
				SpanVariable v = new SpanVariable(span.AsIObject().ServiceProvider)
				{
					Name = ModlrLogic.UniqifyName(Singleton.GetCurrentEcoSpace(), "SpanVariable", "vNewVariable", " and (a.Span.id='" + span.id + "')"),
					TypeName = "String"
				};
				span.SpanVariables.Add(v);
				nac.ResultFromAction = v;
			}
		}

		static void A_DeleteSpanVariable(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as SpanVariable).AsIObject().Delete();
		}

		/// <summary>
		/// Checked when the view model has criterias for server side execute; checking creates them and
		/// opens their OCL-PS editor, unchecking deletes them.
		/// </summary>
		static void A_EditCriteriasForServerSide(NamedObjectAction nac)
		{
			Span span = nac.ObjectToPerformActionOn.AsObject as Span;
			if (nac.InitPass)
			{
				nac.Checkable = true;
				nac.Checked = span.CriteriaForServerSideExecute != null;
			}
			else if (span.CriteriaForServerSideExecute != null)
				span.CriteriaForServerSideExecute.AsIObject().Delete();
			else
			{
				span.CriteriaForServerSideExecute = new CriteriaForServerSideExecute(span.AsIObject().ServiceProvider);
				span.CriteriaForServerSideExecute.BringUpOCLPSEdit();
			}
		}

		/// <summary>"Add Validation rule": a new rule (true, so it holds until edited) in the view model.</summary>
		static void A_AddSpanValidationRule(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn.AsObject;
			Span span = o as Span ?? (o as SpanValidationRule)?.Span;
			nac.Enabled = span != null;
			if (!nac.InitPass)
			{
				SpanValidationRule r = new SpanValidationRule(span.AsIObject().ServiceProvider)
				{
					Name = ModlrLogic.UniqifyName(Singleton.GetCurrentEcoSpace(), "SpanValidationRule", "NewRule", " and (a.Span.id='" + span.id + "')"),
					Expression = "true",
					Message = "Not valid"
				};
				span.SpanValidations.Add(r);
				nac.ResultFromAction = r;
			}
		}

		static void A_DeleteValidationRule(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as SpanValidationRule).AsIObject().Delete();
		}

		/// <summary>
		/// "Validation rules": a submenu of the view model's rules, each checked when it validates the
		/// column; clicking one adds or removes it.
		/// </summary>
		static void A_PickValidationRules(NamedObjectAction nac)
		{
			Column col = nac.ObjectToPerformActionOn.AsObject as Column;
			Span span = SpanOf(OwnerOfSelected(col));
			nac.Enabled = span != null && span.SpanValidations.Count > 0;
			if (nac.InitPass && nac.Enabled)
			{
				nac.InitSubMenuList();
				nac.NativePopulateAction = (menuitemtypedasobject) =>
				{
					MenuItem mi = menuitemtypedasobject as MenuItem;
					if (mi == null) return;
					foreach (SpanValidationRule rule in span.SpanValidations)
						mi.Items.Add(ToggleMenuItem(rule.Name, col.Rules, rule));
				};
			}
		}

		/// <summary>A checkable menu item that shows and toggles whether item is in list.</summary>
		private static MenuItem ToggleMenuItem<T>(string header, IList<T> list, T item)
		{
			MenuItem mi = new MenuItem { Header = header, IsCheckable = true, IsChecked = list.Contains(item) };
			mi.Click += (s, e) =>
			{
				if (list.Contains(item)) list.Remove(item);
				else list.Add(item);
			};
			return mi;
		}

		/// <summary>
		/// "Add Placing container": gives the view model class its root container (with its columns in
		/// it) or, when it has one, a new child of the root.
		/// </summary>
		static void A_AddPlacingContainer(NamedObjectAction nac)
		{
			SpanNestingBase snb = nac.ObjectToPerformActionOn.AsObject as SpanNestingBase;
			if (!nac.InitPass)
			{
				if (snb.PlacingContainer == null)
					snb.EnsurePlacingContainerAndAddRougeColumns();
				else
					snb.PlacingContainer.ChildContainers.Add(new PlacingContainer(snb.AsIObject().ServiceProvider) { Type = PlacingContainerType.Row });
				nac.ResultFromAction = snb.PlacingContainer;
			}
		}

		static void A_AddChildPlacingContainer(NamedObjectAction nac)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			if (!nac.InitPass)
			{
				var child = new PlacingContainer(pc.AsIObject().ServiceProvider) { Type = pc.Type == PlacingContainerType.Column ? PlacingContainerType.Row : PlacingContainerType.Column };
				pc.ChildContainers.Add(child);
				nac.ResultFromAction = child;
			}
		}

		/// <summary>"Child items to Columnar-Layout": the container lays its items side by side, each child container stacks its own.</summary>
		static void A_ChildPlacingContainerColumnarLayout(NamedObjectAction nac)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			nac.Enabled = pc.ChildContainers.Count > 0 || pc.Columns.Count > 0;
			if (!nac.InitPass)
				PlacingContainerColumnarLayout(pc);
		}

		/// <summary>"Add sibling Placing container": a new container of the same kind right after this one.</summary>
		static void A_AddSiblingPlacingContainer(NamedObjectAction nac)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			nac.Enabled = pc.Parent != null;
			if (!nac.InitPass)
			{
				var sibling = new PlacingContainer(pc.AsIObject().ServiceProvider) { Type = pc.Type };
				pc.Parent.ChildContainers.Insert(pc.Parent.ChildContainers.IndexOf(pc) + 1, sibling);
				nac.ResultFromAction = sibling;
			}
		}

		/// <summary>"Make to sibling": the container moves out of its parent, to right after it.</summary>
		static void A_MakeToSiblingPlacingContainer(NamedObjectAction nac)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			nac.Enabled = pc.Parent != null && pc.Parent.Parent != null;
			if (!nac.InitPass)
			{
				PlacingContainer parent = pc.Parent;
				parent.Parent.ChildContainers.Insert(parent.Parent.ChildContainers.IndexOf(parent) + 1, pc);
			}
		}

		/// <summary>
		/// "Delete Placing container": its columns and child containers go to its parent (for the root,
		/// the columns are left unplaced), then it is deleted.
		/// </summary>
		static void A_DeletedPlacingContainer(NamedObjectAction nac)
		{
			PlacingContainer pc = nac.ObjectToPerformActionOn.AsObject as PlacingContainer;
			if (!nac.InitPass)
			{
				PlacingContainer parent = pc.Parent;
				if (parent != null)
				{
					foreach (Column c in pc.Columns.ToList())
						parent.Columns.Add(c);
					foreach (PlacingContainer child in pc.ChildContainers.ToList())
						parent.ChildContainers.Add(child);
				}
				pc.AsIObject().Delete();
			}
		}

		/// <summary>Deleting a sub column deletes the column it shows; the sub columns are then made again.</summary>
		static void A_DeleteSpanOrNestingColumn_TransientSubCol(NamedObjectAction nac)
		{
			TransientSubCol tsc = nac.ObjectToPerformActionOn.AsObject as TransientSubCol;
			nac.Enabled = tsc.UsedColumn != null;
			if (!nac.InitPass && nac.Enabled)
			{
				Span span = tsc.OwningColumn != null ? SpanOf(OwnerOfSelected(tsc.OwningColumn)) : null;
				tsc.UsedColumn.AsIObject().Delete();
				span?.RefreshTransientSubColumns();
			}
		}
	}
}
