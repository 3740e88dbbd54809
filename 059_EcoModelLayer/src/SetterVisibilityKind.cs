/*
 * Enumerates setter visibility choices; Default is the zero value, so unset fields take it.
 */
namespace Eco.ModelLayer
{
    public enum SetterVisibilityKind { Default, Protected, Private, Package }
}
