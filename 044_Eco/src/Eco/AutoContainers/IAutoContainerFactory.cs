using Eco.UmlRt;
using Eco.Ocl.Impl;

namespace Eco.AutoContainers
{
    /// <summary>
    /// A factory is offered a model element through Matches and supplies a container only when it
    /// returns true.
    /// </summary>
    public interface IAutoContainerFactory
    {
        /// <summary>Gets a new instance of an AutoContainer</summary>
        IAutoContainer AutoContainer { get; }

        /// <summary>
        /// returns true if the factory can create an AutoContainer based on some circumstances.
        /// implementor will test if the element is of right type by using elementType
        /// </summary>
        bool Matches(IModelElement modelElement);

    }
}
