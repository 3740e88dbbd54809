/*
 * Hosts a view model inside a WPF control and tells it which layout element is selected by setting
 * OCL variables. The constructor links the hosted control to the current EcoSpace and names the
 * view model. UpdateView is then called for each selection. Every call sets all four variables, so
 * values from an earlier selection are cleared.
 */
using System;
using System.Windows;
using Eco.Collections;
using Eco.ViewModel;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.ViewModel.WPF;
using TelmeVan;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Eco.Modlr.ModelEditor.Diagrams {
    public partial class SimplifiedViewModelEditToolsUC : System.Windows.Controls.UserControl {
        public SimplifiedViewModelEditToolsUC() {
            InitializeComponent();
            TheViewModelWPFUserControl.SetEcoSpace(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace());
            TheViewModelWPFUserControl.ViewModelName = "SimplifiedViewModelEditTools";
        }


        internal void UpdateView(Span currentSpan, object theobject) {

            // Replaces a diagram element provider with its underlying model object, so that the
            // type checks below see the model type.
            if (theobject is IElementProvider) theobject = (theobject as IElementProvider).Element.AsObject;

            // The span is always the root object, whatever was selected.
            TheViewModelWPFUserControl.RootObject = currentSpan;
            Column acol = null;
            PlacingContainer apc = null;
            PlacingContainer apar = null;

            SpanNestingBase selitem = currentSpan;
            // Only a column or a placing container sets the variables. Any other object, including
            // a span nesting, leaves all four variables null.
            if (theobject is SpanNestingBase) {
                selitem = theobject as SpanNestingBase;
            } else if (theobject is Column) {
                acol = theobject as Column;
                // A column's placing container may be null. That null decides the column branch
                // below.
                apar = acol.PlacingContainer;
            } else if (theobject is PlacingContainer) {
                apc = theobject as PlacingContainer;
                apar = apc.Parent;
            }
            if (apc != null) {
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vPc", apc);
            } else {
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vPc", null);
            }
            if (apar != null) {
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vPcParent", apar);
            } else {
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vPcParent", null);
            }
            // A column without a placing container goes into vColInGrid, with vColInPC null. A
            // column inside a placing container goes into vColInPC, with vColInGrid null. With no
            // column, both are null.
            if (acol != null)
                if (apar == null) {
                    TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInPC", null);
                    TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInGrid", acol);
                } else {
                    TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInPC", acol);
                    TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInGrid", null);
                }
            else {
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInPC", null);
                TheViewModelWPFUserControl.ViewModel.SetOclVariableValueFromName("vColInGrid", null);
            }
        }

    }
}
