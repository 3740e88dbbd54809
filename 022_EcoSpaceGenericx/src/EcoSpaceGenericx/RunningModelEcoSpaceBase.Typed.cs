using System;
using System.Collections.Generic;
using System.Text;
using Eco.Handles;
using Eco.Modlr.ModelEditor.Logic;
using Eco.Services;
using Eco.UmlRt;

namespace EcoSpaceGenericx
{
    /// <summary>
    /// The other half of the partial class: the prototype run that makes a slot's EcoSpace.
    /// </summary>
    public abstract partial class RunningModelEcoSpaceBase
    {
        /// <summary>
        /// Makes the EcoSpace of the slot named by typestring ("A0", "A1", "A2") over the loaded model.
        /// The slot's type system is built (and code-dressed from pathForTempAss) once per checksum and
        /// cached in RunningTypeSystem, where the slot's constructor and GetTypeSystemService find it.
        /// Returns null with haserrors set when the model does not validate; the errors are in logging.
        /// </summary>
        public static DefaultEcoSpace PrototypeRunGetNewRunningModelEcoSpace_Typed(String checksumstring, ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems, string pathForTempAss, StringBuilder logging, ref bool haserrors, string typestring, out List<string> codeDressingChanges, string[] codeDressAssemblies = null)
        {
            codeDressingChanges = new List<string>();
            RunningTypeSystem.LookupETSandTSS(typestring, checksumstring, out IEcoTypeSystem ets, out ITypeSystemService tss, out CodeDressingEnum codeDressing, out DateTime latestCodeChangeTime);
            if (ets == null)
            {
                ets = ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(ems, pathForTempAss, logging, ref haserrors, out tss, out codeDressing, out latestCodeChangeTime, !string.IsNullOrEmpty(pathForTempAss), codeDressAssemblies);
                if (haserrors)
                    return null;
                RunningTypeSystem.UpdateETSandTSS(typestring, checksumstring, ets, tss, codeDressing, latestCodeChangeTime);
                codeDressingChanges.Add(typestring + " " + checksumstring + ": " + codeDressing);
            }
            ModlrRunStuff.PrototypeRunGetViewModelAssets(ems, tss, out Dictionary<string, Eco.ViewModel.Runtime.ViewModelRTCreator> spandict, out Eco.Actions.Runtime.ActionsRTCreator actionsrtcreator);

            Type esType = GetTypeFromDBId(AppCompleteGenericCommon.Common.GetDatabaseIdFromString(typestring));
            if (esType == null)
                throw new Exception("No running model EcoSpace for " + typestring);
            DefaultEcoSpace es = (DefaultEcoSpace)Activator.CreateInstance(esType, ets, spandict, actionsrtcreator, checksumstring);
            IEcoSpaceExecutableByTurnkey turnkeyEs = (IEcoSpaceExecutableByTurnkey)es;
            turnkeyEs.CodeDressing = codeDressing;
            turnkeyEs.CodeDressingLatestCodeChangeTime = latestCodeChangeTime;
            return es;
        }
    }
}
