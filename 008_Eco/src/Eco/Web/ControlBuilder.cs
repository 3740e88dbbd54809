using System;
using Eco.Handles;
using Eco.UmlRt;

namespace Eco.Web
{
	/// <summary>
	/// Factory helpers that create a web control, assign the given ID and add it to the host's
	/// Controls collection before returning it.
	/// </summary>
	public static class ControlBuilder
	{
		/// <summary>
		/// Creates a label with text set to sf.Name
		/// </summary>
		/// <param name="host">The control to add to.</param>
		/// <param name="sf">The StructuralFeature whose name will be used as the text</param>
		/// <returns>The new label.</returns>
		public static System.Web.UI.WebControls.Label MakeNewLabel(System.Web.UI.Control host, IFeature sf)
		{
			if (sf == null) throw new ArgumentNullException("sf");
			return MakeNewLabel(host, sf.Name);
		}

		/// <summary>
		/// Creates a label with given text.
		/// </summary>
		/// <param name="host">The control to add to.</param>
		/// <param name="text">The text</param>
		/// <returns>The new label.</returns>
		public static System.Web.UI.WebControls.Label MakeNewLabel(System.Web.UI.Control host, string text)
		{
			if (host == null) throw new ArgumentNullException("host");
			// Labels get no ID, so they cannot be looked up by name afterwards.
			var l = new System.Web.UI.WebControls.Label();
			l.Text = text;
			host.Controls.Add(l);
			return l;
		}

		/// <summary>
		/// Creates a text box.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <returns>The new text box.</returns>
		public static System.Web.UI.WebControls.TextBox MakeNewTextBox(string name, System.Web.UI.Control host)
		{
			if (host == null) throw new ArgumentNullException("host");
			var tb = new System.Web.UI.WebControls.TextBox();
			tb.ID = name;
			host.Controls.Add(tb);
			return tb;
		}

		/// <summary>
		/// Creates a link button.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <returns>The new link button.</returns>
		public static System.Web.UI.WebControls.LinkButton MakeNewLinkButton(string name, System.Web.UI.Control host)
		{
			if (host == null) throw new ArgumentNullException("host");
			var lb = new System.Web.UI.WebControls.LinkButton();
			lb.ID = name;
			host.Controls.Add(lb);
			return lb;
		}

		/// <summary>
		/// Unlike the other builders, a null host is accepted; the hyperlink is then returned
		/// without being attached anywhere.
		/// </summary>
		public static System.Web.UI.WebControls.HyperLink MakeNewHyperLink(string name, System.Web.UI.Control host)
		{
			var lb = new System.Web.UI.WebControls.HyperLink();
			lb.ID = name;
			if (host != null) host.Controls.Add(lb);
			return lb;
		}

		/// <summary>
		/// Creates a visible check box.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to</param>
		/// <returns>The new check box.</returns>
		public static System.Web.UI.WebControls.CheckBox MakeNewCheckBox(string name, System.Web.UI.Control host)
		{
			// A string literal selects the text overload; a bare null would be ambiguous between
			// the string and IFeature overloads.
			return MakeNewCheckBox(name, host, "");
		}

		/// <summary>
		/// Creates a visible check box. The text is set to sf.Name.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <param name="sf">The StructuralFeature whose name will be used as the text</param>
		/// <returns>The new check box</returns>
		public static System.Web.UI.WebControls.CheckBox MakeNewCheckBox(string name, System.Web.UI.Control host, IFeature sf)
		{
			if (sf == null) throw new ArgumentNullException("sf");
			return MakeNewCheckBox(name, host, sf.Name);
		}

		/// <summary>
		/// Creates a visible check box.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <param name="text">The text</param>
		/// <returns>The new check box</returns>
		public static System.Web.UI.WebControls.CheckBox MakeNewCheckBox(string name, System.Web.UI.Control host, string text)
		{
			if (host == null) throw new ArgumentNullException("host");
			var cb = new System.Web.UI.WebControls.CheckBox();
			cb.ID = name;
			cb.Text = text;
			host.Controls.Add(cb);
			// Visible is set explicitly, after the box is added to the host.
			cb.Visible = true;
			return cb;
		}

		/// <summary>
		/// Creates a drop down list.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <returns>The new drop down list.</returns>
		public static System.Web.UI.WebControls.DropDownList MakeDropDownList(string name, System.Web.UI.Control host)
		{
			if (host == null) throw new ArgumentNullException("host");
			var dropList = new System.Web.UI.WebControls.DropDownList();
			dropList.ID = name;
			host.Controls.Add(dropList);
			return dropList;
		}

