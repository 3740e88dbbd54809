
/*
 * Defines four named placement values for rendering an action.
 */
namespace StreamingApp
{
    public enum ActionRenderPositionEnum
    {
       LeftSide, ContextMenu, ToolBarLeft, ToolBarRight
    }
}
