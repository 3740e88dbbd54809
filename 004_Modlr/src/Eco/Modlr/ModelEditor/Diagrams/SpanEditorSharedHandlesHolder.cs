using System;
using System.Windows.Forms;
using Eco.UmlRt;
using TelmeVan;
using Eco.Handles;
using TelmeVan;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Modlr.ModelEditor.Diagrams
{
	/// <summary>
	/// This control is intended as a holder for objects that needs to be referenced by all instances of SpanEditor_NoUI
	/// such as shared EZHandles.
	/// Because the SpanEditor_NoUI is sometimes loaded many times as the layout is rebuilt
	/// the event handlers placed on the objects in this control has to use weak event handlers to avoid memory leaks.
	/// </summary>
	public partial class SpanEditorSharedHandlesHolder : UserControl
	{
		public SpanEditorSharedHandlesHolder()
		{
			InitializeComponent();
		}

		public void FreeAndNil()
		{
			
		}
		
		/// <summary>
		/// All SpanEditor_NoUI instances share this one handle.
		/// </summary>
		public Eco.Handles.ReferenceHandle GetViewModelEditorReferenceHandle()
		{
			return rhSpan;
		}

	    /// <summary>
	    /// Computes the event-derived "SuggestedZoom" column of rhSpan from the InitialZoom tagged
	    /// value of the Span at the root. Other names and roots leave ResultElement unset.
	    /// </summary>
	    private void rhSpan_DeriveValue(object sender, DeriveEventArgs e)
	    {
	        if (e.Name == "SuggestedZoom")
	        {
	            if (e.RootElement is IObject
	                && (e.RootElement as IObject).AsObject is TelmeVan.Span)
	            {

	                // Subscribing while reading the tagged value lets the column re-derive when
	                // that value changes, for example from "150" to "200".
	                using (rhSpan.GetEcoService<IAutoSubscriptionService>().StartSubscribe(e.ValueChangeSubscriber, ""))
	                {
	                    string suggestedZoom = ((TelmeVan.Span)(e.RootElement as IObject).AsObject).GetTaggedValue(EcoTaggedValues.InitialZoom.Tag);
	                    int zoom;
	                    // A missing or non-integer tag produces no result, so the column has no
	                    // value.
	                    if (Int32.TryParse(suggestedZoom, out zoom))
	                    {
	                        e.ResultElement = rhSpan.GetEcoService<IVariableFactoryService>().CreateConstant(zoom.ToString());
	                    }
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Writes an edited zoom back to the InitialZoom tag. Text that does not parse as an
	    /// integer is ignored and the tag stays unchanged.
	    /// </summary>
	    private void rhSpan_ReverseDeriveValue(object sender, ReverseDeriveEventArgs e)
	    {
	        if (e.Name == "SuggestedZoom")
	        {
	            int suggested;
	            if (Int32.TryParse(e.Value as string, out suggested))
	            {
	                if (e.RootElement is IObject
	                    && (e.RootElement as IObject).AsObject is TelmeVan.Span)
	                {
	                    ((TelmeVan.Span)(e.RootElement as IObject).AsObject).SetTaggedValue(EcoTaggedValues.InitialZoom.Tag, suggested.ToString());
	                }
	            }
	        }
	    }

	    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
	}
}
