/*
 * Type converter with no conversion of its own. Its constructor validates a feature through the
 * IDE's feature service. Any exception there, including one from a missing service, is reported as
 * a message and rethrown, so construction fails.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Eco.Handles.Design;
using Eco.Ide;

namespace Eco.Persistence
{
    public sealed class SyncHandlerConverter : TypeConverter
    {
        public SyncHandlerConverter()
            : base()
        {
            try
            {
                IFeatureService featureService = (IFeatureService)EcoIdeIntegration.GetService(typeof(IFeatureService));
                featureService.ValidateFeature("ECOSYNCHRONIZATION");
            }
            catch (Exception ex)
            {
                MessageHelper.AddMessage(ex.Message);
                throw;
            }

        }
    }
}
