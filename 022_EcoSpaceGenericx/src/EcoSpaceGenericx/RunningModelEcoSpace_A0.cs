/*
 * Running-model space for slot "A0". Its constructor records the creation checksum, gets or builds
 * the shared type system service for "A0" through RunningTypeSystem and registers it on this
 * instance's service provider. It then installs a realtime subscriber and logs that subscriber's
 * connection errors and state changes. Type system and checksum lookups go through
 * RunningTypeSystem under the "A0" key.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.Actions.Runtime;
using Eco.Framework;
using NorviRen.Net.Http;
using AppCompleteGenericCommon;
using System.Net.Sockets;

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
    public class RunningModelEcoSpace_A0 : RunningModelEcoSpaceBase
    {
        public RunningModelEcoSpace_A0(IEcoTypeSystem ecoTypeSystem, Dictionary<string, ViewModelRTCreator> viewModelRTCreators, ActionsRTCreator actionsRTCreator, string checksumstring)
                    : base(ecoTypeSystem, viewModelRTCreators, actionsRTCreator)
        {
            SetCreationChecksum(checksumstring);

            // The slot string also serves as the database identity when the type system has to be
            // built.
            var tss = RunningTypeSystem.EnsureTypeSystemProvider("A0",checksumstring, ecoTypeSystem);
            this.GetServiceProvider().RegisterEcoService<Eco.Services.ITypeSystemService>(tss);

            // The subscriber is installed on this space, then fetched back as a service to attach
            // the log handlers.
            NorviRen.Net.Http.RealtimeStateSubscriberService.InstallAsService(this);
            var subscriber = GetEcoService<IRealtimeStateSubscriberService>();

            subscriber.OnConnectionError += (s, ex) =>
            {
                // 10054 is the Windows socket error for a connection reset by the peer; it gets a
                // milder log prefix than other errors.
                if((ex is SocketException)&&((ex as SocketException).ErrorCode==10054))
                    Common.CentralLogging("A0 SignalR reported: " + ex.Message); //like It is not important 
                else
                    Common.CentralLogging("A0 SignalR Exception: " + ex.Message);
            };
            subscriber.OnConnectionStateChange += (s, stat) =>
            {
                Common.CentralLogging("A0 SignalR Realtime connection status: " + stat);
            };

        }
        public static ITypeSystemService GetTypeSystemService()
        {
            return RunningTypeSystem.GetTypeSystemServiceTypeString("A0");
        }
        protected override ITypeSystemService GetTypeSystemServiceForThisInstance()
        {
            return GetTypeSystemService();
        }

        /// <summary>
        /// Returns "-empty-" while no type system has been cached for "A0".
        /// </summary>
        public override string GetLatestAvailableChecksum()
        {
            return RunningTypeSystem.GetLatestAvailableChecksumFor("A0");
        }

    }
}
