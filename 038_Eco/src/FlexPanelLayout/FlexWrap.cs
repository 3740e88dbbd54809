/*
 * Enumerates the wrapping modes: no wrap, wrap, or wrap in reverse order.
 */
namespace FlexPanelLayout
{
    public enum FlexWrap
    {
        NoWrap,
        Wrap,
        WrapReverse
    }
}
