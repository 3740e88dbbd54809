using Eco.UmlRt;

namespace Eco.Ocl.Support
{
    /// <summary>
    /// Type of an OCL expression or operation parameter. It is either backed by a classifier of
    /// the model (UMLType) or is one of the OCL-only types such as collections of a given
    /// element type.
    /// </summary>
    public interface IOclType
    {
        /// <summary>
        /// Name of the type as shown to users.
        /// </summary>
        string Name();

        /// <summary>
        /// True when the type corresponds to a classifier of the model; UMLType is only valid
        /// then.
        /// </summary>
        bool HasUmlType();

        IClassifier UMLType { get; }

        /// <summary>
        /// True for collection types; ElementType is the type of their elements.
        /// </summary>
        bool IsListType();

        IOclType ElementType { get; }

        bool IsSimpleType();

        bool IsObjectType();

        bool IsObjectListType();

        /// <summary>
        /// True when a value of this type can be used where a value of <paramref name="other"/>
        /// is expected.
        /// </summary>
        bool ConformsTo(IOclType other);
    }
}
