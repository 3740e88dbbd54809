/*
 * Contract for borrowing a cached Eco space wrapped for a request, borrowing it again through its
 * wrapper, and returning it when finished.
 */
using Eco.Handles;

namespace Eco.MVC;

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
