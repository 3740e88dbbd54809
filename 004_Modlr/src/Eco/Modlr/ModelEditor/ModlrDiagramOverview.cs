// A plain stand-in for the renderer's diagram overview ModlrDiagramOverview (the panel of diagram
// thumbnails, one ModlrOverviewDiagram each, that the diagram surface shows as its overview). It
// holds the surface its thumbnails take their pictures from; it draws nothing of its own.
using System.Windows.Controls;
using TelmeVan;

namespace Eco.Modlr.ModelEditor
{
	public class ModlrDiagramOverview : UserControl
	{
		internal readonly ModlrWPFDisplay _modlrWPFDisplay;

		public ModlrDiagramOverview(ModlrWPFDisplay modlrWPFDisplay)
		{
			_modlrWPFDisplay = modlrWPFDisplay;
		}
	}
}
