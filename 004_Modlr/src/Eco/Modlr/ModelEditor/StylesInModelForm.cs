/*
 * Windows Forms window that hosts the WPF styles editor in an ElementHost and passes it an
 * EcoSpace. SetEcoSpace must be called after construction before the hosted control has any data.
 * Closing the form notifies the shared Modlr logic.
 */
using System.Data;
using System.Windows.Forms;
using Eco;
using Eco.Handles;
using System.IO.Compression;
using System.Xml.Serialization;
using System.ServiceModel.Channels;
using System.Security.AccessControl;
using Eco.ViewModel.Runtime;
using TelmeVan;

namespace Eco.Modlr.ModelEditor{
  public partial class StylesInModelForm : Form {
	private EcoSpace _es;
	public StylesInModelForm() {
		DoubleBuffered = true;
		SuspendLayout();
		InitializeComponent();

		elementHost1.Child = new StylesInModelUserControl();

		ResumeLayout();
	}

	public void SetEcoSpace(Eco.Handles.EcoSpace es) {
        if (es != null)
            ViewModelDefinitionsInApplication.Init(es);

		_es = es;

		if (es != null)
			if (elementHost1.Child is StylesInModelUserControl) {
				#region cleanup
        // Finds the first StylesInModel that has style definitions and deletes every other
        // StylesInModel instance, leaving one for the StylesInModel.oclSingleton lookup in the
        // user control. Nothing is deleted when no instance has definitions.
        var stylesInModel = Eco.Services.EcoServiceHelper.GetOclService(_es).Evaluate("StylesInModel.allinstances->select(x|x.styledefinitions->notempty)->first").GetValue<StylesInModel>();
				if (stylesInModel != null) {
					var ela = Eco.Services.EcoServiceHelper.GetActionLanguageService(_es).Evaluate(stylesInModel.AsIObject(), "StylesInModel.allinstances->select(x|x<>self)->foreach(x|x.Delete)");
				}
				#endregion

				(elementHost1.Child as StylesInModelUserControl).SetEcoSpace(es);
			}

  }

  private void StylesInModelForm_FormClosed(object sender, FormClosedEventArgs e) {
	  global::Modlr.Logic.ModlrLogic.StylesInModelWasClosed();
  }

  internal System.Windows.FrameworkElement GetFocusedWPFElement() {
	return (this.elementHost1.Child as StylesInModelUserControl).GetFocusedWPFElement();
  }
 }
}
