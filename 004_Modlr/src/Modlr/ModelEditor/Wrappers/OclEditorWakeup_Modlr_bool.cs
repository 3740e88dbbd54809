using System.ComponentModel;
using Eco.UmlRt;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Specialization for OclEditor when expected value is bool.
	/// </summary>
	public class OclEditorWakeup_Modlr_bool : OclEditorWakeup_Modlr
	{
		protected override IClassifier ExpectedType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			// Expressions edited through this editor must evaluate to bool.
			return typeSystem.GetClassifierByType(typeof (bool));
		}
	}
}
