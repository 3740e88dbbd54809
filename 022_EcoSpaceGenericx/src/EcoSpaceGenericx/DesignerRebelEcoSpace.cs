/*
 * Provides the designer's Eco model-layer space with diagrams, answering the turnkey and
 * app-complete interfaces with fixed values. Code dressing is reported as off, both checksums are
 * one constant, and Init does nothing. Saving and refreshing are handed to the space's persistence
 * services. Disposal goes through CleanForFreeAndDispose, which marks the space as deactivated
 * first.
 */
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using AppCompleteGeneric;
using ModlrExtendedModelLayer;
using System;
using System.ComponentModel.Design;
using Eco.Modlr.ModelEditor.Logic;

namespace EcoSpaceGenericx
{
    public class DesignerRebelEcoSpace : EcoModelLayerSpace_WithDiagrams, IEcoSpaceExecutableByTurnkey, IAppCompleteCommonEcoSpace

    {
        /// <summary>
        /// Returned both as CreationChecksum and as the latest available checksum, so comparing the
        /// two always finds them equal.
        /// </summary>
        public const string StaticChecksumForDesignerRebel = "__staticCS__";
        public DesignerRebelEcoSpace(TypeDictionary dictionary, INewPackageGrabber newPackageGrabber, ITypeResolutionService trs)
          : base(dictionary, newPackageGrabber, trs)
        { }

        public Eco.Handles.CodeDressingEnum CodeDressing
        {
            get { return CodeDressingEnum.NoCodeDressing; } //designer cannot be dressed
            set { } //designer cannot be dressed
        }

        public DateTime CodeDressingLatestCodeChangeTime
        {
            get { return DateTime.MinValue; } //designer cannot be dressed
            set { } //designer cannot be dressed
        }

        public override string CreationChecksum
        {
            get { return StaticChecksumForDesignerRebel; }
        }
        public bool DeactivatedAndDisposed { get; private set; }

        public void CleanForFreeAndDispose()
        {
            // The flag is set before Dispose, so it already reads true while disposal runs and
            // stays true afterwards.
            DeactivatedAndDisposed = true;
            this.Dispose();
        }

        public string GetLatestAvailableChecksum()
        {
            return StaticChecksumForDesignerRebel;
        }

        /// <summary>
        /// The heavy Init code responsible for creating this Eco space instance after construction of the instance that has been done by the dresser
        /// </summary>
        /// <param name="viewModelsHasChanged"></param>
        public void Init(bool viewModelsHasChanged)
        {
            //doing nothing !
        }



        public string CodeDressingInfo
        {
            get { return "This is Designer"; }
        }


        public static ITypeSystemService GetTypeSystemService()
        {
            // Static pass-through to the base class's static method of the same name.
            return EcoModelLayerSpace_WithDiagrams.GetTypeSystemService();
        }

        public void UpdateDatabase()
        {
            // When either persistence or the dirty list is missing, nothing happens and no error
            // is raised; otherwise every dirty object is written in one call.
            if (Persistence != null && DirtyList != null)
            {
                Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
            }
        }

        public void Refresh()
        {
            // Uses the persistence service obtained from this space itself.
            this.GetEcoService<Eco.Services.IPersistenceService>().Refresh(true);
        }

        /// <summary>
        /// Forwards to the base setter, but the CreationChecksum getter of this class always
        /// returns the constant, so the value passed here never appears through that property.
        /// </summary>
        void IEcoSpaceExecutableByTurnkey.SetCreationChecksum(string checksumstring)
        {
            base.SetCreationChecksum(checksumstring);
        }
    }
}
