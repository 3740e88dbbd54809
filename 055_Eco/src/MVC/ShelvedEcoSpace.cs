using Eco.Handles;
using Eco.Logging;
using Eco.ViewModel.Runtime;
using System;
using System.Diagnostics;

namespace Eco.MVC
{
    internal class ShelvedEcoSpace : IDisposable
    {
        DefaultEcoSpace _ecoSpace;
        VMClass _vmClass; IEcoSpaceCacheProvider _providerInterface; IEcoSpaceCacheWrapper _wrapperInterface;

        public ShelvedEcoSpace(DefaultEcoSpace ecoSpace, IEcoSpaceCacheProvider ecoSpaceProvider, IEcoSpaceCacheWrapper wrapper, VMClass vmClass)
        {
            _ecoSpace = ecoSpace;
            _providerInterface = ecoSpaceProvider;
            _wrapperInterface = wrapper;
            _vmClass = vmClass;

            // The timeout is fixed at one minute from creation; shelving again is what starts a
            // new period.
            timeOutTime = DateTime.Now.AddMinutes(1); //Fetched EcoSpaces can be held for a limited time without shelving the ecospace again (and refreshing the timeout cycle)
        }

        public void UnshelveEcoSpace(out DefaultEcoSpace ecoSpace, out IEcoSpaceCacheProvider ecoSpaceProvider, out IEcoSpaceCacheWrapper wrapper, out VMClass vmClass)
        {
            ecoSpace = _ecoSpace;
            ecoSpaceProvider = _providerInterface;
            wrapper = _wrapperInterface;
            vmClass = _vmClass;

            // Clearing the fields hands ownership to the caller, so a later Dispose neither
            // returns nor disposes the unshelved space.
            _ecoSpace = null;
            _providerInterface = null;
            _wrapperInterface = null;
            _vmClass = null;
        }

        DateTime timeOutTime;
        public bool TimedOut { get { return timeOutTime < DateTime.Now; } }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        // This code is changed so that all fields that can be excluded from GC-collection are set to null.
        // This is important to handle edge cases where user closes the session without completing the dialog (loosing access to handle cleanup)
        public void Dispose()
        {
            if (!disposedValue)
            {
                if (EcoLogSwitches.WebDebugPrint)
                    Debug.Print("Dispose of ShelvedEcoSpace (not the EcoSpace)");

                // A space obtained from a cache provider is given back to that provider; only a
                // space without a provider is disposed directly.
                if (_providerInterface != null && _wrapperInterface != null)
                {
                    if (EcoLogSwitches.WebDebugPrint)
                        Debug.Print("Returning an EcoSpace during Dispose of ShelvedEcoSpace");

                    _providerInterface.ReturnEcoSpace(_wrapperInterface);
                }
                else if (_ecoSpace != null)
                {
                    if (EcoLogSwitches.WebDebugPrint)
                        Debug.Print("Disposing an EcoSpace during Dispose of ShelvedEcoSpace");

                    _ecoSpace.Dispose();
                }

                // _vmClass is disposed but not cleared here, while the disposed flag still
                // prevents a second call.
                if (_vmClass != null)
                    _vmClass.Dispose();

                _ecoSpace = null;
                _providerInterface = null;
                _wrapperInterface = null;

                disposedValue = true;
                GC.SuppressFinalize(this);
            }
        }

        ~ShelvedEcoSpace()
        {
            // The finalizer runs the same cleanup, so a shelf that is abandoned without Dispose
            // still releases its space.
            Dispose();
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("ShelvedEcoSpace Finalized (not the EcoSpace)");
        }
        #endregion
    }
}
