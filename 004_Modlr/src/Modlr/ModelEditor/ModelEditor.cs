/*
 * A Windows Forms user control that hosts a WPF diagram display and ties it to the model space and
 * to the shared ModlrLogic event hub. The constructor builds the display, points it and the
 * reference handle at the given space, and subscribes to the static ModlrLogic events, so
 * show-diagram and brush requests from elsewhere are routed to the display, mostly only when they
 * name this editor's space. Display events are re-raised with this control as sender. A
 * three-second timer groups undo changes and follows the current space after a switch.
 * DisconnectEvents and CleanForFree undo the wiring and must run before the control is dropped,
 * since static events keep it reachable.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TelmeVan;
using Eco.Handles;

using Eco.ModelLayer;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Eco.Support;
using System.Runtime.InteropServices;
using Modlr.Logic;
using Modlr.ModelEditor.Wrappers;
using ModlrExtendedModelLayer;
using Eco.Services;
using Eco.Modlr.ModelEditor;


namespace Modlr.ModelEditor {
  public partial class ModelEditor : UserControl {

    /// <summary>
    /// Runs once per process. Only the existence of the internal type is checked before its private
    /// static field is written through reflection with a fixed value.
    /// </summary>
    static ModelEditor() {
      // Försöker göra att bilderna granskas mindre av garbage collector i Workstation Server GC-läget
      if (typeof(BitmapImage).Assembly.GetType("MS.Internal.MemoryPressure") != null) {
        typeof(BitmapImage).Assembly.GetType("MS.Internal.MemoryPressure")
          .GetField("_totalMemory", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
          .SetValue(null, -4611686018427387904L);
      }
    }

    #region Community constants

    // Diagrams - magic numbers
    public const int com_Inheritence = 8208;
    /// <summary>
    /// Plain int command identifiers; CommandEnabled and CommandExecute take such an int and hand
    /// it unchanged to the WPF display.
    /// </summary>
    public const int com_LinkCreation = 8209;
    public const int com_AssociationClass = 8210;
    public const int com_CreateClass = 8211;
    public const int com_CreateState = 8212;
    public const int com_StateTransition = 8213;
    public const int com_StartState = 8214;
    public const int com_FinalState = 8215;
    public const int com_DiagramButtonBack = 8216;
    public const int com_DiagramButtonNext = 8217;
    public const int com_PrototypeRun = 8224;
    public const int com_GenerateCode = 8225;
    public const int com_BackToOwningClass = 8226;
    public const int com_ForceGenerateCode = 8227;
    public const int com_OpenReferenceDiag = 8228;
    public const int com_ZoomOut = 8229;
    public const int com_ZoomIn = 8230;

    #endregion

    /// <summary>
    /// Re-raised from the display's event with this control, not the display, as the sender.
    /// </summary>
    public event TwoParamsDelegate<ModelEditor, DiagramType> OnDiagramTypeChanged;

    public event OneParamDelegate<ModelEditor> OnDiagramChanged;

    public event OnUpdatePropertyGridDelegate OnUpdatePropertyGrid;
    public delegate void OnUpdatePropertyGridDelegate(object sender, object selection);

    /// <summary>
    /// Every three seconds it closes the current undo block by starting a new one, so edits made
    /// within one interval undo together.
    /// </summary>
    private DispatcherTimer _undoTimer;

    private ModlrWPFDisplay _ModlrWPFDisplay;

    #region Constructor / Destructor

    /// <summary>
    /// InitializeComponent must run first because UpdateEcoSpaceUsedForModelEditor writes to
    /// referenceHandleRoot, and the display must exist before that call since the space is passed
    /// to it too. Subscriptions to the static ModlrLogic events keep this instance alive until
    /// DisconnectEvents removes them.
    /// </summary>
    public ModelEditor(EcoModelLayerSpace_WithDiagrams designThis) {
      InitializeComponent();

      _undoTimer = new DispatcherTimer();
      _undoTimer.Interval = new TimeSpan(0, 0, 3);
      _undoTimer.Tick += timerUndoIntervall_Tick;
      _undoTimer.IsEnabled = true;

      _ModlrWPFDisplay = new ModlrWPFDisplay();

      UpdateEcoSpaceUsedForModelEditor(designThis);

      this.elementHostModlrWPFDisplay.Child = _ModlrWPFDisplay;

      _ModlrWPFDisplay.OnDiagramChanged += _ModlrWPFDisplay_OnDiagramChanged;
      _ModlrWPFDisplay.OnDiagramTypeChanged += _ModlrWPFDisplay_OnDiagramTypeChanged;
      _ModlrWPFDisplay.OnUpdatePropertyGrid += _ModlrWPFDisplay_OnUpdatePropertyGrid;

      GA.Singleton.InstallEcoSpace(designThis);

      ModlrLogic.OnShowAutoClassDiagram += ModlrLogic_OnShowAutoClassDiagram;
      ModlrLogic.OnShowClassDiagram += ModlrLogic_OnShowClassDiagram;
      ModlrLogic.OnShowStateDiagram += ModlrLogic_OnShowStateDiagram;
      ModlrLogic.OnShowDiagramOverview += ModlrLogic_OnShowDiagramOverview;
      ModlrLogic.OnShowVACDiagram += ModlrLogic_OnShowVACDiagram;
      ModlrLogic.OnGetImageBrushForDiagram += ModlrLogic_OnGetImageBrushForDiagram;
      ModlrLogic.OnGetVisualBrushForCompleteStep += ModlrLogic_OnGetVisualBrushForCompleteStep;
      ModlrLogic.OnGetVisualBrushForCompleteProcess += ModlrLogic_OnGetVisualBrushForCompleteProcess;
      ModlrLogic.OnGetVisualBrushForViewModel += ModlrLogic_OnGetImageBrushForPlacedViewModel;
      ModlrLogic.OnShowActionCrossRef += ModlrLogic_OnShowActionCrossRef;
      ModlrLogic.OnLoadingAnimation += ModlrLogic_OnLoadingAnimation;
      ModlrLogic.OnCleanBeforeModelClose += ModlrLogic_OnCleanBeforeModelClose;
      ModlrLogic.OnShowActionUsage += ModlrLogic_OnShowActionUsage;

      // Plain assignment, not +=, so it replaces any previous handler; CleanForFree sets it back
      // to null.
      Eco.ModelLayer.Constraint.OnEditConstraintExpression = ModlrLogic_EditConstraintExpression;

      ModlrLogic.OnShowNorviRenStart += ModlrLogic_OnShowNorviRenStart;

      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
    }

    private void ModlrLogic_OnShowNorviRenStart(EcoModelLayerSpace es, bool yes) {
      _ModlrWPFDisplay.TurnOnNorviRenStart(yes);
    }

    /// <summary>
    /// Unlike SetEcoSpace, this always writes both the display and the handle, even when the space
    /// is unchanged.
    /// </summary>
    private void UpdateEcoSpaceUsedForModelEditor(EcoModelLayerSpace_WithDiagrams designThis) {
      _ModlrWPFDisplay.SetEcoSpace(designThis);
      referenceHandleRoot.EcoSpace = designThis;
    }

    /// <summary>
    /// Mirrors the constructor's subscriptions, but leaves Constraint.OnEditConstraintExpression in
    /// place; CleanForFree clears that.
    /// </summary>
    public void DisconnectEvents() {
      // clean up any references so that the GC will dispose us  

      _ModlrWPFDisplay.OnDiagramChanged -= _ModlrWPFDisplay_OnDiagramChanged;
      _ModlrWPFDisplay.OnDiagramTypeChanged -= _ModlrWPFDisplay_OnDiagramTypeChanged;
      _ModlrWPFDisplay.OnUpdatePropertyGrid -= _ModlrWPFDisplay_OnUpdatePropertyGrid;

      ModlrLogic.OnShowAutoClassDiagram -= ModlrLogic_OnShowAutoClassDiagram;
      ModlrLogic.OnShowClassDiagram -= ModlrLogic_OnShowClassDiagram;
      ModlrLogic.OnShowStateDiagram -= ModlrLogic_OnShowStateDiagram;
      ModlrLogic.OnShowDiagramOverview -= ModlrLogic_OnShowDiagramOverview;
      ModlrLogic.OnShowVACDiagram -= ModlrLogic_OnShowVACDiagram;
      ModlrLogic.OnGetImageBrushForDiagram -= ModlrLogic_OnGetImageBrushForDiagram;
      ModlrLogic.OnGetVisualBrushForCompleteStep -= ModlrLogic_OnGetVisualBrushForCompleteStep;
      ModlrLogic.OnGetVisualBrushForCompleteProcess -= ModlrLogic_OnGetVisualBrushForCompleteProcess;
      ModlrLogic.OnGetVisualBrushForViewModel -= ModlrLogic_OnGetImageBrushForPlacedViewModel;
      ModlrLogic.OnShowActionCrossRef -= ModlrLogic_OnShowActionCrossRef;
      ModlrLogic.OnLoadingAnimation -= ModlrLogic_OnLoadingAnimation;
      ModlrLogic.OnCleanBeforeModelClose -= ModlrLogic_OnCleanBeforeModelClose;
      ModlrLogic.OnShowActionUsage -= ModlrLogic_OnShowActionUsage;
      ModlrLogic.OnShowNorviRenStart -= ModlrLogic_OnShowNorviRenStart;

      _undoTimer.IsEnabled = false;
      _undoTimer.Tick -= timerUndoIntervall_Tick;

      if (referenceHandleRoot.EcoSpace is EcoModelLayerSpace_WithDiagrams ems) {
        if (referenceHandleRoot.EcoSpace.Active) {
          // Set before Active is turned off, so deactivation happens even when the space holds
          // unsaved changes.
          ems.AllowDeactivateDirty = true;
          ems.Active = false;
        }
        // Clears both the handle and the display, after which GetEcoSpace returns null and the
        // timer and show handlers do nothing.
        SetEcoSpace(null);
        ems = null;
      }

      AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
    }

    private void ModlrLogic_OnShowActionUsage(EcoModelLayerSpace es, AbstractAction aa) {
      _ModlrWPFDisplay.ShowActionUsage(es, aa);
    }

    private void ModlrLogic_OnCleanBeforeModelClose(object sender, EventArgs e) {
      _ModlrWPFDisplay.CleanBeforeModelClose();
    }

    /// <summary>
    /// Does nothing without a space, a constraint or a constrained element. Looks up the OCL
    /// context by the element's name, opens the editor on the current body with bool as the
    /// expected result type, and lets the callback write each result into the body as it arrives.
    /// </summary>
    private void ModlrLogic_EditConstraintExpression(Constraint c) {
      if (GetEcoSpace() != null) {
        // kolla context
        if (c != null && c.ConstrainedElement != null) {
          var showWarningIfNoMatch = true;

          StaticContextProviderForClass cp = ModlrLogic.CheckModelAndReturnContext_Efficient(c.ConstrainedElement.Name, null, ref showWarningIfNoMatch);
          string result = c.Body.Body;

          result = ModlrLogic.BringUpOCLEditor(
            "Constraints",
            OclEditorKind.ocl,
            result,
            cp,
            null,
            GetEcoSpace().TypeSystem.GetClassifierByType(typeof(bool)),
            cp.Classifier
            ,null
            ,(res) => { c.Body = new Expression(res); }
            );

          // The returned text is written again once the editor is closed, overwriting whatever the
          // callback last stored.
          c.Body = new Expression(result);

        }
      }
    }

    private void ModlrLogic_OnLoadingAnimation(object sender, OnLoadingAnimationArgs e) {
      _ModlrWPFDisplay.LoadingAnimation(e.Start);
    }

    /// <summary>
    /// ModlrLogic asks for a brush through an out parameter; the editor forwards the request to the
    /// display, which renders it.
    /// </summary>
    private void ModlrLogic_OnGetImageBrushForDiagram(AbstractDiagram diag, out ImageBrush vb) {
      vb = _ModlrWPFDisplay.GetImageBrushForDiagram(diag);
    }

    private void ModlrLogic_OnGetVisualBrushForCompleteProcess(VACDefinition vacdef, out VisualBrush vb) {
      vb = _ModlrWPFDisplay.GetVisualBrushForCompleteProcess(vacdef);
    }

    private void ModlrLogic_OnGetImageBrushForPlacedViewModel(Span placedw, out ImageBrush vb) {
      vb = _ModlrWPFDisplay.GetImageBrushForPlacedViewModel(placedw);
    }

    private void ModlrLogic_OnGetVisualBrushForCompleteStep(VACStep step, out VisualBrush vb) {
      vb = _ModlrWPFDisplay.GetVisualBrushForCompleteStep(step);
    }

    private void _ModlrWPFDisplay_OnUpdatePropertyGrid(object sender, object selection) {
      OnUpdatePropertyGrid?.Invoke(this, selection);
    }

    private void _ModlrWPFDisplay_OnDiagramTypeChanged(ModlrWPFDisplay sender, DiagramType value) {
      OnDiagramTypeChanged?.Invoke(this, value);
    }

    private void _ModlrWPFDisplay_OnDiagramChanged(ModlrWPFDisplay sender) {
      OnDiagramChanged?.Invoke(this);
    }

    public bool CommandEnabled(int command) {
      return _ModlrWPFDisplay.CommandEnabled(command);
    }

    public void CommandExecute(int command) {
      _ModlrWPFDisplay.CommandExecute(command);
    }

    public void InvalidateClassView(Eco.ObjectRepresentation.IElement hintElement) {
      _ModlrWPFDisplay.ShowDiagram(hintElement, "");
    }

    public EcoModelLayerSpace_WithDiagrams GetEcoSpace() {
      return referenceHandleRoot.EcoSpace as EcoModelLayerSpace_WithDiagrams;
    }

    #endregion // Constructor/ Destructor

    #region Mediator Events

    /// <summary>
    /// Only Exception objects are shown; anything else thrown is ignored here.
    /// </summary>
    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
      if (e.ExceptionObject is Exception) {
        ExceptionDialog.Show(e.ExceptionObject as Exception);
      }
    }

    /// <summary>
    /// Ignores requests for other spaces. With a state attribute it shows the attribute state
    /// diagram, reusing an existing one unchanged or creating one for that attribute. Without one,
    /// if the owner has more than one state machine, for example two, the owner's overview is shown
    /// instead. Otherwise it uses the first region's state attribute, which requires sm.Region to
    /// have at least one entry.
    /// </summary>
    private void ModlrLogic_OnShowStateDiagram(EcoModelLayerSpace es, StateMachine sm, Eco.ModelLayer.Attribute stateAttribute, string optionalHilite) {
      if (es == GetEcoSpace() && sm != null) {
        if (stateAttribute != null) {
          var sad = sm.GetAttributeStateDiagram();
          if (sad == null) {
            sad = new AttributeStateDiagram(es);
            sad.StateMachine = sm;
            sad.Attribute = stateAttribute;
          }

          _ModlrWPFDisplay.ShowDiagram(sad.AsIObject(), optionalHilite);
        }
        else if (sm.Owner != null && sm.Owner.StateMachine.Count > 1) {
          _ModlrWPFDisplay.ShowDiagramStateOverview(sm.Owner.AsIObject());
        }
        else {
          var sad = sm.GetAttributeStateDiagram();
          if (sad == null) {
            sad = new AttributeStateDiagram(es);
            sad.StateMachine = sm;
            sad.Attribute = sm.Region[0].StateAttribute;
          }

          _ModlrWPFDisplay.ShowDiagram(sad.AsIObject(), optionalHilite);
        }
      }
    }

    private void ModlrLogic_OnShowClassDiagram(EcoModelLayerSpace es, Diagram aDiagram) {
      // The same-space check makes each editor answer only requests aimed at its own model.
      if (es == GetEcoSpace())
        _ModlrWPFDisplay.ShowDiagram(aDiagram.AsIObject(), "");
    }

    private void ModlrLogic_OnShowVACDiagram(EcoModelLayerSpace es, VACDiagram aDiagram) {
      if (es == GetEcoSpace())
        _ModlrWPFDisplay.ShowDiagram(aDiagram.AsIObject(), "");
    }

    private void ModlrLogic_OnShowAutoClassDiagram(EcoModelLayerSpace es, Class aClass, PlacedClass pc, string optionalHilite) {
      if (es == GetEcoSpace() && aClass != null) {
        _ModlrWPFDisplay.ShowDiagram(aClass.AsIObject(), optionalHilite);
      }
    }

    private void ModlrLogic_OnShowActionCrossRef(EcoModelLayerSpace es, Span aSpan) {
      if (es == GetEcoSpace())
        _ModlrWPFDisplay.ShowDiagram(aSpan.AsIObject(), "");
    }

    private void ModlrLogic_OnShowDiagramOverview(EcoModelLayerSpace es) {
      // Passes null as the element, the same call ClearView makes.
      if (es == GetEcoSpace())
        _ModlrWPFDisplay.ShowDiagram(null, "");
    }

    #endregion

    #region Methods
    /// <summary>
    /// Writes only when the space differs, keeping the handle and the display on the same space.
    /// </summary>
    public void SetEcoSpace(EcoModelLayerSpace_WithDiagrams ems) {
      if (!(ems == GetEcoSpace())) {
        referenceHandleRoot.EcoSpace = ems;
        _ModlrWPFDisplay.SetEcoSpace(ems);
      }
    }

    /// <summary>
    /// Wired to panel4.SizeChanged; errors are shown in a dialog so they do not escape the layout
    /// event.
    /// </summary>
    private void ModelEditor_Resize(object sender, EventArgs e) {
      if (_ModlrWPFDisplay != null) {
        try {
          _ModlrWPFDisplay.Resize();
        }
        catch (Exception ex) {
          ExceptionDialog.Show(ex);
        }
      }
    }

    public void Undo() {
      GA.Singleton.Undo();
    }

    public void Redo() {
      GA.Singleton.Redo();
    }

    #region Timers

    /// <summary>
    /// Does nothing without a space.
    /// </summary>
    private void timerUndoIntervall_Tick(object sender, EventArgs e) {
      var es = GetEcoSpace();
      if (es != null) {
        if (es.Active) {
          var ius = es.GetEcoService<IUndoService>();
          // A new block is started only outside a transaction and only when the top block already
          // holds changes, so idle ticks create no empty blocks.
          if (!ius.IsInTransaction && ius.UndoList.TopBlock != null && ius.UndoList.TopBlock.ContainsChanges) {
            ius.StartUndoBlock(ius.GetUniqueBlockName("propertychanges"));
            Trace.WriteLine("Timer propertychanges undoblock ModelEditor ");
          }
        }
        else {
          // An inactive space means the model was swapped; if the global current space is a
          // different active one, the editor moves to it. For example, after a reload leaves space
          // A inactive and B active, the next tick points the editor at B.
          var curEms = GA.Singleton.GetCurrentEcoSpace();
          if (es != curEms && curEms != null && curEms.Active)
            UpdateEcoSpaceUsedForModelEditor(curEms);
        }
      }
    }

    #endregion //Timers

    #region GetForegroundWindow
    /// <summary>
    /// Compares the process id that owns the foreground window with this process; no foreground
    /// window gives false.
    /// </summary>
    public static bool ApplicationIsActivated() {
      IntPtr activatedHandle = GetForegroundWindow();
      if (activatedHandle == IntPtr.Zero) {
        return false;       // No window is currently activated
      }

      int procId = Process.GetCurrentProcess().Id;
      int activeProcId;
      GetWindowThreadProcessId(activatedHandle, out activeProcId);

      return activeProcId == procId;
    }

    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    private static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);
    #endregion // GetForegroundWindow

    public void ClearView() {
      _ModlrWPFDisplay.ShowDiagram(null, "");
    }

    /// <summary>
    /// Requires a space to be set, since GetEcoSpace is used without a null check. Shows whichever
    /// diagram comes first in the allinstances list and does nothing when there are none.
    /// </summary>
    public void DisplayFirstModel() {
      var diaglist = GetEcoSpace().Ocl.Evaluate("Diagram.allinstances").GetAsIList<Diagram>();
      if (diaglist.Count > 0)
        _ModlrWPFDisplay.ShowDiagram(diaglist[0].AsIObject(), "");
    }



    public void Print() {
      // Previews the globally current space, which may differ from this editor's own space.
      var pp = new PrintPreviewForm(GA.Singleton.GetCurrentEcoSpace());
      pp.ShowDialog();
    }

    public void CopySelectedContent() {
      _ModlrWPFDisplay.CopySelectedContent();
    }

    public void PasteClipBoardContent() {
      _ModlrWPFDisplay.PasteClipBoardContent();
    }

    public bool CanPrint() {
      return true;
    }

    public void ShowContextMenu() {
      _ModlrWPFDisplay.ShowContextMenu();
    }

    public void Eval(bool eval) {
      _ModlrWPFDisplay.Eval(eval);
    }

    #region Misc properties

    public void ShowInitalDiagram() {
      _ModlrWPFDisplay.ShowInitialDiagram();
    }

    public void UpdateToolButtonsBasedOnMockotype(bool isMockotype) {
      _ModlrWPFDisplay.UpdateToolButtonsBasedOnMockotype(isMockotype);
    }


    #endregion // misc properties

    #region Clean

    /// <summary>
    /// DisconnectEvents runs first because it still uses _ModlrWPFDisplay, which is cleared right
    /// after. The static constraint hook is cleared here too, and Dispose is called only if the
    /// control is not already disposed.
    /// </summary>
    public void CleanForFree() {
      DisconnectEvents();

      if (_ModlrWPFDisplay != null) {
        _ModlrWPFDisplay.CleanForFree();
        _ModlrWPFDisplay = null;
      }

      elementHostModlrWPFDisplay.Child = null; //Ska inte egentligen behövas.. men för att hjälpa ev GC
      _undoTimer.IsEnabled = false;

      Eco.ModelLayer.Constraint.OnEditConstraintExpression = null;

      if (!this.IsDisposed)
        Dispose();
    }

    #endregion Clean

    #endregion

    /// <summary>
    /// The same reload action is handed to both the diagram display and the model tree.
    /// </summary>
    public void FlagCurrentModelAsMustReload(Action reloadAction) {
      _ModlrWPFDisplay.FlagCurrentModelAsMustReload(reloadAction);
      ModlrLogic.FlagCurrentModelAsMustReloadToModlrTree(reloadAction);
    }

  }
}
