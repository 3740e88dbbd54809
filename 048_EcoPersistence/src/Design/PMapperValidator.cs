using Eco.Handles.Design;

namespace Eco.Persistence.Design
{
	/// <summary>
	/// Registers the form validator of the XML persistence mapper at IDE load, so forms are checked before
	/// any mapper designer has been opened.
	/// </summary>
	public static class PMapperValidator
	{
		public static void IDERegister()
		{
			FormValidator.Registry.Add(new PMapperXmlValidator());
		}
	}
}
