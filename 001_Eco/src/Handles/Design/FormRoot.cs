/*
 * Empty type whose ToolboxBitmap attribute names an embedded bitmap resource.
 */
using System.Drawing.Design;
using System.Drawing;
namespace Eco.Handles.Design
{
    [ToolboxBitmap(typeof(FormRoot),"Eco.Handles.Design.FormRoot.bmp")]
    internal class FormRoot
    {
    }
}