		public static System.Web.UI.WebControls.ListBox MakeListBox(string name, System.Web.UI.Control host)
		{
			if (host == null) throw new ArgumentNullException("host");
			var listBox = new System.Web.UI.WebControls.ListBox();
			listBox.ID = name;
			host.Controls.Add(listBox);
			return listBox;
		}

		/// <summary>
		/// Creates a table.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="host">The control to add to.</param>
		/// <returns>The new table.</returns>
		public static System.Web.UI.WebControls.Table MakeNewTable(string name, System.Web.UI.Control host)
		{
			if (host == null) throw new ArgumentNullException("host");
			var tab = new System.Web.UI.WebControls.Table();
			tab.ID = name;
			host.Controls.Add(tab);
			return tab;
		}

		/// <summary>
		/// Creates a table row and adds it to the table.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="table">The table to add to.</param>
		/// <returns>The new table row.</returns>
		public static System.Web.UI.WebControls.TableRow MakeNewTableRow(string name, System.Web.UI.WebControls.Table table)
		{
			if (table == null) throw new ArgumentNullException("table");
			var row = new System.Web.UI.WebControls.TableRow();
			row.ID = name;
			table.Rows.Add(row);
			return row;
		}

		/// <summary>
		/// Creates a table cell and adds it to the table row.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="tableRow">The table row to add to.</param>
		/// <returns>The new table cell.</returns>
		public static System.Web.UI.WebControls.TableCell MakeNewTableCell(string name, System.Web.UI.WebControls.TableRow tableRow)
		{
			if (tableRow == null) throw new ArgumentNullException("tableRow");
			var cell = new System.Web.UI.WebControls.TableCell();
			cell.ID = name;
			// Cells align their content top-left so controls of different heights line up in a
			// row.
			cell.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
			cell.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
			tableRow.Cells.Add(cell);
			return cell;
		}

		public static void MakeNewSpace(System.Web.UI.Control host)
		{
			// Renders a bold element holding a single space.
			MakeNewBoldText(host, " ");
		}

		public static void MakeNewNbsp(System.Web.UI.Control host)
		{
			MakeNewBoldText(host, "&nbsp;");
		}

		public static void MakeNewBoldText(System.Web.UI.Control host, string text)
		{
			if (host == null) throw new ArgumentNullException("host");
			// InnerText sets the element's content as encoded text, not as markup.
			var hb = new System.Web.UI.HtmlControls.HtmlGenericControl("b");
			hb.InnerText = text;
			host.Controls.Add(hb);
		}

		/// <summary>
		/// Creates a control.
		/// </summary>
		/// <param name="controlName">The name of the control.</param>
		/// <param name="hostControl">The host control.</param>
		/// <param name="handle">An ElementHandle defining the context.</param>
		/// <param name="memberName">A subexpression describing the object to edit relative to handle.</param>
		/// <param name="classifier">A classifier describing the type of the object to edit.</param>
		/// <param name="allowNull">Whether the value may be set to null by the user.</param>
		/// <param name="readOnly">Whether the value may be changed by the user.</param>
		/// <returns>A new control.</returns>
		public static System.Web.UI.Control BuildControl(
			string controlName,
			System.Web.UI.Control hostControl,
			ElementHandle handle,
			string memberName,
			IClassifier classifier,
			bool allowNull,
			bool readOnly)
		{
			// memberName is not checked here; it is only read in the primitive branch.
			if (hostControl == null) throw new ArgumentNullException("hostControl");
			if (handle == null) throw new ArgumentNullException("handle");
			if (classifier == null) throw new ArgumentNullException("classifier");
			// The checks run in this order and the first match decides the control, so the
			// primitive test comes before the bool and enumeration tests.
			if (classifier.ClassifierType == ClassifierType.Primitive)
			{
				var tb = MakeNewTextBox(controlName, hostControl);
				tb.ReadOnly = readOnly;
				var expressionHandle = new ExpressionHandle();
				expressionHandle.RootHandle = handle;
				expressionHandle.Expression = handle.Columns[memberName].Expression + ".asString";
				return tb;
			}
			if (classifier.ObjectType == typeof(bool))
			{
				var checkBox = MakeNewCheckBox(controlName, hostControl);
				checkBox.Enabled = !readOnly;
				return checkBox;
			}
			if (classifier.ClassifierType == ClassifierType.Enumeration)
			{
				var dropList = MakeDropDownList(controlName, hostControl);
				// The list shows every value of the enum type, but items appear only once the list
				// is data-bound.
				dropList.DataSource = Enum.GetValues(classifier.ObjectType);
				dropList.Enabled = !readOnly;
				return dropList;
			}
			{
				var tb = MakeNewTextBox(controlName, hostControl);
				tb.ReadOnly = readOnly;
				return tb;
			}
		}
	}
}
