/*
 * Declares the value sets used for model elements: member and setter visibility, parameter
 * direction, attribute storage mode and OR mapping configuration level. Two of these carry fixed
 * GUIDs and are exposed to COM.
 */
namespace Eco.ModelLayer
{
	using System.Runtime.InteropServices;
	using Eco.UmlRt;

	[ComVisible(true), Guid("C7F356FC-5592-4379-982E-8506E48296FC")]
	public enum VisibilityKind
	{
		Public = 0,
		Protected = 1,
		Private = 2,
		Package = 3
	}

	[ComVisible(true), Guid("0276EE03-B90C-4E87-B2A6-0431095B50BC")]
	public enum ParameterDirectionKind
	{
		In = 0,
		Out = 1,
		InOut = 2,
		Return = 3,
		Params = 4
	}

	public enum AttributeModeEnum
	{
		Transient = 0,
		Persistent = 1,
		Derived = 2,
		DerivedSettable = 3,
	}

	public enum SetterVisibilityKind
	{
		Default = 0,
		Protected = 1,
		Private = 2,
		Package = 3,
	}

	public enum ORMappingConfigMode
	{
		None = 0,
		Medium = 1,
		All = 2,
	}
}
