using System.Reflection;

namespace Eco.UmlRt
{
    /// <summary>
    /// A feature that holds a value in an object: an attribute or an association end.
    /// </summary>
    public interface IStructuralFeature : IFeature
    {
        IClassifier Type_ { get; }
        IMultiplicity Multiplicity { get; }
        ChangeableKind Changeability { get; }
        bool Persistent { get; }
        bool IsDerived { get; }
        bool IsReverseDerived { get; }
        /// <summary>True when the code derivation method subscribes by itself.</summary>
        bool IsAutoDerived { get; }
        /// <summary>The generated method that derives the value, or null.</summary>
        MethodInfo DeriveAndSubscribeMethod { get; }
        bool IsStoredInObject { get; }
        bool IsDelayedFetch { get; }
        /// <summary>Position in the owner's AllStructuralFeatures.</summary>
        int IndexInAllStructuralFeatures { get; }
        /// <summary>Index used by the generated code, or -1.</summary>
        int LoopbackIndex { get; }
        SaveAction SaveAction { get; }
    }
}
