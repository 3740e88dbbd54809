/*
 * A COM-visible base contract for model types that gives the CLR type, subtypes and supertypes,
 * features and a ClassifierType kind. Type relations are queried pairwise through IsA, ConformsTo
 * and LeastCommonType, each of which takes another IClassifier. ConvertAsObject takes a value and
 * a target classifier.
 */
namespace Eco.UmlRt
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>
    /// Summary description for IClassifier.
    /// </summary>
    [Guid("09C06CCF-BB13-4FD0-AB1E-B8D417538109")]
    [ComVisible(true)]
    public interface IClassifier : IModelElement
    {
        System.Type ObjectType { get; }
        IClassifierCollection SubTypes { get; }
        IClassifierCollection SuperTypes { get; }
        IFeatureCollection Features { get; }
        ClassifierType ClassifierType { get; }
        [Obsolete("All properties moved to IClassifier")]
        IEcoClassifier EcoClassifier { get; }
        ICollectionType CollectionType { get; }
        bool IsA(IClassifier classifier);
        IClassifier LeastCommonType(IClassifier classifier);
        bool ConformsTo(IClassifier classifier);
        object ConvertAsObject(object value, IClassifier toType);
        IEcoTypeSystem TypeSystem { get; }
        bool IsAbstract { get; }
    }
}
