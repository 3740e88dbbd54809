/*
 * Enumerates the options for a single association; Skip is the default (0).
 */
namespace Eco.Modlr.ModelEditor.NoUI
{
    public enum AutoFormsTVSingleAssociationEnum
    {
        Skip,
        SearchAndPick,
        ComboBox
    }
}
