/*
 * At IDE registration, asks the feature service to validate one feature when a service is
 * available. Without a service, nothing happens.
 */
using Eco.Ide;

namespace Eco.Persistence.Design
{
    public sealed class Registration
    {
        private Registration()
        {
        }

        public static void IDERegister()
        {
            IFeatureService featureService = EcoIdeIntegration.GetService(typeof(IFeatureService)) as IFeatureService;
            if (featureService != null)
                featureService.ValidateFeature("ECOSQLPERSISTENCE");
        }
    }
}
