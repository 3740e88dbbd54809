using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.Actions.Runtime;
using Eco.Framework;

namespace EcoSpaceGenericx
{
    //************************************************************************************************************
    //*** This class is instantiated by creator methods in RunningModelEcoSpaceFactory
    //etc. There are
    //A0
    //A1
    //A2

    //*** Create: RunningModelEcoSpaceFactory.CreateRunningModelEcoSpace_ to instantiate these

    // *** Each of these represent a JSonServer or application server running the model
    public class RunningModelEcoSpace_A1 : RunningModelEcoSpaceBase
    {
        public RunningModelEcoSpace_A1(IEcoTypeSystem ecoTypeSystem, Dictionary<string, ViewModelRTCreator> viewModelRTCreators, ActionsRTCreator actionsRTCreator, string checksumstring)
                    : base(ecoTypeSystem, viewModelRTCreators, actionsRTCreator)
        {
            // The checksum must be set before the provider lookup, so that the instance reports
            // the checksum it was built from.
            SetCreationChecksum(checksumstring);

            // The cached provider for "A1" is shared by all instances of this slot and is replaced
            // only when the checksum changes.
            var tss = RunningTypeSystem.EnsureTypeSystemProvider("A1", checksumstring, ecoTypeSystem);

            // This must be set before logSource object are created
            this.GetServiceProvider().RegisterEcoService<Eco.Services.ITypeSystemService>(tss);


        }
        /// <summary>
        /// Throws if slot "A1" has no cached type system and none can be built for it, for example
        /// when the application is not started or has no version.
        /// </summary>
        public static ITypeSystemService GetTypeSystemService()
        {
            return RunningTypeSystem.GetTypeSystemServiceTypeString("A1");
        }

        protected override ITypeSystemService GetTypeSystemServiceForThisInstance()
        {
            return GetTypeSystemService();
        }
        public override string GetLatestAvailableChecksum()
        {
            return RunningTypeSystem.GetLatestAvailableChecksumFor("A1");
        }

    }
}
