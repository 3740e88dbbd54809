/*
 * Gives the content behind a collection of T, a class implementing IElement, either by getting it
 * or by sharing it.
 */
using Eco.Cache.Impl;
using Eco.Collections;
using Eco.Subscription;
using Eco.Utilities;
using Eco.Services;
using Eco.ObjectImplementation;

namespace Eco.ObjectRepresentation.Impl
{
    internal interface ICollectionContentImplProvider<T> where T: class, IElement
    {
        ElementCollectionContentImpl<T> GetContent();
        ElementCollectionContentImpl<T> ShareContent();
    }
}
