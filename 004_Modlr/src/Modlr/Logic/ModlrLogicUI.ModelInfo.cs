using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Modlr.Logic;

/// <summary>
/// ModlrLogic's rendering helpers for the model info export (LogicModelMeta): drawing a visual into
/// a bitmap on its dispatcher, and letting WPF finish its layout and drawing first.
/// </summary>
public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		/// <summary>Draws the visual into the bitmap now, on the dispatcher (at render priority, after pending layout).</summary>
		public static void RenderNOW(Dispatcher dispatcher, RenderTargetBitmap bmp, Visual visual)
		{
			dispatcher.Invoke(DispatcherPriority.Render, new Action(() => bmp.Render(visual)));
		}

		/// <summary>Lets the dispatcher of the calling thread process everything down to rendering.</summary>
		public static void WPFForceRedraw()
		{
			Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
		}
	}
}
