using System;
using System.IO;
using System.Text;
using System.Windows.Threading;
using Eco.Modlr.ModelEditor.Logic;
using Eco.Handles;
using ModlrExtendedModelLayer;

namespace Modlr.Logic
{
	/// <summary>
	/// The model indexing run behind the check-model button: a new cross-reference run is started
	/// and the model is turned into a type system and validated the way a prototype run does it,
	/// after the dispatcher has shown the busy state; the run's end goes to the IndexModelInfo.
	/// </summary>
	public static class HelperForErrorsAndCrossrefs
	{
		public static void ExperimentWithAsyncErrorFind(Dispatcher dispatcher, IndexModelInfo indexModelInfo, EcoModelLayerSpace_WithDiagrams es)
		{
			ModlrLogicCrossRef.CrossRefStartNewIndexRun();
			dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
			{
				var log = new StringBuilder();
				bool hasErrors = false;
				try
				{
					bool keepGoing;
					indexModelInfo.UpdateStatus("Validating", 0, 1, indexModelInfo.GetSystemStartTime(), out keepGoing);
					if (keepGoing && es != null)
					{
						Eco.Services.ITypeSystemService tss;
						CodeDressingEnum codeDressing;
						DateTime latestCodeChangeTime;
						ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(es, Path.GetTempPath(), log, ref hasErrors, out tss, out codeDressing, out latestCodeChangeTime, false);
						indexModelInfo.UpdateStatus("Validated", 1, 1, indexModelInfo.GetSystemStartTime(), out keepGoing);
					}
				}
				catch (Exception e)
				{
					hasErrors = true;
					log.AppendLine(e.Message);
				}
				finally
				{
					ModlrLogicCrossRef.CrossRefIndexRunIsDone();
					indexModelInfo.Done(hasErrors, log.ToString());
				}
			}));
		}
	}
}
