/*
 * Property kinds, with Undefined as the default zero value.
 */
namespace Eco.Web
{
    public enum EcoPropertyType
    {
        Undefined,
        Attribute,
        SingleLink,
        MultiLink,
        ExplicitLinkRole
    }

}
