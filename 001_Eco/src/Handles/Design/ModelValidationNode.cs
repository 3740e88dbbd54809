/*
 * Empty class that only carries the embedded toolbox bitmap.
 */
using System.Drawing;

namespace Eco.Handles.Design
{
	[ToolboxBitmap(typeof(ModelValidationNode), "Eco.Handles.Design.ModelValidationNode.bmp")]
	class ModelValidationNode
	{
		public ModelValidationNode(){}
	}
}
