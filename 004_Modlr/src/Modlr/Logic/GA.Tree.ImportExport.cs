using System.IO;
using System.Text;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.NamedActions;

namespace Modlr.Logic
{
	/// <summary>
	/// The tree's actions over the Bold .bld reader/writer (BoldReadWriteBLD.cs), the cloud form and
	/// the model info export (LogicModelMeta).
	/// </summary>
	public partial class GA
	{
		/// <summary>Reads a Bold for Delphi model (.bld) into the package the action was called on.</summary>
		static void A_ImportBld(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Bold model (*.bld)|*.bld", "bld");
			if (file == null)
				return;
			using (StreamReader sr = new StreamReader(file, Encoding.Default))
				TElementList.Read(PackageOf(nac), new TReader(sr));
		}

		/// <summary>Writes the package as a Bold for Delphi model (.bld).</summary>
		static void A_ExportBld(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(true, "Bold model (*.bld)|*.bld", "bld");
			if (file == null)
				return;
			Package p = nac.ObjectToPerformActionOn.AsObject as Package;
			using (StreamWriter sw = new StreamWriter(file, false, Encoding.Default))
				BoldReadWrite.GetWriterForObject(p).Write(p, new TWriter(sw));
		}

		/// <summary>The cloud form: the model is sent to or fetched from AppCompleteCloud there.</summary>
		static void A_ImportAppCompleteCloud(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			ModlrLogic.DoCloudForm();
		}

		/// <summary>Writes the model's meta information (classes, view models, actions, expressions) to a ModelMeta (.mif) file.</summary>
		static void A_ExportModelInfo(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(true, "Model info (*.mif)|*.mif", "mif");
			if (file == null)
				return;
			ModlrLogic.LoadingAnimation(true);
			try
			{
				new LogicModelMeta().ExportModelInfo(Singleton.GetCurrentEcoSpace(), file, s => { }, new OclVerbalizing(), false);
			}
			finally
			{
				ModlrLogic.LoadingAnimation(false);
			}
		}
	}
}
