/*
 * Contract for a running-model space: its code-dressing state, the checksum it was built from
 * versus the latest one available, disposal, and initialization with a flag saying whether view
 * models changed.
 */
using System;
using Eco.Handles;

namespace EcoSpaceGenericx
{
    public interface IEcoSpaceExecutableByTurnkey
    {
        CodeDressingEnum CodeDressing { get; set; }
        string CodeDressingInfo { get; }
        DateTime CodeDressingLatestCodeChangeTime { get; set; }

        void SetCreationChecksum(string checksumstring);
        string CreationChecksum { get; }
        string GetLatestAvailableChecksum();

        void CleanForFreeAndDispose();
        bool DeactivatedAndDisposed { get; }

        void Init(bool viewModelsHasChanged);
    }
}
