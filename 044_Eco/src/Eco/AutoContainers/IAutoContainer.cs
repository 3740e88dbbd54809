using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.AutoContainers
{
    /// <summary>
    /// An auto container is a class representing a Window/Page/PopUp/Part that Bold can automatically create for a given class
    /// it is up to the implementing (external) class to use the autocontainer args, and other calls.
    /// </summary>
    public interface IAutoContainer
    {
        /// <summary>Builds the Controls for the contanier</summary>
        void BuildControls(IElement element, AutoContainerArgs autoContainerArgs);

        /// <summary>Performs databinding calls on the contanier. This method is not required to do anything except implementing this interface.</summary>
        void HookUpGUI(EcoSpace ecoSpace, IElement element);

        /// <summary>Sets the ecospace</summary>
        EcoSpace EcoSpace { set; }

        /// <summary>Shows the contents (Presents a window to the user)</summary>
        void Show( AutoContainerArgs autoContainerArgs);

        /// <summary>
        /// Lets callers see that a container has been disposed, so they do not reuse or show one
        /// that is closed.
        /// </summary>
        bool IsDisposed
        {
            get;
        }
    }
}
