using System.Collections;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ObjectImplementation;

namespace Eco.AutoContainers
{
    /// <summary>
    /// A service providing the ability to create containers,
    /// setup a Bold system with automatically created Windows/PopUps/Pages/Parts
    /// </summary>
    public interface IAutoContainerService
    {
        /// <summary>
        /// Tries to retrieve a container that already is opened for the element object
        /// returns null if none is found
        /// </summary>
        IAutoContainer RetrieveContainer(IElement element, AutoContainerArgs autoContainerArgs);

        /// <summary>
        /// Creates a container. Could be e.g PopUp/Page/Window/Part
        /// </summary>
        IAutoContainer CreateContainer(IElement element, AutoContainerArgs autoContainerArgs);

        /// <summary>
        /// register the container in the list of currently open containers
        /// </summary>
        void RegisterContainerForElement(IAutoContainer container, IElement element);

        /// <summary>
        /// unregister the container in the list of currently open containers
        /// the container is removed from the container list and will not be 
        /// returned by <see cref="RetrieveContainer"/> 
        /// </summary>
        void UnregisterContainer(IAutoContainer container);

        /// <summary>Adds an auto container factory to the service.</summary>
        void AddFactory(IAutoContainerFactory autoContainerFactory);

        /// <summary>Removes an auto container factory from the service.</summary>
        /// <returns>returns true if the factory was found and removed</returns>
        bool RemoveFactory(IAutoContainerFactory autoContainerFactory);
        
        /// <summary>
        /// Returns the factories added through AddFactory that RemoveFactory has not taken out
        /// again; an untyped list, so callers must cast its items.
        /// </summary>
        ArrayList RegisteredFactories();
        
        /// <summary>
        /// removes all registered form containers. 
        /// </summary>
        void RemoveAllContainers();
    }
}
