using Eco.UmlRt;

namespace Eco.Ocl.Support
{
    /// <summary>
    /// The OCL types an OCL type service works with, for tools that list the operations of a
    /// type (the OCL editor's help).
    /// </summary>
    public interface IOclTypeFactory
    {
        /// <summary>The type of a type written as a value (the first argument of allInstances and the other type operations).</summary>
        IOclType TypeType { get; }

        IOclType TypeForClassifier(IClassifier classifier);
    }
}
