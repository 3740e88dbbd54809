/*
 * Factories that make an adapter object from a locator plus either a multi association end policy
 * or a derived member policy.
 */
namespace Eco.Framework.Impl.Frontside
{
    public interface IFrontsideAdapterFactory
    {
        object Make(DefaultFrontsideLocator locator, MultAssociationEndFrontsidePolicy policy);
    }

    public interface IFrontsideDerivedAdapterFactory
    {
        object Make(DefaultFrontsideLocator locator, DerivedMemberFrontsidePolicy policy);
    }
}
