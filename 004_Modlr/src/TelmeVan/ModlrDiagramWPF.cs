// A plain stand-in for the diagram renderer's bitmap export (a renderer: the state diagrams are drawn by
// the diagram surface, whose source is not here); it gives a blank bitmap and draws nothing.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelmeVan
{
	public static class ModlrDiagramWPF
	{
		/// <summary>The diagram as a bitmap: a blank one pixel image here.</summary>
		public static RenderTargetBitmap RenderToTargetBitmap(AbstractDiagram diagram, ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams es)
		{
			return new RenderTargetBitmap(1, 1, 96, 96, PixelFormats.Pbgra32);
		}
	}
}
