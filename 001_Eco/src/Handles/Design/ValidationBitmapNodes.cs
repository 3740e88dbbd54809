using System.Drawing;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Bitmap holder for the form validation node.
    /// </summary>
    [ToolboxBitmap(typeof(FormValidationNode), "Eco.Handles.Design.FormValidationNode.bmp")]
    internal class FormValidationNode
    {
        public FormValidationNode()
        {
        }
    }

    /// <summary>
    /// Bitmap holder for the error node.
    /// </summary>
    [ToolboxBitmap(typeof(ErrorNode), "Eco.Handles.Design.ErrorNode.bmp")]
    internal class ErrorNode
    {
        public ErrorNode()
        {
        }
    }

    /// <summary>
    /// Bitmap holder for the warning node.
    /// </summary>
    [ToolboxBitmap(typeof(WarningNode), "Eco.Handles.Design.WarningNode.bmp")]
    internal class WarningNode
    {
        public WarningNode()
        {
        }
    }

    /// <summary>
    /// Bitmap holder for the hint node.
    /// </summary>
    [ToolboxBitmap(typeof(HintNode), "Eco.Handles.Design.HintNode.bmp")]
    internal class HintNode
    {
        public HintNode()
        {
        }
    }
}
