using System.ComponentModel;
using System.Linq;
using Eco.ModelLayer;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Offers the attribute names of the constrained class (its own and inherited) for a
	/// constraint's target; the descriptor resolves the picked name back to the attribute.
	/// </summary>
	public class AttributePickerConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var con = (context?.Instance as EcoObjectWrapper)?.EcoObject as Constraint;
			var names = con == null || con.ConstrainedElement == null
				? new string[0]
				: con.ConstrainedElement.AllInheritedFeatures.OfType<Attribute>().Select(a => a.RuntimeName).ToArray();
			return new StandardValuesCollection(names);
		}
	}
}
