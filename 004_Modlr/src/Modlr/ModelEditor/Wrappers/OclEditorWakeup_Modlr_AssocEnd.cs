using System.ComponentModel;
using Eco.ModelLayer;
using Eco.UmlRt;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Specialization for OclEditor on an association end's expression: the result is the
	/// participant (single link) or a collection of it.
	/// </summary>
	public class OclEditorWakeup_Modlr_AssocEnd : OclEditorWakeup_Modlr
	{
		protected AssociationEnd _ae;

		public OclEditorWakeup_Modlr_AssocEnd(AssociationEnd ae)
		{
			_ae = ae;
		}

		protected override IClassifier ExpectedType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			if (_ae == null || _ae.Participant == null)
				return null;
			IClassifier classifier = typeSystem.GetClassifierByName(_ae.Participant.RuntimeName);
			if (classifier == null)
				return null;
			return _ae.IsSingleLink ? classifier : classifier.CollectionType;
		}
	}
}
