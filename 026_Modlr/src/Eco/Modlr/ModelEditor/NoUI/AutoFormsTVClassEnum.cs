/*
 * Enumerates the options for handling a class; Skip is the default (0).
 */
namespace Eco.Modlr.ModelEditor.NoUI
{
    public enum AutoFormsTVClassEnum
    {
        Skip,
        DocumentOnly,
        SeekerOnly,
        DocumentAndSeeker,
        ValueStorePattern
    }
}
