/*
 * Enumerates the item alignment choices, with NotSet as the first and therefore default zero
 * value.
 */
namespace FlexPanelLayout
{
    public enum FlexAlignItems
    {
        NotSet,
        Start,
        End,
        Center,
        Baseline,
        Stretch
    }
}
