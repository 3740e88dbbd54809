using System.Linq;
using Eco.Handles.Design;
using Eco.Ide;
using Eco.Ide.VisualStudio;
using Eco.Persistence.Design;
using Xunit;

namespace Eco.Ide.VisualStudio.Tests
{
    public class IdeRegistrationTests
    {
        /// <summary>
        /// EcoVsPackage.InitializeAsync's registration step: the IDE services, the persistence
        /// tools, the context agent's creator handlers and the form validators of the design-time assemblies.
        /// An AsyncPackage cannot be made without Visual Studio (its constructor asks the shell for its task
        /// scheduler), so no package is handed on: the services keep it for later calls into the shell.
        /// </summary>
        [Fact]
        public void ThePackageRegistersTheDesignTimeParts()
        {
            EcoAssemblyInitializer.EnsureIdeRegistered(null);
            Assert.IsType<IdeServiceImpl>(EcoIdeIntegration.GetService(typeof(IIdeService)));
            Assert.IsType<FeatureServiceImpl>(EcoIdeIntegration.GetService(typeof(IFeatureService)));
            Assert.IsType<MessageServiceImpl>(EcoIdeIntegration.GetService(typeof(IMessageService)));
            Assert.Contains(CreatorManager.CreatorHandlerList, h => h is PMapperCreatorHandlerPMP);
            Assert.Contains(CreatorManager.CreatorHandlerList, h => h is ConnectionsCreatorHandler);
            Assert.Contains(CreatorManager.CreatorHandlerList, h => h.GetType() == typeof(PMapperCreatorHandler));
            Assert.Contains(FormValidator.Registry, v => v is PMapperXmlValidator);
            Assert.Contains(FormValidator.Registry, v => v is WinFormValidator);
        }
    }
}
