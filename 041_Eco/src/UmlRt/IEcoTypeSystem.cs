using System;

namespace Eco.UmlRt
{
    /// <summary>
    /// The runtime model: all classes, data types, associations and packages, with lookups by name and by CLR type.
    /// </summary>
    public interface IEcoTypeSystem : IModelElement
    {
        IClassCollection AllClasses { get; }
        IClassifierCollection AllDatatypes { get; }
        IAssociationCollection AllAssociations { get; }
        IPackageCollection Packages { get; }
        IPackageCollection AllPackages { get; }
        IEcoPredefinedTypes PredefinedTypes { get; }
        /// <summary>Null when no classifier has the name.</summary>
        IClassifier GetClassifierByName(string name);
        /// <summary>Null when no classifier has the type.</summary>
        IClassifier GetClassifierByType(Type type);
        IClass GetClassByType(Type type);
        bool IsRunnable { get; }
        bool IsBrowsable { get; }
        string NonRunnableReason { get; }
        string[] Errors { get; }
        int CheckSum { get; }
    }
}
