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
    public class RunningModelEcoSpace_A2 : RunningModelEcoSpaceBase
    {
        public RunningModelEcoSpace_A2(IEcoTypeSystem ecoTypeSystem, Dictionary<string, ViewModelRTCreator> viewModelRTCreators, ActionsRTCreator actionsRTCreator, string checksumstring)
                    : base(ecoTypeSystem, viewModelRTCreators, actionsRTCreator)
        {
            // The checksum is set first so that CreationChecksum matches the type system that is
            // looked up next.
            SetCreationChecksum(checksumstring);

            // The typesystemsservices here are project specific - and must be registered so other instances can use it
            var tss = RunningTypeSystem.EnsureTypeSystemProvider("A2", checksumstring, ecoTypeSystem);

            // This must be set before logSource object are created
            this.GetServiceProvider().RegisterEcoService<Eco.Services.ITypeSystemService>(tss);


        }
        /// <summary>
        /// Resolves the shared "A2" provider; it throws if the slot cannot produce a type system.
        /// </summary>
        public static ITypeSystemService GetTypeSystemService()
        {
            return RunningTypeSystem.GetTypeSystemServiceTypeString("A2");
        }
        protected override ITypeSystemService GetTypeSystemServiceForThisInstance()
        {
            return GetTypeSystemService();
        }
        public override string GetLatestAvailableChecksum()
        {
            return RunningTypeSystem.GetLatestAvailableChecksumFor("A2");

        }
    }
}
