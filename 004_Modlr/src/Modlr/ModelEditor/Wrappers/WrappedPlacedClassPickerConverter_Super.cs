/*
 * Limits the superclass picker on a placed class to classes that ModlrLogic.IsOkSuperclass accepts
 * for the underlying model class.
 */
namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// IsOkSuperclass check for Classes
	/// </summary>
	public class WrappedPlacedClassPickerConverter_Super : WrappedClassPickerConverter
	{
		protected override bool AllowValue(EcoObjectWrapper wrapper, Eco.ModelLayer.Class value)
		{
			return Modlr.Logic.ModlrLogic.IsOkSuperclass((wrapper.EcoObject as TelmeVan.PlacedClass).Class, value);
		}
	}
}
