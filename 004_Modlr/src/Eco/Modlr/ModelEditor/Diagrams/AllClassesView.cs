// Plain stand-in for the expression analysis view (a renderer whose source is not here): it holds the
// view model and the OCL context it was asked to consider; it draws nothing of its own.
using System.Windows.Controls;
using Modlr.ModelEditor.Wrappers;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Diagrams
{
	public class AllClassesView : UserControl
	{
		public Span Span { get; private set; }
		public StaticContextProviderForClass Context { get; private set; }

		/// <summary>Takes the expressions of span, evaluated in context, as what the view shows.</summary>
		public void ConsiderAllExpressionsOfSpan(Span span, StaticContextProviderForClass context)
		{
			Span = span;
			Context = context;
		}

		/// <summary>Draws the view again (nothing to draw here).</summary>
		public void Refresh()
		{
		}

		/// <summary>Per view-model column id, the ids of the model things its expression uses as drawn: none, the view drawing nothing.</summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> ViewModelColumnsIdWithListOfModelThingsIDs
		{
			get { return new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>(); }
		}
	}
}
