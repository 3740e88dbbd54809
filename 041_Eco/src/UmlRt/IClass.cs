/*
 * A COM-visible class contract that combines IClassifier and IFeaturedType with association, state
 * machine, versioning, persistence and locking settings. Structural features are addressed by
 * integer index: FirstOwnStructuralFeatureIndex and GetStructuralFeatureIndexByLoopbackIndex map
 * into that index space, and InternalIndex gives the class its own number. Derivation OCL is
 * looked up per structural feature and returned as a string.
 */
namespace Eco.UmlRt
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Summary description for IClass.
    /// </summary>
    [Guid("9B9109AB-BF74-4A76-AA58-D131D7FD00CD")]
    [ComVisible(true)]
    public interface IClass : IClassifier, IFeaturedType
    {
        [Obsolete("All properties moved to IClass")]
        IEcoClass EcoClass { get; }
        bool IsAssociationClass { get; }
        IAssociation Association { get; }
        IStateMachine StateMachine { get; }
        string DefaultStringRepresentation { get; }
        bool Versioned { get; }
        bool VersionedStopTimeOnAllTables { get; }
        IMethodCollection AllMethods { get; }
        int FirstOwnStructuralFeatureIndex { get; }
        int GetStructuralFeatureIndexByLoopbackIndex(int loopbackIndex);
        IClass SuperClass { get; }
        bool Persistent { get; }
        bool IsLinkClass { get; }
        bool IsImplicit { get; }
        int InternalIndex { get; }
        bool GenerateDefaultRegion { get; }
        OptimisticLockingMode OptimisticLockingMode { get; }
        /// <summary>
        /// Both derivation lookups take an IStructuralFeature of this class and return OCL text
        /// rather than a parsed expression.
        /// </summary>
        string GetDerivationOcl(UmlRt.IStructuralFeature feature);
        string GetDerivationOclSettable(UmlRt.IStructuralFeature feature); // Used for PS-expressions when assigning to state vars
        string Id { get; }
        string Presentation { get; }
    }
}
