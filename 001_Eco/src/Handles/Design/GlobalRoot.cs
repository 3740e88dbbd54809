/*
 * Memberless type carrying a ToolboxBitmap attribute that names an embedded bitmap.
 */
using System.Drawing.Design;
using System.Drawing; 
namespace Eco.Handles.Design
{
    [ToolboxBitmap(typeof(GlobalRoot),"Eco.Handles.Design.GlobalRoot.bmp")] 
    class GlobalRoot
    {
    }
}
