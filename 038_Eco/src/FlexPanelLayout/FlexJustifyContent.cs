/*
 * Enumerates the justify-content choices; unlike FlexAlignContent, it has no Stretch member.
 */
namespace FlexPanelLayout
{
    public enum FlexJustifyContent
    {
        Start,
        End,
        Center,
        SpaceBetween,
        SpaceAround
    }
}
