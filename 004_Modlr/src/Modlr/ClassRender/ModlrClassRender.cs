// A plain stand-in for the class renderer ModlrClassRender (it draws a class with its supers, subs
// and linked classes, ClassPurpouse/LinePurpouse, and the cross-reference links to the diagrams the
// class is placed on). It holds the shown element, the space and the size it is given; it draws
// nothing of its own.
using System;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;

namespace Modlr.ClassRender
{
	public class ModlrClassRender : Canvas
	{
		/// <summary>A click on a cross-reference link: Clicked is the diagram (or element) it names.</summary>
		public class OnCrossRefLinkClickEventArgs : EventArgs
		{
			public object Clicked;
		}

		public event EventHandler<OnCrossRefLinkClickEventArgs> OnCrossRefLinkClick;

		public EcoModelLayerSpace EcoSpace { get; private set; }
		public IObject Shown { get; private set; }
		public bool ShowCrossrefLinks { get; set; } = true;

		public void Render(EcoModelLayerSpace es, IObject shown, double width, double height)
		{
			EcoSpace = es;
			Shown = shown;
			Resize(width, height);
		}

		public void Resize(double width, double height)
		{
			if (width > 0)
				Width = width;
			if (height > 0)
				Height = height;
		}
	}
}
