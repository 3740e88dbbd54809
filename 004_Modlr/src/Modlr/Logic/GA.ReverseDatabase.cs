using System;
using System.Linq;
using Eco.ModelLayer;
using Eco.Modlr.DbReverse;
using Eco.Modlr.ModelEditor;
using Eco.NamedActions;

namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>
		/// "Reverse database to model...": asks for the database engine (one of the reflectors 025
		/// registers: MySql, PostgresSQL, ODBC, Firebird, Oracle) and its connection string (both
		/// remembered in the model's settings), reads its tables with that reflector, and opens 025's
		/// ReverseWorkerHost over them and the package the action was called on (else the model's
		/// first package), where classes, attributes and associations are made from the tables.
		/// </summary>
		static void A_ReverseDatabase(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			var package = nac.ObjectToPerformActionOn?.AsObject as Package ?? es.Extents.AllInstances<Package>().FirstOrDefault();
			if (package == null)
				return;
			string engine = Microsoft.VisualBasic.Interaction.InputBox("Database engine: " + string.Join(", ", DbReflector.DbReflectionDictionary.Keys), "Reverse database", ModlrSettings.GetSettingModelSpecific("ReverseDatabaseEngine") ?? "MySql");
			if (string.IsNullOrEmpty(engine))
				return;
			if (!DbReflector.DbReflectionDictionary.TryGetValue(engine.Trim(), out DbReflector reflector))
			{
				System.Windows.Forms.MessageBox.Show("No reflector for " + engine + "; choose one of " + string.Join(", ", DbReflector.DbReflectionDictionary.Keys), "Reverse database");
				return;
			}
			string connectionString = Microsoft.VisualBasic.Interaction.InputBox("Connection string", "Reverse database", ModlrSettings.GetSettingModelSpecific("ReverseDatabaseConnectionString") ?? "");
			if (string.IsNullOrEmpty(connectionString))
				return;
			ModlrSettings.SetSettingModelSpecific("ReverseDatabaseEngine", engine);
			ModlrSettings.SetSettingModelSpecific("ReverseDatabaseConnectionString", connectionString);

			ModlrLogic.LoadingAnimation(true);
			try
			{
				reflector.ReverseDbStep1(connectionString, null, new NoProgressBar());
				new DbAnalysis().Analyze(reflector.Database);
			}
			catch (Exception e)
			{
				ExceptionDialog.Show(e);
				return;
			}
			finally
			{
				ModlrLogic.LoadingAnimation(false);
			}
			new ReverseWorkerHost(reflector.EcoSpace, package, reflector, reflector.PMapper.SqlDatabaseConfig, false).Show();
		}

		/// <summary>The reading runs behind the editor's busy animation, so its steps are not shown.</summary>
		private class NoProgressBar : IProgressBar
		{
			public void Init(string stepText) { }
			public void Init(int maximum) { }
			public void StepIt() { }
			public void StepIt(int units) { }
		}
	}
}
