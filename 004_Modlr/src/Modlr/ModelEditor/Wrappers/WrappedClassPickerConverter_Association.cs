/*
 * Limits the class picker on an association to classes that ModlrLogic.IsOkAssociationClass
 * accepts as its association class.
 */
namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// IsOkAssociationClass for Associations
	/// </summary>
	public class WrappedClassPickerConverter_Association : WrappedClassPickerConverter
	{
		protected override bool AllowValue(EcoObjectWrapper wrapper, Eco.ModelLayer.Class value)
		{
			return Modlr.Logic.ModlrLogic.IsOkAssociationClass(wrapper.EcoObject as Eco.ModelLayer.Association, value);
		}
	}
}
