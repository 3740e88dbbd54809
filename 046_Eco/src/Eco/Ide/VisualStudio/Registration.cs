/*
 * Registers the IDE, feature and message services with EcoIdeIntegration and marks TypeSupport as
 * running in the IDE. A static flag turns later calls into no-ops.
 */
namespace Eco.Ide.VisualStudio
{
    using System.Windows.Forms;

    public static class Registration
  {
    private static bool m_ServicesRegistered;
    public static void IDERegister(EcoVsPackage package)
    {
      if (m_ServicesRegistered)
        return;
      Eco.Support.TypeSupport.IsRunningInIDE = true;
      EcoIdeIntegration.RegisterService(typeof(IIdeService), new IdeServiceImpl(package));
      EcoIdeIntegration.RegisterService(typeof(IFeatureService), new FeatureServiceImpl());

      EcoIdeIntegration.RegisterService(typeof(IMessageService), new MessageServiceImpl(package));

      // The flag is set only after all three registrations finish, so if one throws, the next call
      // tries again.
      m_ServicesRegistered = true;
    }
  }
}
