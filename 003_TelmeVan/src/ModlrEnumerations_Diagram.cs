/*
 * Declares the model's enumerations, each in its own TelmeVan namespace block and with an explicit
 * integer for every member, so the stored numbers stay fixed if members are reordered or added.
 */
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
	public enum ActivityType
	{
		NotSet = 0,
		Decommission = 1,
		PhaseOut = 2,
		Maintain = 3,
		Develop = 4,
		Introduce = 5
	}
}

namespace TelmeVan
{
	/// <summary>
	/// Start is 0 here, so an unset field reads as Start; AlignItemType below begins with NotSet,
	/// which shifts its shared names up by one (Center is 2 here but 3 there), so values must be
	/// converted by name, not by number.
	/// </summary>
	public enum AlignContentType
	{
		Start = 0,
		End = 1,
		Center = 2,
		SpaceBetween = 3,
		SpaceAround = 4,
		Stretch = 5
	}
}

namespace TelmeVan
{
	public enum AlignItemType
	{
		NotSet = 0,
		Start = 1,
		End = 2,
		Center = 3,
		Baseline = 4,
		Stretch = 5
	}
}

namespace TelmeVan
{
	public enum ExpressionType
	{
		OCL = 0,
		EAL = 1,
		PS = 2
	}
}

namespace TelmeVan
{
	/// <summary>
	/// Members are grouped by role rather than ordered by value, and None = 0 sits mid-list;
	/// BackwardsNav = 10 is the highest, so a new member takes 11.
	/// </summary>
	public enum FrameworkRuntimeAction
	{
		// Application actions
		Exit = 5,

		// Explorer actions
		None = 0,
		Redo = 4,
		Refresh = 2,
		Save = 1,
		Undo = 3,
		BusinessDelete = 6,

		// Window actions
		DoModalOk = 7,
		Cancel = 8,
		
		// Keeper level actions
		ReadOnlyModeToggle = 9,
		
		// Custom actions
		BackwardsNav = 10
	}
}

namespace TelmeVan
{
	public enum InfrastructureNodeTypeEnum
	{
		ExternalService = 0,
		Firewall = 1,
		Network = 2,
		Operatingsystem = 3,
		Other = 4,
		PhysicalMachine = 5,
		Protocoll = 6,
		Proxy = 7,
		Router = 8,
		Satellite = 9,
		ServerArea = 10,
		Switch = 11,
		ThirdParty = 12,
		VirtualMachine = 13
	}
}

namespace TelmeVan
{
	/// <summary>
	/// Same numbers as AlignContentType for these five names, but with no Stretch.
	/// </summary>
	public enum JustifyContentType
	{
		Start = 0,
		End = 1,
		Center = 2,
		SpaceBetween = 3,
		SpaceAround = 4
	}
}

namespace TelmeVan
{
	public enum LegDraw
	{
		kFree = 0,
		kSquare = 1
	}
}

namespace TelmeVan
{
	public enum PickedFeatureVisibilityEnum
	{
		ShowAll = 0,
		ShowOnlyPicked = 1,
		HideOnlyPicked = 2,
		HideAll = 3
	}
}

namespace TelmeVan
{
	public enum PlacingContainerType
	{
		Row = 0,
		Column = 1
	}
}

namespace TelmeVan
{
	public enum RenderAsEnum
	{
		Custom = 0,
		FlowText = 1,
		Image = 2,
		PlainText = 3
	}
}

namespace TelmeVan
{
	public enum ReportTypeEnum
	{
		BandContent = 0,
		BandFooter = 1,
		BandHeader = 2,
		BandHeaderRepeating = 3,
		ReportFooter = 4,
		ReportHeader = 5
	}
}

namespace TelmeVan
{
	public enum RootedPointSideEnum
	{
		sideUp = 0,
		sideRight = 1,
		sideBottom = 2,
		sideLeft = 3,
		/// <summary>
		/// sideBest follows the four fixed sides numbered 0 to 3.
		/// </summary>
		sideBest = 4
	}
}

namespace TelmeVan
{
	public enum ShowAssociationNamesEnum
	{
		DimDefaults = 0,
		AlwaysEvenDefaults = 1,
		NotDefaults = 2
	}
}

namespace TelmeVan
{
	public enum SpanColNullRowModeEnum
	{
		None = 0,
		First = 1,
		Last = 2,
		IfEmpty = 3,
		NullRowAllowed = 4,
		Filter = 5,
		HideThenNull = 6
	}
}

namespace TelmeVan
{
	public enum SpanTabOrderEnum
	{
		DisplayOrderYBeforeX = 0,
		DisplayOrderXBeforeY = 1,
		ColumnDesignOrder = 2
	}
}

namespace TelmeVan
{
	/// <summary>
	/// Thirteen members numbered 0 through 12 with no gaps.
	/// </summary>
	public enum TaggableEnum
	{
		Method = 0,
		Attribute = 1,
		AssociationEnd = 2,
		Association = 3,
		Class = 4,
		Package = 5,
		VACDefinition = 6,
		VACStep = 7,
		Column = 8,
		Span = 9,
		SpanVariable = 10,
		Nesting = 11,
		Action = 12
	}
}
