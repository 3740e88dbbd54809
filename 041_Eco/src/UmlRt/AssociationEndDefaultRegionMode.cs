/*
 * Lists five region modes, with Default as the zero value that any unset field reads as.
 */
namespace Eco.UmlRt
{
    public enum AssociationEndDefaultRegionMode { Default, None, Cascade, IndependentCascade, Existence };
}
