// A plain stand-in for the renderer's ViaPointWidget (the drawn leg of a line from one via point to
// the next; the line's shapes carry it as DataContext). It holds the via point and the render
// that drew it and does the leg's model work (squaring the line); it draws nothing of its own.
using Modlr.Logic;

namespace TelmeVan
{
	public class ViaPointWidget
	{
		private readonly BaseViaPoint _viaPoint;
		private readonly ModlrDiagramRender _modlrDiagramRender;

		public ViaPointWidget(BaseViaPoint viaPoint, ModlrDiagramRender modlrDiagramRender)
		{
			_viaPoint = viaPoint;
			_modlrDiagramRender = modlrDiagramRender;
		}

		public BaseViaPoint ViaPoint { get { return _viaPoint; } }

		/// <summary>True while the line is drawn highlighted (its label or leg has the focus).</summary>
		public bool LineFocused { get; private set; }

		public void FocusLine(bool focused)
		{
			LineFocused = focused;
		}

		/// <summary>The leg from this via point to the next is drawn square (LegDraw.kSquare).</summary>
		public bool IsSquare()
		{
			return _viaPoint.NextLegDrawKind == (int)LegDraw.kSquare;
		}

		/// <summary>Every leg of the line this via point is on is drawn square.</summary>
		public void SquareTheLine()
		{
			for (BaseViaPoint vp = FirstOfLine(); vp != null; vp = vp.next)
				if (vp.next != null)
					vp.NextLegDrawKind = (int)LegDraw.kSquare;
		}

		/// <summary>Every leg of the line this via point is on is drawn free again.</summary>
		public void UnSquareTheLine()
		{
			BaseViaPoint first = FirstOfLine();
			if (first is RootedPoint)
				LinesCleanupLayout.Unsquare(first as RootedPoint);
			else
				for (BaseViaPoint vp = first; vp != null; vp = vp.next)
					vp.NextLegDrawKind = (int)LegDraw.kFree;
		}

		private BaseViaPoint FirstOfLine()
		{
			BaseViaPoint vp = _viaPoint;
			while (vp.prev != null)
				vp = vp.prev;
			return vp;
		}
	}
}
