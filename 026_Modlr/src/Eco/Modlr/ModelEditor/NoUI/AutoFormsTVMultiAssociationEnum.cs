/*
 * Enumerates the options for a multi association; Skip is the default (0).
 */
namespace Eco.Modlr.ModelEditor.NoUI
{
    public enum AutoFormsTVMultiAssociationEnum
    {
        Skip,
        OwnForm,
        EmbedInDocument
    }
}
