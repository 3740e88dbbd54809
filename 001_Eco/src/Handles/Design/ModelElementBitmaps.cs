using System.Drawing;

namespace Eco.Handles.Design
{
	// Holders of the toolbox bitmaps of the model elements the model validation lists (the .bmp
	// resources are not in the tree: the nodes show no image)

	[ToolboxBitmap(typeof(AssociationBitmap), "Eco.Handles.Design.AssociationBitmap.bmp")]
	internal class AssociationBitmap
	{
	}

	[ToolboxBitmap(typeof(AttributeBitmap), "Eco.Handles.Design.AttributeBitmap.bmp")]
	internal class AttributeBitmap
	{
	}

	[ToolboxBitmap(typeof(ClassBitmap), "Eco.Handles.Design.ClassBitmap.bmp")]
	internal class ClassBitmap
	{
	}

	[ToolboxBitmap(typeof(RoleBitmap), "Eco.Handles.Design.RoleBitmap.bmp")]
	internal class RoleBitmap
	{
	}
}
