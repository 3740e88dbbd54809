/*
 * Binds a boolean property of a model object to a check box, with an optional second check box
 * that stands for null. Apply copies the boxes into the property, and Refresh copies the property
 * back into the boxes.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Web
{
	public class CheckBoxAsBooleanBinding : EcoPropertyBinding
	{
		private readonly System.Web.UI.WebControls.CheckBox checkBox;
		private readonly System.Web.UI.WebControls.CheckBox checkBoxNull;
		private readonly IStructuralFeature sf;
		private readonly IObject obj;

		public CheckBoxAsBooleanBinding(System.Web.UI.WebControls.CheckBox cbx, System.Web.UI.WebControls.CheckBox cbxNull, IStructuralFeature sf, IObject obj)
		{
			checkBox = cbx;
			checkBoxNull = cbxNull;
			this.sf = sf;
			this.obj = obj;
		}

		public override void Apply()
		{
			var p = obj.Properties[sf];
			// Read-only properties are left unchanged.
			if (p.ReadOnly) return;
			if (checkBoxNull != null && checkBoxNull.Checked)
			{
				p.AsObject = null;
			}
			else
			{
				p.AsObject = checkBox.Checked;
			}
		}

		public override void Refresh()
		{
			var p = obj.Properties[sf];
			if (checkBoxNull != null && p.AsObject == null)
			{
				checkBoxNull.Checked = true;
				checkBox.Checked = false;
			}
			else
			{
				if (checkBoxNull != null) checkBoxNull.Checked = false;
				checkBox.Checked = (bool)p.AsObject;
			}
		}

		public override string AppendToFilter()
		{
			var val = string.Empty;
			if (checkBox.Checked)
			{
				// For a feature named Done this yields "->select(Done)"; an unchecked box adds an
				// empty string.
				val = "->select(" + sf.Name + ")";
			}
			return val;
		}
	}
}
