using System.ComponentModel;
using Eco.UmlRt;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Specialization for OclEditor when expected value is string.
	/// </summary>
	public class OclEditorWakeup_Modlr_string : OclEditorWakeup_Modlr
	{
		protected override IClassifier ExpectedType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			// Expressions edited through this editor must evaluate to string.
			return typeSystem.GetClassifierByType(typeof(string));
		}
	}
}
