/*
 * Lets the user pick a Span from a combo box bound to ehSpan and edit it in a hosted Spans
 * control, with the Span under edit held by the shared reference handle. SetEcoSpace binds rhRoot
 * and that handle to the eco space, builds Spans on the first non-null call, and queues restoring
 * the last Span saved in settings. A combo selection sets the handle's element and refreshes Spans
 * through ContentChangedRoot. FormClosing saves the selected id and tears Spans down, then
 * FormClosed frees the holder. The form also builds tree views for placed diagrams and forwards
 * queries to Spans while it exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;
using Eco.ObjectRepresentation;

using Eco.Modlr.ModelEditor.Diagrams;
using Eco.Handles;
using System.Windows.Threading;

namespace Modlr.ModelEditor
{
    public partial class SpanEditor : Form
    {
        /// <summary>
        /// Holds the reference handle whose element is the Span under edit; the combo, the buttons,
        /// closing and the Spans control all read it. It is freed and nulled in FormClosed, so
        /// nothing may use it after that.
        /// </summary>
        SpanEditorSharedHandlesHolder _SpanEditorSharedHandlesHolder;
        /// <summary>
        /// Null until the first SetEcoSpace with a non-null space, and null again after
        /// FormClosing; the forwarding methods at the end check for this.
        /// </summary>
        Spans _spans;
        const string kSelectedViewModelInEditor = "SelectedViewModelInEditor";

        #region Constructor
        public SpanEditor()
            : base()
        {
            this.DoubleBuffered = true;
            this.SuspendLayout();
            InitializeComponent();
            this.ResumeLayout();
            // Created after InitializeComponent, so designer-wired events that reach this holder
            // must not fire during construction.
            _SpanEditorSharedHandlesHolder = new SpanEditorSharedHandlesHolder();
        }

        #endregion

        private void SpanEditor_Load(object sender, EventArgs e)
        {
        }
        #region PlacedViewModel UC creator

        /// <summary>
        /// Builds a new SpansTree on each call and points the shared handle at sp, replacing
        /// whatever Span that handle held; only the zoomable grid is returned to the caller.
        /// </summary>
        public System.Windows.Media.Visual InitiateSpanTreeUCForDisplayInPlacedDiag(EcoModelLayerSpace ecoModelLayerSpace, Span sp)
        { //this is for all the treeView UC's that are created for the PlacedViewMode holding containers...
            SpansTree st = new SpansTree();
            rhRoot.EcoSpace = ecoModelLayerSpace;
            this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().EcoSpace = ecoModelLayerSpace;
            this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().SetElement(sp);
            st.SetItemSourcePrepareForPlacedViewModelDraw(this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle());
            return st.TreeZoomableGrid;
        }
        #endregion

        #region EditMode

        public void SetEcoSpace(EcoModelLayerSpace ecoModelLayerSpace) //this gets kicked off by ModlrLogic when things have been initiated...
        {
            rhRoot.EcoSpace = ecoModelLayerSpace;
            this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().EcoSpace = ecoModelLayerSpace;

            // A null space still clears both handles above, but _spans and the hosted control are
            // kept.
            if (ecoModelLayerSpace == null) return;

            SuspendLayout();

            // Only the first non-null call builds Spans; later calls just rebind the two handles.
            if (_spans == null)
            {
                _spans = new Spans(_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle());
                
                // Routing the tree's switch request through FocusSpan keeps the combo box and the
                // handle in step with the tree.
                _spans.treeViewUC.CallWhenSwitchingViewModel = (Span span) => { FocusSpan(span); };

                elementHost1.Child = _spans;
                // Queued on the display queue, so the selection is restored later, not within this
                // call.
                new Eco.Handles.DisplayQueueThis(() =>
                {
                    if (comboBox1.Items.Count > 0) comboBox1.SelectedIndex = 0;

                    //next look for setting in settings for last selectedViewModel...
                    string lastSelectedViewModel = ModlrSettings.GetSetting(kSelectedViewModelInEditor);
                    // i is an index into comboBox1 taken from ehSpan.List, which relies on the
                    // combo using ehSpan as its data source in the same order. For example, if the
                    // stored id matches the third Span, i is 2; with no match, index 0 stays
                    // selected.
                    int i = 0;
                    foreach (IElementProvider item in ehSpan.List)
                    {
                        if ((item.Element.AsObject as Span).id == lastSelectedViewModel)
                        {
                            comboBox1.SelectedIndex = i;
                            break;
                        }
                        i++;
                    }
                    // Called directly because setting SelectedIndex to the value it already has
                    // raises no event, and the handle would then stay unset.
                    comboBox1_SelectedIndexChanged(null, null);
                });
            }
            ResumeLayout();
        }

        #endregion

        #region ComboBox behaviors

        private void buttonNewSpan_Click(object sender, EventArgs e)
        {
            Span span = ModlrLogic.CreateViewModel(rhRoot.EcoSpace);
            // Flushes queued display updates so the new Span is already in comboBox1.Items before
            // the search below, which matches by element identity.
            Eco.Handles.DisplayQueue.DisplayAll();
            foreach (IElementProvider item in comboBox1.Items)
            {
                if (item.Element==span.AsIObject())
                {
                    comboBox1.SelectedItem = item;
                }
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes while ehSpan or the shared reference handle is disabled;
            // ehSpan is disabled while cbCateg_CheckedChanged rebuilds the list.
            if (!ehSpan.EffectiveEnabled || !this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().EffectiveEnabled) return;

            // With no selection (-1), neither the title nor the handle changes.
            if (comboBox1.SelectedIndex != -1)
            {
                object ob = (comboBox1.Items[comboBox1.SelectedIndex] as IElementProvider).Element.AsObject;
                // A non-Span item resets the title but leaves the handle on its previous element.
                if (ob is Span)
                {
                    this.Text = "ViewModel Editor - " + (ob as Span).PresentationName;
                    this._SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().SetElement(ob as Span);

                    if (elementHost1.Child is Spans) (elementHost1.Child as Spans).ContentChangedRoot();
                }
                else this.Text = "ViewModel Editor";
            }
        }

        #endregion

        #region Form behaviour

        private void SpanEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The selected id is stored as a model-specific setting only when the handle holds a
            // Span; SetEcoSpace reads it back under the same key.
            if (_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element != null && _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element.AsObject is Span)
            {
                ModlrSettings.SetSettingModelSpecific(kSelectedViewModelInEditor, (_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element.AsObject as Span).id);
                ModlrSettings.SaveSettings();
            }
            if (elementHost1.Child is Spans)
            {
                (elementHost1.Child as Spans).TearDown();//we don't do this on the placed Editor case because the shared SpanEditReferenceHandle lives across - cleaning afterwards is dumb in that context... bad performance...
                elementHost1.Child = null;
            }
            // Detaching the callback stops the tree from calling FocusSpan on a closing form.
            if (_spans != null && _spans.treeViewUC != null) _spans.treeViewUC.CallWhenSwitchingViewModel = null;
            _spans = null;
            // Clearing the element comes last, after the Span id has been saved and Spans torn
            // down.
            _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().SetElement(null);
        }

        private void SpanEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // ModlrLogic is notified before the host is disposed and the holder freed.
            ModlrLogic.ViewModelEditorWasClosed(this);
            elementHost1.Dispose();
            _SpanEditorSharedHandlesHolder.FreeAndNil();
            _SpanEditorSharedHandlesHolder = null;
        }
        #endregion

        #region Things that might be called outside

        /// <summary>
        /// Runs on the display queue. EnsureBindingList comes before RenderElement so the combo can
        /// be handed the matching item, and setting SelectedItem can also trigger
        /// comboBox1_SelectedIndexChanged. optionalHilite is passed to HiliteSearch; the default is
        /// an empty string.
        /// </summary>
        internal void FocusSpan(Span span, string optionalHilite = "")
        {
            new Eco.Handles.DisplayQueueThis (() =>
            { 
                if (span != null)
                { 
                    ehSpan.EnsureBindingList(); 
                    _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().SetElement(span.AsIObject()); 
                    comboBox1.SelectedItem = ehSpan.RenderElement(span.AsIObject()); 
                    if (elementHost1.Child is Spans) (elementHost1.Child as Spans).ContentChangedRoot();
                    _spans.HiliteSearch(optionalHilite);
                }
            } );
        }
        #endregion

        private void buttonActions_Click(object sender, EventArgs e)
        {
            // This and the next two buttons pass the Span under edit, or null when the handle
            // holds no Span.
            Span span = null; //we choose to pick the shown viewModel editor
            if (_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element != null) span = _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element.AsObject as Span;
            ModlrLogic.ShowActionEditor(rhRoot.EcoSpace as EcoModelLayerSpace, span, null);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Span span = null; //we choose to pick the shown viewModel editor
            if (_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element != null) span = _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element.AsObject as Span;
            ModlrLogic.ShowViewModelEditorDuplicate(span);
        }

        private void buttonActionCrossRef_Click(object sender, EventArgs e)
        { 
            Span span = null; //we choose to pick the shown viewModel editor
            if (_SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element != null) span = _SpanEditorSharedHandlesHolder.GetViewModelEditorReferenceHandle().Element.AsObject as Span;
            ModlrLogic.ShowActionCrossRef(rhRoot.EcoSpace as EcoModelLayerSpace, span);
        }

        /// <summary>
        /// Disabling the root and ehSpan first makes comboBox1_SelectedIndexChanged ignore the
        /// events raised while the list is rebuilt. Resetting DataSource to null and back makes the
        /// combo pick up the new DisplayMember. Checked gives "PresentationName : ClassName"
        /// ordered by PresentationName; unchecked gives "Name : ClassName" ordered by Name.
        /// </summary>
        private void cbCateg_CheckedChanged(object sender, EventArgs e)
        {
            ehSpan.RootHandle.Enabled = false;
            ehSpan.Enabled = false;
            if (cbCateg.Checked)
            { 
                ehSpan.Expression = @"Span.allInstances->orderby(x|x.PresentationName)"; //espan orderby with categories
                object DataSource = comboBox1.DataSource;
                comboBox1.DataSource = null;
                comboBox1.DisplayMember = "DisplayNameWithCateg";
                comboBox1.DataSource = DataSource; 
            }
            else
            {
                ehSpan.Expression = @"Span.allInstances->orderby(x|x.Name)"; //espan orderby name
                object DataSource = comboBox1.DataSource;
                comboBox1.DataSource = null;
                comboBox1.DisplayMember = "DisplayNameNoCateg";
                comboBox1.DataSource = DataSource; 
            }
            // Re-enabled in reverse order, ehSpan before its root handle.
            ehSpan.Enabled = true;
            ehSpan.RootHandle.Enabled = true;
        }

        private void SpanEditor_Activated(object sender, EventArgs e)
        {
        }

        #region Dynamic updating support
        /// <summary>
        /// Returns null when no Spans control exists, that is before the first SetEcoSpace or after
        /// closing.
        /// </summary>
        internal Eco.ViewModel.Runtime.ViewModelRTCreator ReturnLatestViewModelDefinitionIfUnderEdit(string viewModelName)
        {
            if (_spans!=null) return _spans.ReturnLatestViewModelDefinitionIfUnderEdit(viewModelName);
            return null;

        }
        #endregion

        #region Placed Diag support

        /// <summary>
        /// Returns null while no Spans control exists, as above.
        /// </summary>
        internal System.Windows.Media.Brush GetPlacingContainerArrowBrush(PlacingContainer placingContainer)
        {
            if (_spans != null) return _spans.GetPlacingContainerArrowBrush(placingContainer);
            return null;
        }

        /// <summary>
        /// Completes without doing anything when no Spans control exists.
        /// </summary>
        internal async System.Threading.Tasks.Task ConvertVMToDefaultOptOutAsync()
        {
            if (_spans != null) await _spans.ConvertVMToDefaultOptOutAsync();
        }

        #endregion
    }//end of class

}//end of namespace
