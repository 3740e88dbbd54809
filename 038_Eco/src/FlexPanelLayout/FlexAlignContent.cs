/*
 * Enumerates how a flex layout may align its content, from Start to Stretch.
 */
namespace FlexPanelLayout
{
    public enum FlexAlignContent
    {
        Start,
        End,
        Center,
        SpaceBetween,
        SpaceAround,
        Stretch
    }
}
