/*
 * Defines a borrow and return contract for cached DefaultEcoSpace instances, handed out in
 * wrappers that callers pass back to borrow again or to return.
 */
using Eco.Handles;

namespace Eco.MVC
{
    public interface IEcoSpaceCacheProvider
    {
        IEcoSpaceCacheWrapper BorrowEcoSpace(EcoSpaceRequestInfo requestInfo);

        IEcoSpaceCacheWrapper BorrowAgain(IEcoSpaceCacheWrapper ecoSpaceWrapperInterface);

        void ReturnEcoSpace(IEcoSpaceCacheWrapper ecoSpaceWrapperInterface);
    }

    public interface IEcoSpaceCacheWrapper
    {
        DefaultEcoSpace EcoSpace { get; }
    }


}
