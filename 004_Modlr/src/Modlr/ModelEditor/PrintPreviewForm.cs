using System.Drawing.Printing;
using System.Windows.Forms;
using ModlrExtendedModelLayer;

namespace Modlr.ModelEditor
{
	/// <summary>
	/// The print preview of the model's diagrams. The diagram drawing (ModlrWPFDisplay's renderer) is not
	/// in this build, so this plain stand-in previews an empty document for the space it is given.
	/// </summary>
	public class PrintPreviewForm : PrintPreviewDialog
	{
		private readonly EcoModelLayerSpace_WithDiagrams _es;

		public PrintPreviewForm(EcoModelLayerSpace_WithDiagrams es)
		{
			_es = es;
			Document = new PrintDocument();
		}
	}
}
