/*
 * Hosts the OclEditorUC control in an 800×400 window for editing one expression. Init must run
 * before the window is shown: it picks the type service that matches the editor kind, initialises
 * the control and turns the control's OK and Cancel events into a DialogResult and a close. After
 * the window closes, GetUpdatedExpression reads the expression currently held by the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.Services;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Support;
using Eco.ObjectRepresentation;

namespace NorviRen.WPF
{
	/// <summary>
	/// Interaction logic for OCLEditorWPF.xaml
	/// </summary>
	public partial class OCLEditorWPF : Window
	{
		public OCLEditorWPF()
		{
			this.InitializeComponent();
			this.Width = 800;
			this.Height = 400;
		}

		public void Init(DefaultEcoSpace es,IClassifier context, OclEditorKind oclEditorKind,string exp, IExternalVariableList externalVariableList)
		{
			// Same as the full overload with no expected result type.
			Init(es, context, oclEditorKind, exp, externalVariableList,null);
		}
		public void Init(DefaultEcoSpace es, IClassifier context, OclEditorKind oclEditorKind, string exp, IExternalVariableList externalVariableList, IClassifier expectedtype)
		{
            // Plain OCL is the default; the action and ps kinds replace it with their own type
            // services, and any other kind keeps OCL.
            ITypeService oclTypeService = EcoServiceHelper.GetEcoService<IOclTypeService>(es);
            if (oclEditorKind == OclEditorKind.action)
                oclTypeService = EcoServiceHelper.GetEcoService<IActionLanguageTypeService>(es);
            if (oclEditorKind == OclEditorKind.ps)
				oclTypeService = EcoServiceHelper.GetEcoService<IOclPsTypeService>(es); 

			OclEditorUC.Init(oclTypeService, es.TypeSystem, EcoServiceHelper.GetVariableFactoryService(es), context, exp, externalVariableList, false, expectedtype,null);
			OclEditorUC.InstallExtraDesignerFunctionsForOclEditor(null);
			OclEditorUC.OnCloseCancel += OclEditorUC_OnCloseCancel;
			OclEditorUC.OnCloseOk += OclEditorUC_OnCloseOk;
			OclEditorUC.OclEditorKind = oclEditorKind;
		}

		void OclEditorUC_OnCloseOk(object sender, System.EventArgs e)
		{
			// Setting DialogResult makes ShowDialog return true; this requires the window to have
			// been opened with ShowDialog.
			this.DialogResult = true;
			this.Close();
		}

		void OclEditorUC_OnCloseCancel(object sender, System.EventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}
		public string GetUpdatedExpression()
		{
			// Returns the control's text whether the user pressed OK or Cancel, so callers check
			// DialogResult first.
			return OclEditorUC.OclExpr;
		}
    }
}
