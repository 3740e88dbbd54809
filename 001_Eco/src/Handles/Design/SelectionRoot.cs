/*
 * Empty holder type whose ToolboxBitmap attribute points at an embedded bitmap.
 */
using System.Drawing.Design;
using System.Drawing;
namespace Eco.Handles.Design
{
    [ToolboxBitmap(typeof(SelectionRoot),"Eco.Handles.Design.SelectionRoot.bmp")]
    internal class SelectionRoot
    {
    }
}
