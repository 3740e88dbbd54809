/*
 * Builds a WPF toolbar for a model diagram editor and turns its clicks into numbered commands. The
 * constructor fills the parent panel with buttons, four group panels and a diagram combo box. Most
 * clicks go through DoCommand, which raises OnCommand with an integer id. UpdateButtons and the
 * constructor use DoCommandEnabled to ask the same subscriber whether a command is enabled. The
 * SetUpFor_ methods show or hide the group panels for the current diagram kind and reselect the
 * combo row, while InitDiagramCombo mutes the combo's change event during that reselect. Every
 * handler added through _cleanUpAction is removed again by CleanForFree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Eco.Modlr.ModelEditor;
using System.Windows;
using System.Windows.Controls;

namespace Modlr.ModelEditor
{
    /// <summary>
    /// Owns the toolbar controls it creates and knows nothing about diagrams beyond what SetUpFor_
    /// callers pass in. All editing actions are sent out through OnCommand, so the host decides
    /// what each command id does.
    /// </summary>
    public class ModlrToolbuttons
    {
        /// <summary>
        /// Group panels whose Visibility the SetUpFor_ methods switch: class-diagram tools,
        /// state-diagram tools, the zoom pair (hidden only for auto class and overview views) and
        /// the always-visible editor buttons.
        /// </summary>
        StackPanel _sp_Buttons_class, _sp_Buttons_common, _sp_Buttons_common_allbutAuto, _sp_Buttons_state;
        System.Windows.Controls.ComboBox _diagramcombo;
        /// <summary>
        /// Lists every diagram for the combo; its root handle receives the current space only
        /// inside InitDiagramCombo.
        /// </summary>
        Eco.Handles.ExpressionHandle _diagramsExpressionHandle;
        Eco.Handles.ReferenceHandle _rootHandle;
        System.Windows.Controls.Button _buttonCode;
        System.Windows.Controls.Primitives.ToggleButton _buttonAssociation;
        System.Windows.Controls.Primitives.ToggleButton _buttonInheritence;
        System.Windows.Controls.Primitives.ToggleButton _buttonAssClassCon;
        System.Windows.Controls.Primitives.ToggleButton _buttonTransition;
        System.Windows.Controls.Button _buttonJumpToClass;
        System.Windows.Controls.Button _buttonOpenReferenceDiag1;
        System.Windows.Controls.Button _buttonOpenReferenceDiag2;
        System.Windows.Controls.Button _buttonOpenViewModels;
        System.Windows.Controls.Button _buttonOpenViewModelLiveEdit;
        System.Windows.Controls.Button _buttonOpenStyleEdit;
        System.Windows.Controls.Button _buttonOpenActionsEditor;
        System.Windows.Controls.Button _buttonCheckModel;
        System.Windows.Controls.Button _buttonEAInfo;
        System.Windows.Controls.Button _buttonCloudForm;
        System.Windows.Controls.Button _buttonAccessGroups;
        System.Windows.Controls.Primitives.ToggleButton _buttonNorviRenStart;
        /// <summary>
        /// Pixel size of every icon canvas and icon grid, and the width of the check-model layers.
        /// </summary>
        const int buttonsize = 35;
        /// <summary>
        /// Brush resources loaded from the assembly's Buttons.Brush.xaml; GetBrushContent reads
        /// from it, so the Source must be set before the first button is built.
        /// </summary>
        System.Windows.ResourceDictionary _myresourcedictionary;

        /// <summary>
        /// Called after a diagram switch and by the host to drop any active drag-out mode (all four
        /// toggles unchecked) and to re-ask the host whether command 8225 may run now.
        /// </summary>
        public void UpdateButtons()
        {
            _buttonAssociation.IsChecked = false;
            _buttonInheritence.IsChecked = false;
            _buttonAssClassCon.IsChecked = false;
            _buttonTransition.IsChecked = false;
            // The code button exists only in one branch of the constructor, so it may be null
            // here.
            if (_buttonCode != null)
                _buttonCode.IsEnabled = DoCommandEnabled(8225);
        }

        /// <summary>
        /// Single channel for both execution and enabled-queries; subscribers tell the two apart by
        /// ModlrCommandEventArgs.IsExecute.
        /// </summary>
        public event OnCommandDelegate OnCommand;
        /// <summary>
        /// Receives the newly selected combo item, which is a row of the expression handle rather
        /// than the diagram object itself.
        /// </summary>
        public event OneParamDelegate<object> OnDiagramComboChanged;

        /// <summary>
        /// True only while InitDiagramCombo changes the selection, so code-driven selections are
        /// not reported back as user choices.
        /// </summary>
        bool _comboUpdatedByCode;
        private void _diagramcombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Without this guard, selecting the current diagram's row during set-up would raise
            // OnDiagramComboChanged and could make the host switch diagrams again.
            if (_comboUpdatedByCode)
                return;
            // Only the first added item is forwarded; a selection change that only removes items
            // raises nothing.
            if (e.AddedItems.Count > 0)
                if (OnDiagramComboChanged != null)
                    OnDiagramComboChanged(e.AddedItems[0]);
        }

        /// <summary>
        /// Unsubscribe actions, one per handler hooked up through it; CleanForFree runs them all.
        /// </summary>
        List<Action> _cleanUpAction = new List<Action>();
        /// <summary>
        /// The order in which panels are added to parent.Children fixes their left-to-right
        /// position in the horizontal toolbar. Group panels are added empty and filled later, so
        /// buttons added to them afterwards still appear at the panel's fixed position, before the
        /// combo box.
        /// </summary>
        public ModlrToolbuttons(StackPanel parent)
        {
            {
                _myresourcedictionary = new System.Windows.ResourceDictionary();
                // Pack-style relative URI of the form /AssemblyName;component/path, so the XAML is
                // resolved from this assembly's own resources whatever the assembly is named.
                _myresourcedictionary.Source = new Uri("/" + GetType().Assembly.GetName().Name + ";component/Diagrams/Buttons.Brush.xaml", UriKind.RelativeOrAbsolute);

                // Makes the toolbar lay out horizontally regardless of how the caller configured
                // the panel.
                parent.Orientation = System.Windows.Controls.Orientation.Horizontal;

                _buttonNorviRenStart = new System.Windows.Controls.Primitives.ToggleButton();
                _buttonNorviRenStart.Content = new System.Windows.Controls.TextBlock() { Text = "Start!", Foreground = new System.Windows.Media.SolidColorBrush() { Color = System.Windows.Media.Colors.LimeGreen }, FontWeight = System.Windows.FontWeights.Black };
                // The lambda is kept in a variable so the very same delegate instance can be
                // detached in the cleanup action. IsChecked is nullable, but a two-state toggle
                // holds true or false after a click, so .Value reflects the new toggle state.
                System.Windows.RoutedEventHandler lambdastart = (s, e) => { Modlr.Logic.ModlrLogic.ShowNorviRenStartPanel(_buttonNorviRenStart.IsChecked.Value); };
                _buttonNorviRenStart.Click += lambdastart;
                _cleanUpAction.Add(() => _buttonNorviRenStart.Click -= lambdastart);
                _buttonNorviRenStart.ToolTip = "Easy wiki access and interaction";
                parent.Children.Add(_buttonNorviRenStart);

                // When this flag is set no code button is created and _buttonCode stays null,
                // which UpdateButtons checks for.
                if (!Logic.ModlrLogic.IsGaffr)
                {
                    _buttonCode = new System.Windows.Controls.Button();
                    _buttonCode.Content = GetBrushContent("CodeGenBrush");
                    _buttonCode.Click += new System.Windows.RoutedEventHandler(buttonCode_Click);
                    _cleanUpAction.Add(() => _buttonCode.Click -= new System.Windows.RoutedEventHandler(buttonCode_Click));
                    // No subscriber can be attached while the constructor runs, so
                    // DoCommandEnabled returns false here and the button starts disabled until
                    // UpdateButtons re-queries it.
                    _buttonCode.IsEnabled = DoCommandEnabled(8225);
                    _buttonCode.IsEnabledChanged += new System.Windows.DependencyPropertyChangedEventHandler(_buttonCode_IsEnabledChanged);
                    _buttonCode.ToolTip = "Updates the class.eco.<lang> files for modified classes - press ctrl to Regenerate all files";

                    // Right-click menu on the code button: the first item raises command 8227
                    // through M1_Click, the second calls the unused-file clean-up through
                    // M2_Click.
                    var cm = new System.Windows.Controls.ContextMenu();
                    var MenuItemRegenerateCode = new System.Windows.Controls.MenuItem() { Header = "Re-generate ALL code - even if checksums agree" };
                    var MenuItemCleanupSpan = new System.Windows.Controls.MenuItem() { Header = "Clean-up/delete span and ecodiag files no longer used by your model" };
                    MenuItemRegenerateCode.Click += M1_Click;
                    MenuItemCleanupSpan.Click += M2_Click;
                    cm.Items.Add(MenuItemRegenerateCode);
                    cm.Items.Add(MenuItemCleanupSpan);
                    _buttonCode.ContextMenu = cm;
                    parent.Children.Add(_buttonCode);
                }

                // Run, previous and next sit directly in the toolbar, outside the group panels, so
                // the SetUpFor_ methods never hide them.
                System.Windows.Controls.Button buttonRun = new System.Windows.Controls.Button();
                buttonRun.Content = GetBrushContent("Prototype");
                buttonRun.Click += new System.Windows.RoutedEventHandler(buttonRun_Click);
                _cleanUpAction.Add(() => buttonRun.Click -= new System.Windows.RoutedEventHandler(buttonRun_Click));
                buttonRun.ToolTip = "Prototype and test your model.\nUse this for prototyping, check your model for errors etc.";
                parent.Children.Add(buttonRun);

                System.Windows.Controls.Button buttonPrev = new System.Windows.Controls.Button();
                buttonPrev.Content = GetBrushContent("Back");
                buttonPrev.Click += new System.Windows.RoutedEventHandler(buttonPrev_Click);
                _cleanUpAction.Add(() => buttonPrev.Click -= new System.Windows.RoutedEventHandler(buttonPrev_Click));
                buttonPrev.ToolTip = "Shows the previous shown diagram.\nThis may be a state diagram or class diagram.";
                parent.Children.Add(buttonPrev);

                System.Windows.Controls.Button buttonNext = new System.Windows.Controls.Button();
                buttonNext.Content = GetBrushContent("Forward");
                buttonNext.Click += new System.Windows.RoutedEventHandler(buttonNext_Click);
                _cleanUpAction.Add(() => buttonNext.Click -= new System.Windows.RoutedEventHandler(buttonNext_Click));
                parent.Children.Add(buttonNext);
                buttonNext.ToolTip = "Shows the next diagram in the shown diagram list.\nThis may be a state diagram or class diagram.";

                // Class-diagram group; SetUpFor_Diagram shows it and SetUpFor_StateDiagram and
                // SetUpFor_AutoClass hide it.
                _sp_Buttons_class = new System.Windows.Controls.StackPanel();
                _sp_Buttons_class.Orientation = System.Windows.Controls.Orientation.Horizontal;
                parent.Children.Add(_sp_Buttons_class);

                _buttonAssociation = new System.Windows.Controls.Primitives.ToggleButton();
                _buttonAssociation.Content = GetBrushContent("Association");
                _buttonAssociation.Click += new System.Windows.RoutedEventHandler(buttonAssociation_Click);
                _cleanUpAction.Add(() => _buttonAssociation.Click -= new System.Windows.RoutedEventHandler(buttonAssociation_Click));
                _sp_Buttons_class.Children.Add(_buttonAssociation);
                _buttonAssociation.ToolTip = "'Drag out new association mode'.\nPress esc to exit this mode before finding two classes to associate";

                _buttonInheritence = new System.Windows.Controls.Primitives.ToggleButton();
                _buttonInheritence.Content = GetBrushContent("Inheritence");
                _buttonInheritence.Click += new System.Windows.RoutedEventHandler(buttonInheritence_Click);
                _cleanUpAction.Add(() => _buttonInheritence.Click -= new System.Windows.RoutedEventHandler(buttonInheritence_Click));
                _sp_Buttons_class.Children.Add(_buttonInheritence);
                _buttonInheritence.ToolTip = "'Drag out new generalization mode'.\nPress esc to exit this mode before finding two classes to associate";

                _buttonAssClassCon = new System.Windows.Controls.Primitives.ToggleButton();
                _buttonAssClassCon.Content = GetBrushContent("AssociationClass");
                _buttonAssClassCon.Click += new System.Windows.RoutedEventHandler(buttonAssClassCon_Click);
                _cleanUpAction.Add(() => _buttonAssClassCon.Click -= new System.Windows.RoutedEventHandler(buttonAssClassCon_Click));
                _sp_Buttons_class.Children.Add(_buttonAssClassCon);
                _buttonAssClassCon.ToolTip = "'Drag out new association class connection mode'.\nPress esc to exit this mode before finding a class and a relation to give the association class";

                // State-diagram group; it is created here but filled further down with the
                // transition, jump-to-class and second reference-window buttons.
                _sp_Buttons_state = new System.Windows.Controls.StackPanel();
                _sp_Buttons_state.Orientation = System.Windows.Controls.Orientation.Horizontal;
                parent.Children.Add(_sp_Buttons_state);

                // Holds only the zoom buttons, which are shown for class and state diagrams and
                // hidden in auto class and overview views.
                _sp_Buttons_common_allbutAuto = new System.Windows.Controls.StackPanel();
                _sp_Buttons_common_allbutAuto.Orientation = System.Windows.Controls.Orientation.Horizontal;
                parent.Children.Add(_sp_Buttons_common_allbutAuto);

                // A RepeatButton keeps raising Click while held; with Interval 300 the zoom
                // command is repeated about every 300 ms, so holding the button zooms
                // continuously.
                System.Windows.Controls.Primitives.RepeatButton buttonZoomIn = new System.Windows.Controls.Primitives.RepeatButton();
                buttonZoomIn.Interval = 300;
                buttonZoomIn.Click += new System.Windows.RoutedEventHandler(buttonZoomIn_Click);
                _cleanUpAction.Add(() => buttonZoomIn.Click -= new System.Windows.RoutedEventHandler(buttonZoomIn_Click));
                buttonZoomIn.Content = GetBrushContent("ZoomIn");
                System.Windows.Controls.Primitives.RepeatButton buttonZoomOut = new System.Windows.Controls.Primitives.RepeatButton();
                buttonZoomOut.Interval = 300;
                buttonZoomOut.Click += new System.Windows.RoutedEventHandler(buttonZoomOut_Click);
                _cleanUpAction.Add(() => buttonZoomOut.Click -= new System.Windows.RoutedEventHandler(buttonZoomOut_Click));
                buttonZoomOut.Content = GetBrushContent("ZoomOut");
                _sp_Buttons_common_allbutAuto.Children.Add(buttonZoomIn);
                _sp_Buttons_common_allbutAuto.Children.Add(buttonZoomOut);

                // Common editor group, added before the combo box, so its buttons end up left of
                // the combo even though most are added after it.
                _sp_Buttons_common = new System.Windows.Controls.StackPanel();
                _sp_Buttons_common.Orientation = System.Windows.Controls.Orientation.Horizontal;
                parent.Children.Add(_sp_Buttons_common);

                // Built here but placed in the state group, even though it is created after the
                // class tools.
                _buttonTransition = new System.Windows.Controls.Primitives.ToggleButton();
                _buttonTransition.Content = GetBrushContent("Transition");
                _buttonTransition.Click += new System.Windows.RoutedEventHandler(buttonTransition_Click);
                _cleanUpAction.Add(() => _buttonTransition.Click -= new System.Windows.RoutedEventHandler(buttonTransition_Click));
                _sp_Buttons_state.Children.Add(_buttonTransition);
                _buttonTransition.ToolTip = "'Drag out new transition mode'.\nPress esc to exit this mode before finding two states to connect.";

                _buttonJumpToClass = new System.Windows.Controls.Button();
                _buttonJumpToClass.Content = GetBrushContent("Classes");
                _buttonJumpToClass.Click += new System.Windows.RoutedEventHandler(_buttonJumpToClass_Click);
                _cleanUpAction.Add(() => _buttonJumpToClass.Click -= new System.Windows.RoutedEventHandler(_buttonJumpToClass_Click));
                _buttonJumpToClass.ToolTip = "Auto class diagram for the owning class is shown";
                _sp_Buttons_state.Children.Add(_buttonJumpToClass);

                // Two reference-window buttons share one handler and one command; one sits in the
                // class group and one in the state group, so a reference button is visible
                // whichever group is shown.
                _buttonOpenReferenceDiag1 = new System.Windows.Controls.Button();
                _buttonOpenReferenceDiag1.Content = GetBrushContent("RefWindow");
                _buttonOpenReferenceDiag1.Click += new System.Windows.RoutedEventHandler(_buttonOpenReferenceDiagClick);
                _cleanUpAction.Add(() => _buttonOpenReferenceDiag1.Click -= new System.Windows.RoutedEventHandler(_buttonOpenReferenceDiagClick));
                _buttonOpenReferenceDiag1.ToolTip = "Diagram is shown in a reference window.";
                _sp_Buttons_class.Children.Add(_buttonOpenReferenceDiag1);

                _buttonOpenReferenceDiag2 = new System.Windows.Controls.Button();
                _buttonOpenReferenceDiag2.Content = GetBrushContent("RefWindow");
                _buttonOpenReferenceDiag2.Click += new System.Windows.RoutedEventHandler(_buttonOpenReferenceDiagClick);
                _cleanUpAction.Add(() => _buttonOpenReferenceDiag2.Click -= new System.Windows.RoutedEventHandler(_buttonOpenReferenceDiagClick));
                _buttonOpenReferenceDiag2.ToolTip = "Diagram is shown in a reference window.";
                _sp_Buttons_state.Children.Add(_buttonOpenReferenceDiag2);

                // The combo is bound to this handle, so the diagram list tracks the space the root
                // handle currently points at.
                _diagramsExpressionHandle = new Eco.Handles.ExpressionHandle();
                _rootHandle = new Eco.Handles.ReferenceHandle();
                // Gives the root handle the space type that the OCL expression and columns are
                // typed against before InitDiagramCombo assigns an actual space.
                _rootHandle.EcoSpaceType = typeof(ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams);
                _diagramsExpressionHandle.RootHandle = _rootHandle;
                // Lists every AbstractDiagram instance sorted by PresentationName. Column "Name"
                // is the display text and column "magic" is the diagram object itself, which the
                // combo uses as SelectedValue.
                _diagramsExpressionHandle.Expression = "AbstractDiagram.allinstances->orderby(PresentationName)";
                _diagramsExpressionHandle.Columns.Add(new Eco.Handles.OclColumn());
                _diagramsExpressionHandle.Columns[0].Name = "Name";
                _diagramsExpressionHandle.Columns[0].Expression = "PresentationName.asstring";
                _diagramsExpressionHandle.Columns.Add(new Eco.Handles.OclColumn());
                _diagramsExpressionHandle.Columns[1].Name = "magic";
                _diagramsExpressionHandle.Columns[1].Expression = "self";
                // Adds a row whose element is null to the list; its Name column shows
                // "-Overview-", and InitDiagramCombo selects that row when no diagram matches.
                _diagramsExpressionHandle.NullRowMode = Eco.Handles.NullRowMode.AsNullRow;
                _diagramsExpressionHandle.Columns[0].NullElementRepresentation = "-Overview-";

                // Fixed 200-pixel width; DisplayMemberPath and SelectedValuePath refer to the
                // column names defined on the handle above.
                _diagramcombo = new System.Windows.Controls.ComboBox();
                parent.Children.Add(_diagramcombo);
                _diagramcombo.Width = 200;
                _diagramcombo.DisplayMemberPath = "Name";
                _diagramcombo.SelectedValuePath = "magic";
                _diagramcombo.ItemsSource = _diagramsExpressionHandle;
                _diagramcombo.ToolTip = "All the available diagrams in this model.";
                _diagramcombo.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(_diagramcombo_SelectionChanged);
                _cleanUpAction.Add(() => _diagramcombo.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(_diagramcombo_SelectionChanged));
                // Copies the transition toggle's current background to the whole toolbar; it must
                // run after that toggle is created.
                parent.Background = _buttonTransition.Background;

                _buttonOpenViewModels = new System.Windows.Controls.Button();
                _buttonOpenViewModels.Content = GetBrushContent("ViewModel");
                _buttonOpenViewModels.Click += new System.Windows.RoutedEventHandler(_buttonOpenViewModels_Click);
                _cleanUpAction.Add(() => _buttonOpenViewModels.Click -= new System.Windows.RoutedEventHandler(_buttonOpenViewModels_Click));
                _buttonOpenViewModels.ToolTip = "ViewModel-editor...";
                _sp_Buttons_common.Children.Add(_buttonOpenViewModels);

                _buttonOpenViewModelLiveEdit = new System.Windows.Controls.Button();
                _buttonOpenViewModelLiveEdit.Content = GetBrushContent("ViewModelLiveEdit");
                _buttonOpenViewModelLiveEdit.Click += new System.Windows.RoutedEventHandler(_buttonOpenViewModelLiveEdit_Click);
                _cleanUpAction.Add(() => _buttonOpenViewModelLiveEdit.Click -= new System.Windows.RoutedEventHandler(_buttonOpenViewModelLiveEdit_Click));
                _buttonOpenViewModelLiveEdit.ToolTip = "Turnkey Live-editor...";
                _sp_Buttons_common.Children.Add(_buttonOpenViewModelLiveEdit);

                _buttonOpenStyleEdit = new System.Windows.Controls.Button();
                _buttonOpenStyleEdit.Content = GetBrushContent("Styles");
                _buttonOpenStyleEdit.Click += new System.Windows.RoutedEventHandler(_buttonOpenStyleEdit_Click);
                _cleanUpAction.Add(() => _buttonOpenStyleEdit.Click -= new System.Windows.RoutedEventHandler(_buttonOpenStyleEdit_Click));
                _buttonOpenStyleEdit.ToolTip = "Styles...";
                _sp_Buttons_common.Children.Add(_buttonOpenStyleEdit);

                _buttonOpenActionsEditor = new System.Windows.Controls.Button();
                _buttonOpenActionsEditor.Content = GetBrushContent("ActionsBrush");
                _buttonOpenActionsEditor.Click += new System.Windows.RoutedEventHandler(_buttonOpenActionsEditor_Click);
                _cleanUpAction.Add(() => _buttonOpenActionsEditor.Click -= new System.Windows.RoutedEventHandler(_buttonOpenActionsEditor_Click));
                _buttonOpenActionsEditor.ToolTip = "Actions-editor...";
                _sp_Buttons_common.Children.Add(_buttonOpenActionsEditor);

                _buttonAccessGroups = new System.Windows.Controls.Button();
                _buttonAccessGroups.Content = GetBrushContent("AccessGroupBrush");
                _buttonAccessGroups.Click += new RoutedEventHandler(_buttonOpenAccessGroups_Click);
                _cleanUpAction.Add(() => _buttonAccessGroups.Click -= new RoutedEventHandler(_buttonOpenAccessGroups_Click));
                _buttonAccessGroups.ToolTip = "AccessGroups-editor...";
                _sp_Buttons_common.Children.Add(_buttonAccessGroups);


                // Must run after _sp_Buttons_common exists, because the check button is added to
                // it; its position fixes the check button between the access-groups and info
                // buttons.
                HandleCheckModelButton();

                _buttonEAInfo = new System.Windows.Controls.Button();
                _buttonEAInfo.Content = GetBrushContent("EABrush");
                _buttonEAInfo.Click += new System.Windows.RoutedEventHandler(_buttonEAInfo_Click);
                _cleanUpAction.Add(() => _buttonEAInfo.Click -= new System.Windows.RoutedEventHandler(_buttonEAInfo_Click));
                _buttonEAInfo.ToolTip = "Enterprise Architect Information window";
                _sp_Buttons_common.Children.Add(_buttonEAInfo);

                _buttonCloudForm = new Button();
                _buttonCloudForm.Content = GetBrushContent("CloudBrush");
                _buttonCloudForm.Click += _buttonCloudForm_Click;
                _cleanUpAction.Add(() => _buttonCloudForm.Click -= _buttonCloudForm_Click);
            }
            // Sits outside the inner block only by scope; it still runs in the constructor before
            // it returns.
            _buttonCloudForm.ToolTip = "Cloud connection - Portal.NorviRen.net and NorviRenServer";
            _sp_Buttons_common.Children.Add(_buttonCloudForm);
        }

        /// <summary>
        /// Context-menu item on the code button that deletes leftover files directly, without going
        /// through OnCommand.
        /// </summary>
        private void M2_Click(object sender, RoutedEventArgs e)
        {
            Logic.ModlrLogic.CleanUpUnusedFiles();
        }

        /// <summary>
        /// Context-menu item that raises command 8227 so the host can regenerate all code.
        /// </summary>
        private void M1_Click(object sender, RoutedEventArgs e)
        {
            DoCommand(8227);
        }

        /// <summary>
        /// Builds a check button whose face stacks three layers: the no-errors icon, the
        /// with-errors icon and a busy animation. Each layer's Visibility is bound to a property of
        /// the index model info object, so the object decides which layer shows.
        /// </summary>
        private void HandleCheckModelButton()
        {
            _buttonCheckModel = new System.Windows.Controls.Button();
            var sp = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            var gr = new System.Windows.Controls.Grid();
            // The as-cast yields null if the brush content is not a Canvas; GetBrushContent always
            // returns a Canvas, so the layer is added.
            gr.Children.Add(GetBrushContent("CheckModelBrush") as System.Windows.Controls.Canvas);
            gr.Width = 35;
            sp.Children.Add(gr);
            // A Binding with only a path resolves against the inherited DataContext, which is set
            // on the button at the end of this method and flows down to these grids.
            System.Windows.Data.Binding bi = new System.Windows.Data.Binding("IsHasNoErrorsVisible");
            gr.SetBinding(Grid.VisibilityProperty, bi);

            var gr2 = new System.Windows.Controls.Grid();
            var b = GetBrushContent("CheckModelBrushWithError") as System.Windows.Controls.Canvas;
            gr2.Children.Add(b);
            sp.Children.Add(gr2);
            System.Windows.Data.Binding bi2 = new System.Windows.Data.Binding("IsHasErrorsVisible");
            gr2.SetBinding(Grid.VisibilityProperty, bi2);

            // Busy-animation layer sized like the icons and shown only while IsWorkingVisible says
            // so.
            NorviRen.WPF.BusyAnimation ba = new NorviRen.WPF.BusyAnimation();
            ba.Width = 35;
            ba.Height = 35;
            // Scales the animation to 18 percent of its drawn size; a RenderTransform does not
            // change layout, so the layer still takes its 35 by 35 slot.
            ba.RenderTransform = new System.Windows.Media.ScaleTransform(0.18, 0.18);
            System.Windows.Data.Binding bi3 = new System.Windows.Data.Binding("IsWorkingVisible");
            ba.SetBinding(NorviRen.WPF.BusyAnimation.VisibilityProperty, bi3);
            sp.Children.Add(ba);

            // The context menu starts empty and is filled with errors each time it opens or the
            // button is clicked.
            _buttonCheckModel.Content = sp;
            _buttonCheckModel.ContextMenu = new System.Windows.Controls.ContextMenu();
            _buttonCheckModel.ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(_buttonCheckModel_ContextMenuOpening);
            _buttonCheckModel.Click += new System.Windows.RoutedEventHandler(_buttonCheckModel_Click);
            _cleanUpAction.Add(() => _buttonCheckModel.Click -= new System.Windows.RoutedEventHandler(_buttonCheckModel_Click));
            _buttonCheckModel.ToolTip = "Check model and report errors...";
            _sp_Buttons_common.Children.Add(_buttonCheckModel);
            // Sets the binding source for all three layers; until this line the bindings have
            // nothing to resolve against.
            _buttonCheckModel.DataContext = Logic.ModlrLogicCrossRef.GetIndexModelInfoObject();
        }

        /// <summary>
        /// Refills the menu before a right-click opens it, so it always lists the current errors.
        /// </summary>
        private void _buttonCheckModel_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            Logic.ModlrLogicCrossRef.PopulateContextMenuWithErrors((sender as System.Windows.Controls.Button).ContextMenu);
        }

        /// <summary>
        /// A left click fills the same menu and opens it programmatically, so left and right clicks
        /// show the same error list.
        /// </summary>
        private void _buttonCheckModel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Logic.ModlrLogicCrossRef.PopulateContextMenuWithErrors((sender as System.Windows.Controls.Button).ContextMenu);
            (sender as System.Windows.Controls.Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Wraps a named brush from the resource dictionary in a square canvas of buttonsize
        /// pixels. Each call creates a new Canvas, so two buttons using the same key, such as the
        /// two RefWindow buttons, get separate visuals.
        /// </summary>
        private object GetBrushContent(string p)
        {
            System.Windows.Media.Brush br = null;
            // If the key does not resolve to a Brush, br is null and the canvas is drawn with no
            // background.
            br = _myresourcedictionary[p] as System.Windows.Media.Brush;
            return new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize, Background = br };
        }

        private void _buttonCloudForm_Click(object sender, RoutedEventArgs e)
        {
            Logic.ModlrLogic.DoCloudForm();
        }
        /// <summary>
        /// Opens the process editor for the space returned by the singleton, not the space held by
        /// _rootHandle.
        /// </summary>
        private void _buttonEAInfo_Click(object sender, RoutedEventArgs e)
        {
            Logic.ModlrLogic.EditProcess(Logic.GA.Singleton.GetCurrentEcoSpace());
        }

        /// <summary>
        /// Turns a GDI icon into WPF content: the icon handle is converted to a BitmapSource and
        /// painted as an ImageBrush on a buttonsize grid that replaces the button's content.
        /// </summary>
        void AddIconToButton(System.Windows.Controls.Primitives.ButtonBase button, Icon icon)
        {
            System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid();
            grid.Height = buttonsize;
            grid.Width = buttonsize;
            System.Windows.Media.ImageBrush b = new System.Windows.Media.ImageBrush();
            // Int32Rect.Empty takes the whole icon as the source rectangle, and empty size options
            // keep its native pixel size.
            b.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            grid.Background = b;
            button.Content = grid;
        }

        /// <summary>
        /// Both zoom handlers only raise their command id; the host performs the zoom, once per
        /// repeat tick while the button is held.
        /// </summary>
        void buttonZoomOut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8229);
        }

        void buttonZoomIn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8230);
        }

        /// <summary>
        /// _rootHandle.EcoSpace is assigned only in InitDiagramCombo, so these editors use the
        /// space of the most recent SetUpFor_ call; the as-cast gives null if that space is not an
        /// EcoModelLayerSpace.
        /// </summary>
        private void _buttonOpenAccessGroups_Click(object sender, RoutedEventArgs e)
        {
            Logic.ModlrLogic.ShowAccessGroupsEditor(_rootHandle.EcoSpace as Eco.ModelLayer.EcoModelLayerSpace);
        }
        private void _buttonOpenActionsEditor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Logic.ModlrLogic.ShowActionEditor(_rootHandle.EcoSpace as Eco.ModelLayer.EcoModelLayerSpace);
        }

        private void _buttonOpenViewModels_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Logic.ModlrLogic.ShowViewModelEditor();
        }

        /// <summary>
        /// Opens the live editor with no object and an empty string argument.
        /// </summary>
        private void _buttonOpenViewModelLiveEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Logic.ModlrLogic.ShowViewModelLiveEditEditor(null, "");
        }

        private void _buttonOpenStyleEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Logic.ModlrLogic.ShowStylesInModel(_rootHandle.EcoSpace);
        }


        void _buttonCode_IsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Uses the same command id that UpdateButtons queries for the button's enabled state.
        /// </summary>
        void buttonCode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8225);
        }
        void buttonForceCode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8227);
        }

        /// <summary>
        /// The mode toggles only send their command; UpdateButtons later unchecks them, so their
        /// checked state is a visual hint of the active mode.
        /// </summary>
        void buttonTransition_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8213);
        }

        void _buttonJumpToClass_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8226);
        }
        void _buttonOpenReferenceDiagClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8228);
        }

        void buttonAssClassCon_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8210);
        }

        void buttonInheritence_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8208);
        }

        void buttonAssociation_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8209);
        }

        /// <summary>
        /// Shared payload for execute and query: Command carries the id, IsExecute is true when the
        /// command should run, and ReturnValueIsEnabled is written back by the subscriber when it
        /// is false.
        /// </summary>
        public class ModlrCommandEventArgs : System.EventArgs
        {
            public int Command;
            public bool IsExecute;
            public bool ReturnValueIsEnabled;
        }

        /// <summary>
        /// Handler type for OnCommand; subscribers get this toolbar as sender.
        /// </summary>
        public delegate void OnCommandDelegate(object sender, ModlrCommandEventArgs e);

        /// <summary>
        /// Raises the command for execution; with no subscriber it does nothing. Exceptions from
        /// the host's handler are caught and shown in ExceptionDialog, so a failing command does
        /// not escape the click handler.
        /// </summary>
        void DoCommand(int p)
        {
            try
            {
                if (OnCommand != null)
                    OnCommand(this, new ModlrCommandEventArgs { Command = p, IsExecute = true });
            }
            catch (Exception ex) { ExceptionDialog.Show(ex); }
        }
        /// <summary>
        /// Asks the subscriber whether command p is enabled by passing IsExecute false and reading
        /// ReturnValueIsEnabled back from the same args object. With no subscriber the answer is
        /// false; with several, the value written last is what is returned.
        /// </summary>
        bool DoCommandEnabled(int p)
        {
            if (OnCommand != null)
            {
                var ea = new ModlrCommandEventArgs { Command = p, IsExecute = false };
                OnCommand(this, ea);
                return ea.ReturnValueIsEnabled;
            }
            return false;
        }

        /// <summary>
        /// Next and previous move through the host's history of shown diagrams, using ids 8217 and
        /// 8216.
        /// </summary>
        void buttonNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8217);
        }

        void buttonPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8216);
        }

        void buttonRun_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DoCommand(8224);
        }


        /// <summary>
        /// Picks the state-diagram layout for AttributeStateDiagram and the class-diagram layout
        /// for any other AbstractDiagram.
        /// </summary>
        internal void SetUpFor_AbstractDiagram(TelmeVan.AbstractDiagram d, Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            if (d is TelmeVan.AttributeStateDiagram)
                SetUpFor_StateDiagram(d, eml);
            else
                SetUpFor_Diagram(d, eml);

        }

        /// <summary>
        /// Shows class tools and zoom and hides state tools. Hidden, unlike Collapsed, keeps the
        /// space of a hidden group, so the buttons after it do not shift.
        /// </summary>
        internal void SetUpFor_Diagram(TelmeVan.AbstractDiagram d, Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            _sp_Buttons_state.Visibility = System.Windows.Visibility.Hidden;
            _sp_Buttons_class.Visibility = System.Windows.Visibility.Visible;
            _sp_Buttons_common_allbutAuto.Visibility = System.Windows.Visibility.Visible;
            InitDiagramCombo(d, eml);
        }
        /// <summary>
        /// Mirror of SetUpFor_Diagram for state diagrams, plus a tooltip for the jump-to-class
        /// button.
        /// </summary>
        internal void SetUpFor_StateDiagram(TelmeVan.AbstractDiagram d, Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            _sp_Buttons_state.Visibility = System.Windows.Visibility.Visible;
            _sp_Buttons_class.Visibility = System.Windows.Visibility.Hidden;
            _sp_Buttons_common_allbutAuto.Visibility = System.Windows.Visibility.Visible;
            // The tooltip names the owning class only when the attribute, its owner and a
            // non-empty owner name all exist; for example an owner named Order gives "Show Order",
            // otherwise "Show owning class".
            if (d is TelmeVan.AttributeStateDiagram
                && (d as TelmeVan.AttributeStateDiagram).Attribute != null
                && (d as TelmeVan.AttributeStateDiagram).Attribute.Owner != null
                && !String.IsNullOrEmpty((d as TelmeVan.AttributeStateDiagram).Attribute.Owner.Name))
                _buttonJumpToClass.ToolTip = new System.Windows.Controls.TextBlock { Text = "Show " + (d as TelmeVan.AttributeStateDiagram).Attribute.Owner.Name };
            else
                _buttonJumpToClass.ToolTip = new System.Windows.Controls.TextBlock { Text = "Show owning class" };
            InitDiagramCombo(d, eml);
        }

        /// <summary>
        /// When the flag is true, hides the reference-window, info, cloud and start buttons; when
        /// false, shows them again.
        /// </summary>
        internal void UpdateToolButtonsBasedOnMockotype(bool isMockotype)
        {
            if (isMockotype)
            {
                //mockotype
                _buttonOpenReferenceDiag1.Visibility = System.Windows.Visibility.Hidden;//class 
                _buttonOpenReferenceDiag2.Visibility = System.Windows.Visibility.Hidden;//state
                _buttonEAInfo.Visibility = System.Windows.Visibility.Hidden;
                _buttonCloudForm.Visibility = System.Windows.Visibility.Hidden;
                _buttonNorviRenStart.Visibility = System.Windows.Visibility.Hidden;
                // With the start toggle hidden the user cannot open the start panel, so it is
                // forced open here; the false branch leaves the panel as it is.
                Logic.ModlrLogic.ShowNorviRenStartPanel(true);
            }
            else
            {
                _buttonOpenReferenceDiag1.Visibility = System.Windows.Visibility.Visible;//class 
                _buttonOpenReferenceDiag2.Visibility = System.Windows.Visibility.Visible;//state
                _buttonEAInfo.Visibility = System.Windows.Visibility.Visible;
                _buttonCloudForm.Visibility = System.Windows.Visibility.Visible;
                _buttonNorviRenStart.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides all three switchable groups and passes a null diagram, so InitDiagramCombo selects
        /// the "-Overview-" null row.
        /// </summary>
        internal void SetUpFor_AutoClass(Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            _sp_Buttons_state.Visibility = System.Windows.Visibility.Hidden;
            _sp_Buttons_class.Visibility = System.Windows.Visibility.Hidden;
            _sp_Buttons_common_allbutAuto.Visibility = System.Windows.Visibility.Hidden;
            InitDiagramCombo(null, eml);
        }
        /// <summary>
        /// The overview uses exactly the same toolbar state as the auto class view.
        /// </summary>
        internal void SetUpFor_Overview(Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            SetUpFor_AutoClass(eml);
        }
        /// <summary>
        /// Points the list at the given space and selects the row for d without raising
        /// OnDiagramComboChanged, then resets the mode toggles and the code button through
        /// UpdateButtons.
        /// </summary>
        private void InitDiagramCombo(TelmeVan.AbstractDiagram d, Eco.ModelLayer.EcoModelLayerSpace eml)
        {
            // Set before any selection change; the finally block clears it even if listing or
            // selecting throws.
            _comboUpdatedByCode = true;
            try
            {
                // Assigning the space here is what fills the combo with that space's diagrams.
                _rootHandle.EcoSpace = eml;
                // Forces the handle to build its row list now, so the loop below enumerates
                // current rows.
                _diagramsExpressionHandle.EnsureBindingList();
                // Rows are visited in list order and each qualifying row is selected as it is
                // reached, so the last qualifying row stays selected. With d null only the null
                // row qualifies, giving "-Overview-".
                foreach (Eco.Handles.RenderedTuple kj in _diagramsExpressionHandle)
                {
                    // The SelectedItem comparison skips reassigning a row that is already
                    // selected.
                    if (kj.Element == null && _diagramcombo.SelectedItem != kj)
                    {
                        _diagramcombo.SelectedItem = kj;
                    }
                    else
                        if (kj.Element != null && kj.Element.AsObject == d && _diagramcombo.SelectedItem != kj)
                    {
                        _diagramcombo.SelectedItem = kj;
                    }
                }
                // Resets drag-out toggles and the code button's enabled state after each diagram
                // change.
                UpdateButtons();
            }
            catch (Exception ex) { ExceptionDialog.Show(ex); }
            finally
            {
                // Re-enables forwarding of user selections.
                _comboUpdatedByCode = false;
            }

        }

        /// <summary>
        /// Draws a run icon from shapes: a 15 by 15 rectangle with 7.5 corner radii renders as a
        /// light-blue circle, and a white triangle sits inside it.
        /// </summary>
        object ButtonContent_Run()
        {
            var c = new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize };
            System.Windows.Shapes.Rectangle r = new System.Windows.Shapes.Rectangle();
            r.RadiusX = r.RadiusY = 7.5;
            r.Width = 15;
            r.Height = 15;
            r.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);
            c.Children.Add(r);
            System.Windows.Shapes.Polygon p = new System.Windows.Shapes.Polygon();
            var x = 4;
            var y = 3;
            // Triangle points (4,3), (4,11) and (12,7) form a right-pointing play arrow inside the
            // circle; the last point repeats the first to close the outline.
            p.Points.Add(new System.Windows.Point(x, y));
            p.Points.Add(new System.Windows.Point(x, y + 8));
            p.Points.Add(new System.Windows.Point(x + 8, y + 4));
            p.Points.Add(new System.Windows.Point(x, y));
            c.Children.Add(p);
            p.StrokeThickness = 1;
            p.Stroke = System.Windows.Media.Brushes.Blue;
            p.Fill = System.Windows.Media.Brushes.White;
            return c;
        }

        /// <summary>
        /// Draws a green circle with a white block arrow pointing right; for next false the same
        /// arrow is rotated to point left.
        /// </summary>
        object ButtonContent_NextPrev(bool next)
        {
            var c = new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize };
            System.Windows.Shapes.Rectangle r = new System.Windows.Shapes.Rectangle();
            r.RadiusX = r.RadiusY = 7.5;
            r.Width = 15;
            r.Height = 15;
            r.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LimeGreen);
            c.Children.Add(r);
            System.Windows.Shapes.Polygon p = new System.Windows.Shapes.Polygon();
            var x = 3;
            var y = 3;
            p.Points.Add(new System.Windows.Point(x, y + 2));
            p.Points.Add(new System.Windows.Point(x, y + 6));
            p.Points.Add(new System.Windows.Point(x + 4, y + 6));
            p.Points.Add(new System.Windows.Point(x + 4, y + 9));
            p.Points.Add(new System.Windows.Point(x + 9, y + 4));
            p.Points.Add(new System.Windows.Point(x + 4, y - 1));
            p.Points.Add(new System.Windows.Point(x + 4, y + 2));
            p.Points.Add(new System.Windows.Point(x, y + 2));
            c.Children.Add(p);
            // Rotates 180 degrees about (x+4, x+4) = (7,7), close to the circle centre at
            // (7.5,7.5). x is used for both coordinates, which works only because x and y are both
            // 3.
            if (!next)
                p.RenderTransform = new System.Windows.Media.RotateTransform(180, x + 4, x + 4);
            p.StrokeThickness = 1;
            p.Stroke = System.Windows.Media.Brushes.White;
            p.Fill = System.Windows.Media.Brushes.White;
            return c;
        }


        /// <summary>
        /// Icon with a solid horizontal bar from (2,3) to (13,3) and a dashed line from its
        /// midpoint (7,3) down to (12,12).
        /// </summary>
        object ButtonContent_AssClassCon()
        {
            var c = new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize };

            System.Windows.Shapes.Line l = new System.Windows.Shapes.Line() { X1 = 2, Y1 = 3, X2 = 13, Y2 = 3 };
            c.Children.Add(l);
            l.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            l.StrokeThickness = 2;
            l = new System.Windows.Shapes.Line() { X1 = 7, Y1 = 3, X2 = 12, Y2 = 12 };
            c.Children.Add(l);
            // WPF dash lengths are multiples of StrokeThickness, so with thickness 2 the pattern
            // {2,1} draws 4-pixel dashes with 2-pixel gaps.
            l.StrokeDashArray = new System.Windows.Media.DoubleCollection(new[] { 2.0, 1.0 });
            l.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            l.StrokeThickness = 2;
            return c;
        }

        /// <summary>
        /// Icon with a diagonal line from (5,5) to (12,12) and a hollow triangle at its upper-left
        /// end.
        /// </summary>
        object ButtonContent_Inheritence()
        {
            var c = new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize };

            System.Windows.Shapes.Line l = new System.Windows.Shapes.Line() { X1 = 5, Y1 = 5, X2 = 12, Y2 = 12 };
            c.Children.Add(l);
            l.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            l.StrokeThickness = 2;
            // Triangle points (2,2), (4,10) and (10,2) form the white-filled arrowhead, with its
            // corner at the top-left of the line.
            System.Windows.Shapes.Polygon p = new System.Windows.Shapes.Polygon();
            var x = 2;
            var y = 2;
            p.Points.Add(new System.Windows.Point(x, y));
            p.Points.Add(new System.Windows.Point(x + 2, y + 8));
            p.Points.Add(new System.Windows.Point(x + 8, y + 2));
            p.Points.Add(new System.Windows.Point(x, y));
            c.Children.Add(p);
            p.StrokeThickness = 1;
            p.Stroke = System.Windows.Media.Brushes.Black;
            p.Fill = System.Windows.Media.Brushes.White;
            return c;
        }

        /// <summary>
        /// Icon made of a single black diagonal line from (3,3) to (12,12).
        /// </summary>
        object ButtonContent_Association()
        {
            var c = new System.Windows.Controls.Canvas { Width = buttonsize, Height = buttonsize };

            System.Windows.Shapes.Line l = new System.Windows.Shapes.Line() { X1 = 3, Y1 = 3, X2 = 12, Y2 = 12 };
            c.Children.Add(l);
            l.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            l.StrokeThickness = 2;

            return c;
        }

        /// <summary>
        /// Runs every stored unsubscribe action once; handlers attached without an entry in
        /// _cleanUpAction stay attached.
        /// </summary>
        internal void CleanForFree()
        {
            foreach (var a in _cleanUpAction)
                a();
            // Clearing the list makes a second call do nothing instead of detaching the same
            // handlers again.
            _cleanUpAction.Clear();
        }
    }
}
