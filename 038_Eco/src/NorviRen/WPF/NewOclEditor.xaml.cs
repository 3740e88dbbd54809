/*
 * Implements a WPF expression editor whose kind (ocl, action or ps) follows the type service it is
 * given. It has a rich text box, an error pane that shows either the parse error or the result
 * type, and a tree of completion suggestions grouped under category nodes. Init wires the services
 * and starts a background worker whose loop wakes each time UpdateOptions publishes the text and
 * caret offset. The worker type-checks, parses, finds the node at the caret and builds suggestion
 * lists, and its results reach the controls only through UpdateUI, which drops actions from
 * superseded passes. Coloring, bracket matching, squiggles, search highlight, indenting, undo and
 * model menus run on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using Eco.Ocl.Impl;
using Eco.Services;
using System.Windows.Controls.Primitives;
using Eco.UmlRt;
using Eco.Ocl.Support;
using Eco.ObjectRepresentation;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using Eco.Support;

namespace NorviRen.WPF
{
   /// <summary>
   /// Interaction logic for NewOclEditor.xaml
   /// </summary>
   public partial class NewOclEditor : UserControl
   {
      /// <summary>
      /// Optional host hooks. When they are null, InstallExtraDesignerFunctionsForOclEditor hides
      /// the sub-expression and analyze buttons, and OK and Cancel fall back to raising OnCloseOk
      /// and OnCloseCancel.
      /// </summary>
      private IExtraDesignerFunctionsForOclEditor _extraDesignerFunctionsForOclEditor;

      /// <summary>
      /// Set by PreviewKeyDown and cleared by PreviewKeyUp. The deferred callback in
      /// InvalidateOptions returns early while it is set, so suggestions are refreshed once on key
      /// release rather than on every auto-repeat.
      /// </summary>
      bool _keydown;
      /// <summary>
      /// Raised by the deferred InvalidateOptions callback and consumed by UpdateOptions, which
      /// returns at once unless it is set.
      /// </summary>
      bool _optionsInvalidated;
      /// <summary>
      /// True while an InvalidateOptions callback is queued on the dispatcher, so any number of
      /// text or selection changes in one burst queue only one callback.
      /// </summary>
      bool _pendingOptionsInvalidated;
      /// <summary>
      /// Raised on each deferred invalidation so that the first suggestion node
      /// DoPartOfListIfStillValid adds also refreshes the documentation corner; it is cleared after
      /// that one use.
      /// </summary>
      private bool _UpdateDocumentationCornerForFirstTreeNode;
      /// <summary>
      /// Reentrancy guard: changes made inside the InvalidateOptions callback, such as the bracket
      /// highlight, fire SelectionChanged or TextChanged, and this flag stops them from queueing
      /// yet another callback.
      /// </summary>
      private bool _InvalidateOptionsWorking;
      /// <summary>
      /// Installed operations, read lazily from TypeService.InstalledOclOperations on the first
      /// OperationHelp call and kept afterwards.
      /// </summary>
      private IOclOperation[] _operations;
      /// <summary>
      /// Range currently painted yellow as the bracket matching the one at the caret; the paired
      /// pointer is the selection end at the time of painting, and a different selection end clears
      /// the paint.
      /// </summary>
      private TextRange _hilightedMatchedParanthesis;
      private TextPointer _hilightedMatchedParanthesisEnd;
      /// <summary>
      /// Root list bound to both the side tree and the completion popup tree; its entries are the
      /// category nodes made by FindNode.
      /// </summary>
      private MyTreeNodeList _theTreeRoot;
      private BackgroundWorker _BackgroundWorker;
      /// <summary>
      /// Signalled by UpdateOptions and Closed. An AutoResetEvent folds several signals into one
      /// wake-up, so the worker only ever sees the latest published text.
      /// </summary>
      private AutoResetEvent _todoEvents = new AutoResetEvent(false);
      /// <summary>
      /// Captured in Init; every post from the worker thread goes through it, so Init has to run
      /// before the first text or selection change.
      /// </summary>
      private Dispatcher _mainThreadDispatcher;
      /// <summary>
      /// Hand-off fields written on the UI thread by UpdateOptions and read by the worker after it
      /// wakes.
      /// </summary>
      private string _oclExpressionForBackgroundThread;
      /// <summary>
      /// Count of whitespace characters before the first non-blank character of the expression.
      /// Parser node positions are shifted by it to map onto the editor text, since the hit test
      /// and coloring subtract or add it.
      /// </summary>
      private int _leadingblanksInExpression;
      private int _cursorPosForBackgroundThread;
      private bool _closed = false;
      /// <summary>
      /// Incremented by ReInitTypeSystem so the worker loop reprocesses the expression even when
      /// neither the text nor the caret changed.
      /// </summary>
      private int _ReInitCursor = 0;
      /// <summary>
      /// Incremented at the start of each worker pass. UI actions are tagged with it, and
      /// CheckUIUpdateQueue runs only those carrying the current value.
      /// </summary>
      private int _lastbackgroundprocessingid = 0;
      /// <summary>
      /// While false, RequestBringIntoView from tree items is swallowed. TreeView_PreviewKeyUp sets
      /// it briefly to scroll the remembered item after arrow key navigation.
      /// </summary>
      private bool _ReallyDoBringIntoView;
      private TreeViewItem _TreeViewItemInBringIntoView;
      /// <summary>
      /// Passed on unchanged to BringUpAnother when a sub-expression window is opened.
      /// </summary>
      private bool _binariesOutOfDate;
      /// <summary>
      /// Redo and undo stacks of whole-expression snapshots. Both are guarded by lock(undoq),
      /// because the worker thread appends to undoq while key handlers on the UI thread pop from
      /// it.
      /// </summary>
      List<string> redoq = new List<string>();
      List<string> undoq = new List<string>();
      private string _oldExpression;
      /// <summary>
      /// Category nodes created or found in Init. Each category holds a pending suggestion list
      /// that AddSortedNodesApply later copies into its visible children.
      /// </summary>
      private TreeNode _classNode;
      private TreeNode _triggerNode;
      private TreeNode _triggerQueryNode;
      private TreeNode _attributeNode;
      private TreeNode _statesNode;
      private TreeNode _roleNode;
      private TreeNode _methodNode;
      private TreeNode _oclOperationNode;
      private TreeNode _variableNode;
      /// <summary>
      /// Classifier that plays the role of self for type checks and parsing; ReInitTypeSystem
      /// re-resolves it by name in a new type system.
      /// </summary>
      IClassifier m_Context = null;
      private IClassifier m_ExpectedType = null;
      private IEcoTypeSystem m_TypeSystem = null;
      private ITypeService m_TypeService = null;
      /// <summary>
      /// Type found at the caret by the last worker pass, shown in the cursor type label and used
      /// by the model context menus.
      /// </summary>
      private IClassifier m_CursorContext;
      /// <summary>
      /// OCL text rebuilt for the node at the caret, used by the context menus to ask the type
      /// service for feature information.
      /// </summary>
      private string _cursorContextExpression;
      private string m_CursorCurrentNodeText;
      /// <summary>
      /// Set by CheckRunnable when the type system is not browsable or not runnable; UpdateOptions
      /// reads it.
      /// </summary>
      private bool theModelHasErrors=false;
      private IVariableFactoryService _varfactservice = null;
      private IExternalVariableList m_Variables = null;
      /// <summary>
      /// Names of the external variables, captured in Init. Coloring uses it to paint a bare name
      /// as a variable rather than as a type.
      /// </summary>
      private HashSet<string> _variablenamesforquicklookup;
      bool m_BinOutOfDate = false;
      private System.ComponentModel.Design.IHelpService m_HelpService;
      /// <summary>
      /// Maps each operation suggestion node to its operation; every OperationHelp call adds its
      /// freshly created nodes.
      /// </summary>
      private readonly Dictionary<TreeNode, IOclOperation> nodeList = new Dictionary<TreeNode, IOclOperation>();
      /// <summary>
      /// Cache of the formal presentation text per operation, since the same operations are
      /// rendered on every pass.
      /// </summary>
      private Dictionary<IOclOperation, string> _symbolAsText = new Dictionary<IOclOperation, string>();
      /// <summary>
      /// Snapshot of the variables from the modifiable list, taken on the first worker pass. Real
      /// variables found here shadow loop and let placeholders of the same name.
      /// </summary>
      private Dictionary<string, IExternalVariable> _knownVariables=new Dictionary<string, IExternalVariable>();
      /// <summary>
      /// Nodes collected during the tree walk of the latest parse. The coloring pass sorts them by
      /// position and paints each one.
      /// </summary>
      private List<Coloring> _nodesForTextColoring = new List<Coloring>();
      /// <summary>
      /// Brushes for operators, type names, members, variables, and the reset color for text
      /// between colored tokens.
      /// </summary>
      private SolidColorBrush _brushoperator = new SolidColorBrush(Colors.Blue);
      private SolidColorBrush _brushtype = new SolidColorBrush(Color.FromRgb(43, 143, 186));
      private SolidColorBrush _brushmember = new SolidColorBrush(Colors.Black);
      private SolidColorBrush _brushvariable = new SolidColorBrush(Colors.Brown);
      private SolidColorBrush _brushreset = new SolidColorBrush(Colors.Black);
      /// <summary>
      /// Counter raised while the coloring pass edits formatting. InvalidateOptions ignores the
      /// TextChanged and SelectionChanged events those edits fire while it is above zero.
      /// </summary>
      int _changesareOnlyColoring = 0;
      const string _crlf = "\r\n";
      const string _cr = "\r";
      /// <summary>
      /// Debounce timer for the search box: each key restarts it, and its tick runs the highlight
      /// once.
      /// </summary>
      private DispatcherTimer _hilitetimer;
      /// <summary>
      /// True while a coloring pass is queued but has not started, so the worker queues at most one
      /// at a time.
      /// </summary>
      private bool _TextColorInvalidated;
      private Popup _theCCPopup;
      private string _lastHilitedText;
      /// <summary>
      /// Red wavy text decoration, built once on first use of SquiggleError.
      /// </summary>
      TextDecoration _squiggly;
      /// <summary>
      /// Range that currently carries the squiggle, so the next call can remove it before marking a
      /// new error.
      /// </summary>
      TextRange _textRangeForErrorSquiggle;
      /// <summary>
      /// Latest expression handed to coloring; queued coloring slices stop as soon as it changes.
      /// </summary>
      string _lastseenexpression;
      private IClass _modelMenuContextSeen;

      /// <summary>
      /// Configures the editor box. Type services, the dispatcher and the background worker are
      /// wired later by Init.
      /// </summary>
      public NewOclEditor()
      {
         InitializeComponent();
         _hilitetimer = new DispatcherTimer();
         _hilitetimer.Tick += _hilitetimer_Tick;
         // Built-in undo is off because Ctrl+Z and Ctrl+Y are served by UndoOp and RedoOp from
         // whole-expression snapshots.
         oclRTB.IsUndoEnabled = false;
         oclRTB.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
         PreviewKeyDown += this_PreviewKeyDown;
         // Releasing any key clears the held-key flag and requests a refresh, which the held-key
         // check had postponed.
         PreviewKeyUp += (s, e) => { _keydown = false; InvalidateOptions(); };
         oclRTB.SelectionChanged += OclRTB_SelectionChanged;
         oclRTB.FontFamily = new FontFamily("Consolas");
         oclRTB.FontSize = 14;
         // Ctrl+V pastes through oclRTB.Paste and marks the key handled; any exception from the
         // clipboard is shown in a message box instead of escaping the handler.
         oclRTB.PreviewKeyDown += (s,e)=>
         {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
               if (e.Key == Key.V)
               {
                  try
                  {
                     oclRTB.Paste();
                     e.Handled = true;
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(ex.Message);
                  }
               }
         };
         // Runs for every paste into the editor, including the Ctrl+V path above.
         DataObject.AddPastingHandler(oclRTB, new DataObjectPastingEventHandler(oclRTBPasting));
      }

      /// <summary>
      /// Cancels Bitmap pastes and turns Xaml pastes into Unicode text, so only plain characters
      /// enter the document and foreign formatting does not mix with the token coloring.
      /// </summary>
      void oclRTBPasting(object sender, DataObjectPastingEventArgs e)
      {
         if (e.FormatToApply == "Bitmap")
         {
            e.CancelCommand();
         }
         else if (e.FormatToApply == "Xaml")
         {
            //// Set pasted type to unicode text
            e.FormatToApply = "UnicodeText";
         }
      }

      /// <summary>
      /// A null argument hides the sub-expression and analyze buttons, because both need the host
      /// hooks to act.
      /// </summary>
      public void InstallExtraDesignerFunctionsForOclEditor(
             IExtraDesignerFunctionsForOclEditor extraDesignerFunctionsForOclEditor)
      {
         _extraDesignerFunctionsForOclEditor = extraDesignerFunctionsForOclEditor;
         if (_extraDesignerFunctionsForOclEditor == null)
         {
            buttonSubExpression.Visibility = Visibility.Collapsed;
            buttonExpressionAnalyze.Visibility = Visibility.Collapsed;
         }
      }

      public IExtraDesignerFunctionsForOclEditor GetExtraDesignerFunctionsForOclEditor
      {
         get
         {
            return _extraDesignerFunctionsForOclEditor;
         }
      }
      /// <summary>
      /// Null when no hooks are installed or when the installed object does not implement the
      /// second interface; every caller checks for null.
      /// </summary>
      public IExtraDesignerFunctionsForOclEditor2 GetExtraDesignerFunctionsForOclEditor2
      {
         get { return _extraDesignerFunctionsForOclEditor as IExtraDesignerFunctionsForOclEditor2; }
      }

      /// <summary>
      /// Caret moves also refresh suggestions, because the completion list depends on the node
      /// under the caret as well as on the text.
      /// </summary>
      void OclRTB_SelectionChanged(object sender, RoutedEventArgs e)
      {
         InvalidateOptions();
      }

      /// <summary>
      /// Coalesces text and selection changes into one ContextIdle callback. The callback first
      /// updates the bracket highlight and then lets UpdateOptions publish the text to the worker.
      /// It returns at once while coloring edits run, while a callback is pending, or inside a
      /// callback.
      /// </summary>
      private void InvalidateOptions()
      {
         if (_InvalidateOptionsWorking) return;
         if (_changesareOnlyColoring > 0) return;
         if (_pendingOptionsInvalidated) return;
         _pendingOptionsInvalidated = true;
         // ContextIdle priority runs the callback after pending input and layout work, so a fast
         // typist triggers one refresh instead of one per character.
         _mainThreadDispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                                                    {
                                                       _InvalidateOptionsWorking = true;
                                                       try
                                                       {
                                                          // Cleared before any work, so a change made during
                                                          // this callback can queue the next one.
                                                          _pendingOptionsInvalidated = false;
                                                          // While a key is held nothing is done; the key-up
                                                          // handler calls InvalidateOptions again.
                                                          if (_keydown)
                                                             return;
                                                          // hilightMatchingParanthesis
                                                          if (_hilightedMatchedParanthesis != null
                                                              &&
                                                              _hilightedMatchedParanthesisEnd != oclRTB.Selection.End
                                       ) // this might be triggered by selection changed and we might need to be quicker..
                                                          {
                                                             // The old highlight is removed as soon as the
                                                             // selection end differs from where it was painted.
                                                             _hilightedMatchedParanthesis.ApplyPropertyValue(
                                                                TextElement.BackgroundProperty,
                                                                new SolidColorBrush(Colors.Transparent));
                                                             _hilightedMatchedParanthesis = null;
                                                             _hilightedMatchedParanthesisEnd = null;
                                                          }
                                                          else if (oclRTB.Selection.Text == "(")
                                                          {
                                                             // A selection of exactly one "(" scans forward for
                                                             // its partner, and one of ")" scans backward. The
                                                             // end pointer is remembered so the next caret move
                                                             // clears the paint.
                                                             _hilightedMatchedParanthesisEnd = oclRTB.Selection.End;
                                                             HighlightMatchingParanthesis(oclRTB.Selection.End, true);
                                                          }
                                                          else if (oclRTB.Selection.Text == ")")
                                                          {
                                                             _hilightedMatchedParanthesisEnd = oclRTB.Selection.End;
                                                             HighlightMatchingParanthesis(oclRTB.Selection.End, false);
                                                          }
                                                          // The flag is raised just before UpdateOptions,
                                                          // which consumes it; a false flag makes
                                                          // UpdateOptions return immediately.
                                                          if (!_optionsInvalidated)
                                                          {
                                                             _UpdateDocumentationCornerForFirstTreeNode = true;
                                                             _optionsInvalidated = true;
                                                             UpdateOptions();
                                                          }
                                                       }
                                                       finally
                                                       {
                                                          _InvalidateOptionsWorking = false;
                                                       }
                                                    }));
      }

      /// <summary>
      /// Ctrl+Space or Ctrl+Return opens the completion popup, Ctrl+Z and Ctrl+Y walk the snapshot
      /// stacks, and Tab is claimed only when ConsiderGroupIndent did the indenting.
      /// </summary>
      void this_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         _keydown = true;
         if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
         {
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
               UpdateCodeCompletionWidget();
            }
            else
               if (e.Key == Key.Z)
                  UndoOp();
               else if (e.Key == Key.Y) RedoOp();
         }
         else
            if (e.Key == Key.Tab)
      {
         e.Handled = ConsiderGroupIndent();
      }
      }

      /// <summary>
      /// Tab indents and Shift+Tab outdents every line touched by the selection by two spaces. The
      /// selection is first widened to whole lines, the text is rewritten, and for a single line
      /// the caret is moved by two. For example, a caret inside "a.b" with Tab gives "  a.b".
      /// </summary>
      private bool ConsiderGroupIndent()
      {
         // multiline with selection TAB, we will indent
         bool Result = false;
         if (oclRTB.IsFocused && oclRTB.Selection != null)
         {
            // With nothing selected, one character forward is selected so that start and end fall
            // on the current line even at its end.
            if (oclRTB.Selection.Text == "") // none selected - select one char forward if exists
            {
               var tmpend = oclRTB.Selection.Start.GetPositionAtOffset(1);
               if (tmpend != null)
                  oclRTB.Selection.Select(oclRTB.Selection.Start, tmpend);
            }

            // find start of the group LineStart
            var grtart = oclRTB.Selection.Start;
            // Steps back one symbol at a time until a line start or the document start.
            for (; !grtart.IsAtLineStartPosition && oclRTB.Document.ContentStart.GetOffsetToPosition(grtart) > 0; grtart = grtart.GetPositionAtOffset(-1))
            {
            }
            if (grtart == null) return Result; //shouldnt happen
            // find end of the group LineEnd
            var grtend = oclRTB.Selection.End;
            // Symbol offset just before the old selection end, used below to place the caret after
            // a single-line indent.
            int tmpendpos = oclRTB.Document.ContentStart.GetOffsetToPosition(grtend) - 1;
            // Walks forward to the start of the next line, or to the document end, then steps back
            // one symbol so the group ends on its own last line.
            for (; !grtend.IsAtLineStartPosition && grtend.GetOffsetToPosition(oclRTB.Document.ContentEnd) > 0; grtend = grtend.GetPositionAtOffset(1))
            {
            }
            if (grtend == null) return Result; //shouldnt happen
            grtend = grtend.GetPositionAtOffset(-1);
            if (grtend == null) return Result; //shouldnt happen
            oclRTB.Selection.Select(grtart, grtend);

            string groupText = oclRTB.Selection.Text;
            // Splitting on LF only leaves the CR at the end of each line except the last; the join
            // loop below adds LF back after each line that ends in CR.
            var lines = groupText.Split(new char[] { '\n' });
            var newlines = new List<string>();
            bool doindent = true;
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
               // Shift-TAB
               doindent = false;
               foreach (var line in lines)
               {
                  // Shift+Tab drops empty pieces and removes at most two leading spaces, so a line
                  // with one space loses just that one.
                  if (line == "") continue;
                  var tmp = line;
                  if (tmp.StartsWith(" ")) tmp = tmp.Substring(1);
                  if (tmp.StartsWith(" ")) tmp = tmp.Substring(1);
                  newlines.Add(tmp);
               }
            }
            else
            {
               foreach (var line in lines)
               {
                  // An empty piece is skipped only for multi-line groups; a single empty line
                  // still gets its two spaces.
                  if (line == "" && lines.Count() > 1) continue;
                  newlines.Add("  " + line);
               }
            }
            string resString = "";
            foreach (var line in newlines)
            {
               // Rejoin example: "a\r\nb" splits into "a\r" and "b", is indented to "  a\r" and "
               // b", and is joined as "  a\r\n  b".
               resString += line;
               if (line.EndsWith("\r")) resString += "\n";
            }
            oclRTB.Selection.Text = resString;

            // For a single line the caret returns to its old spot shifted by the two inserted or
            // removed spaces; Math.Max keeps the offset from going below the document start.
            if (lines.Count() == 1)
            {
               // if no multiline selection - set a new point in text
               int delta = 2;
               if (!doindent) delta = -2;
               var reslocation = oclRTB.Document.ContentStart.GetPositionAtOffset(Math.Max(0, tmpendpos + delta));
               if (reslocation == null) return false; //shouldnt happen
               oclRTB.Selection.Select(reslocation, reslocation);
            }

            Result = true;
         }

         return Result;
      }

      /// <summary>
      /// Walks one symbol at a time from the bracket, counting depth: the same bracket adds one and
      /// the opposite one subtracts one. At zero depth the range found is painted yellow and
      /// remembered. Single-quoted text does not count, and a backward scan stops when no earlier
      /// position exists.
      /// </summary>
      void HighlightMatchingParanthesis(TextPointer startpoint, bool forward)
      {
         var stringmode = false;
         bool backslashonly = false;
         // Depth starts at one for the bracket at the caret itself.
         var parantesisvalue = 1;
         string a = "(", b = ")";
         if (!forward)
         {
            a = ")";
            b = "(";
            // Selection.End lies after the ")", so stepping back one makes the backward scan start
            // before the bracket and not count it again.
            startpoint = startpoint.GetPositionAtOffset(-1);
         }
         while (parantesisvalue != 0 && startpoint.GetOffsetToPosition(oclRTB.Document.ContentEnd) > 0)
         {
            var to = startpoint.GetPositionAtOffset(forward ? 1 : -1);
            if (to == null) return;
            var therange = new TextRange(
               forward ? startpoint : to,
               forward ? to : startpoint
                                       );
            var s = therange.Text;
            // Outside a string, brackets adjust the depth and a quote enters string mode; inside,
            // only a quote is looked at.
            if (stringmode == false)
            {
               if (s == b)
               {
                  parantesisvalue--;
                  if (parantesisvalue == 0)
                  {
                     _hilightedMatchedParanthesis = therange;
                     therange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Yellow));
                  }
               }
               else if (s == a) parantesisvalue++;
               else if (s == "'" && !backslashonly) stringmode = true;
            }
            else
            {
               if (s == "'" && !backslashonly) stringmode = false;
            }
            // Once a backslash is seen, quote characters stop toggling string mode for the rest of
            // this scan.
            if (s == "\\") backslashonly = true;
            startpoint = to;
         }
      }

      /// <summary>
      /// Returns the whole document text without the one trailing CR LF that TextRange.Text reports
      /// for the last paragraph, so text written back with PlainTextToRTB does not grow by a line
      /// break. For example, "a.b\r\n" becomes "a.b".
      /// </summary>
      private string PlainTextFromRTB(RichTextBox rtb)
      {
         var resString = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd).Text;
         if (resString.Length>1 && resString[resString.Length - 2] == '\r' && resString[resString.Length - 1] == '\n')
            resString = resString.Substring(0, resString.Length - 2);
         return resString;
      }

      /// <summary>
      /// Replaces the whole document with unformatted text, which also drops all coloring,
      /// highlights and squiggles; null is written as an empty string.
      /// </summary>
      private void PlainTextToRTB(RichTextBox rtb, string text)
      {
         if (text == null) text = "";
         new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd).Text = text;
      }

      /// <summary>
      /// Supplies initial values needed for this configuration dialog
      /// </summary>
      public void Init(ITypeService typeService, IEcoTypeSystem typeSystem, IVariableFactoryService varfactservice, IClassifier context, string oldExpression, IExternalVariableList variables, bool binariesOutOfDate, IClassifier expectedType, System.ComponentModel.Design.IHelpService helpService)
      {
         // Init may run more than once. Tree nodes and the worker are created only the first time,
         // and every handler is detached before it is attached so repeated calls do not double
         // events.
         _binariesOutOfDate = binariesOutOfDate;
         _oldExpression = oldExpression;
         // The editor kind follows which type service interface is implemented, tested in this
         // order; anything else counts as ps.
         if (typeService is IOclTypeService)
            OclEditorKind = OclEditorKind.ocl;
         else if (typeService is IActionLanguageTypeService)
            OclEditorKind = OclEditorKind.action;
         else
            OclEditorKind = OclEditorKind.ps;
         PlainTextToRTB(oclRTB, Eco.Support.EcoSupport.FixLocalizedLineFeeds(PlainTextFromRTB(oclRTB)));
         // FindNode reuses a category that already exists by name, so the root list and its
         // categories are built only once.
         if (_theTreeRoot == null)
         {
            _theTreeRoot = new MyTreeNodeList(null);
            _attributeNode = FindNode("nodeAttributes", 1, "Attributes");
            _roleNode = FindNode("nodeRoles", 2, "Roles");
            _statesNode = FindNode("nodeStates", 3, "States");
            _variableNode = FindNode("nodeVariables", 6, "Variables");
            _methodNode = FindNode("nodeMethods", 4, "Methods");
            _oclOperationNode = FindNode("nodeOclOperations", 5, "Operations");
            _triggerNode = FindNode("nodeTriggers", 7, "Triggers");
            _triggerQueryNode = FindNode("nodeTriggerQueries", 8, "Trigger Queries");
            _classNode = FindNode("nodeClasses", 100, "Classes");
            treeView.ItemsSource = _theTreeRoot.List;
         }
         m_BinOutOfDate = binariesOutOfDate;
         SetOcl(oldExpression);
         m_TypeService = typeService;
         m_TypeSystem = typeSystem;
         m_Variables = variables;
         m_Context = context;
         m_ExpectedType = expectedType;
         m_HelpService = helpService;
         _varfactservice = varfactservice;
         // Without a supplied list, a new one comes from the factory and binds self to the context
         // classifier, so expressions like self.x type-check.
         if ((m_Variables == null) && (varfactservice != null))
         {
            m_Variables = varfactservice.CreateVariableList();
            if ((context != null))
            {
               (m_Variables as IModifiableVariableList).Add(
                  "self", Context);
            }
         }
         // Rebuilt on every Init from the current variables, for coloring lookups.
         _variablenamesforquicklookup = new HashSet<string>();
         if(m_Variables!=null)
         {
            foreach (var item in m_Variables)
            {
              _variablenamesforquicklookup.Add(item.Name); 
            }
         }
         UpdateWindowCaption();
         // Must be set before InvalidateOptions runs at the end of this method, because that
         // method posts to this dispatcher.
         _mainThreadDispatcher = Dispatcher;
         CheckRunnable(typeSystem);
         oclRTB.Focus();

         // Remove then add keeps exactly one subscription whatever the number of Init calls.
         oclRTB.TextChanged -= OclRTB_TextChanged;
         oclRTB.TextChanged += OclRTB_TextChanged;
         treeView.SelectedItemChanged -= TreeView_SelectedItemChanged;
         treeView.SelectedItemChanged += TreeView_SelectedItemChanged;
         treeView.MouseDoubleClick -= TreeView_MouseDoubleClick;
         treeView.MouseDoubleClick += TreeView_MouseDoubleClick;
         treeView.PreviewKeyUp -= TreeView_PreviewKeyUp;
         treeView.PreviewKeyUp += TreeView_PreviewKeyUp;
         treeView.PreviewKeyDown -= TreeView_PreviewKeyDown;
         treeView.PreviewKeyDown += TreeView_PreviewKeyDown;
         // The worker starts once with an empty expression and caret zero; its first pass runs
         // immediately and it then waits on the event.
         if (_BackgroundWorker == null)
         {
            _BackgroundWorker = new BackgroundWorker();
            _BackgroundWorker.DoWork += (s, e) =>
                                           {
                                              BackgroundWorkMainLoop();
                                           };
            _cursorPosForBackgroundThread = 0;
            _oclExpressionForBackgroundThread = "";
            _BackgroundWorker.RunWorkerAsync();
         }
         // Requests the first refresh for the text placed by SetOcl above.
         InvalidateOptions();
      }

      /// <summary>
      /// Marks the model as faulty and writes the type system's reason into the error pane when the
      /// model cannot be browsed or run.
      /// </summary>
      private void CheckRunnable(IEcoTypeSystem typeSystem)
      {
         if (!typeSystem.IsBrowsable || !typeSystem.IsRunnable)
         {
            theModelHasErrors = true;
            var txt = "Invalid Model\r\n" + TypeSystem.NonRunnableReason;
            PlainTextToRTB(errorRTB, txt);
            AddSecondPairOfEyes(txt);
         }
      }

      /// <summary>
      /// Swaps in a new type system and service, re-resolves the context by its name, and binds
      /// self in a new variable list. Raising _ReInitCursor makes the worker reprocess even
      /// unchanged text against the new model.
      /// </summary>
      public void ReInitTypeSystem(IEcoTypeSystem typeSystem, ITypeService typeService, IExternalVariableList variables)
      {
         m_TypeSystem = typeSystem;
         m_TypeService = typeService;
         if (m_Context != null)
            m_Context = typeSystem.GetClassifierByName(m_Context.Name);
         if (variables != null)
         {
            if (Context != null)
            {
               (variables as IModifiableVariableList).Add(
                 "self", Context);
            }
            m_Variables = variables;
         }
         _ReInitCursor++;
         CheckRunnable(typeSystem);
         InvalidateOptions();
      }

      // Stop the background thread
      public void Closed()
      {
         // The flag is set before the event is signalled so that the woken loop sees it and
         // leaves; the completion popup is closed as well.
         _closed = true;
         _todoEvents.Set();
         if (_theCCPopup != null)
         {
            _theCCPopup.IsOpen = false;
         }
      }

      /// <summary>
      /// Worker thread loop. Each wake compares the published expression and caret with those of
      /// the last pass, plus the reinit counter. Only on a difference does it snapshot for undo,
      /// bump the processing id, type-check and rebuild suggestions, before waiting again.
      /// </summary>
      private void BackgroundWorkMainLoop()
      {
         string lastoclseen = "";
         int lastcursorseen = -1;
         int lastinitcursorseen = -1;
         while (!_closed)
         {
            if (!(
               lastoclseen == _oclExpressionForBackgroundThread && lastcursorseen == _cursorPosForBackgroundThread)
               ||
               lastinitcursorseen != _ReInitCursor
               )
            {
               // Snapshots are taken per processed version, so a burst of keystrokes folded into
               // one wake gives one undo step.
               AddToUndoQueue(_oclExpressionForBackgroundThread);
               // From here on, UI actions queued by the previous pass carry an older id and are
               // dropped by CheckUIUpdateQueue.
               _lastbackgroundprocessingid++;
               // For "  self.x", of length 8 and trimmed length 6, this gives 2.
               _leadingblanksInExpression = _oclExpressionForBackgroundThread.Length - _oclExpressionForBackgroundThread.TrimStart().Length;
               // in this thread we do the work
               bool isTypeRef;
               string trimmedExpressionForOptions;
               // Gives the type at the whole expression or, on error, at the longest prefix that
               // still types, plus whether that prefix named a class.
               var expressionType = CheckCompleteOclAndDoFeedback(_oclExpressionForBackgroundThread, out isTypeRef, out trimmedExpressionForOptions);
               UpdateOptionsAsync(_oclExpressionForBackgroundThread, expressionType, isTypeRef, _cursorPosForBackgroundThread,
                                     trimmedExpressionForOptions);
               // Remembers what was processed; the published fields may be changed by the UI
               // thread meanwhile, and the next wake compares against these copies.
               lastoclseen = _oclExpressionForBackgroundThread;
               lastcursorseen = _cursorPosForBackgroundThread;
               lastinitcursorseen = _ReInitCursor;
            }
            // Blocks until UpdateOptions or Closed signals the event.
            _todoEvents.WaitOne();
         }
      }

      /// <summary>
      /// Appends a snapshot unless it equals the newest entry, and keeps at most 40 by dropping the
      /// oldest.
      /// </summary>
      private void AddToUndoQueue(string ocl)
      {
         lock (undoq)
         {
            if (undoq.Count > 0)
            {
               if (ocl == undoq[undoq.Count - 1]) return;
            }
            undoq.Add(ocl);
            if (undoq.Count > 40)
            {
               undoq.RemoveAt(0);
            }
         }
      }

      private void UndoOp()
      {
         UndoRedoOp(undoq, redoq);
      }

      private void RedoOp()
      {
         UndoRedoOp(redoq, undoq);
      }

      /// <summary>
      /// Pops the newest snapshot from one stack and pushes the current text onto the other. The
      /// worker has usually already snapshotted the text on screen, so a popped entry equal to it
      /// is skipped by popping once more. Example: undo [a, ab] with "ab" shown pushes "ab" twice
      /// to redo and shows "a".
      /// </summary>
      private void UndoRedoOp(List<string> fromList, List<string> toList)
      {
         lock (undoq)
         {
            var currentOcl = PlainTextFromRTB(oclRTB);
            if (fromList.Count > 0)
            {
               var second = fromList[fromList.Count - 1];
               fromList.RemoveAt(fromList.Count - 1);
               toList.Add(currentOcl);
               if (second == currentOcl && fromList.Count > 0) // equals current ocl
               {
                  second = fromList[fromList.Count - 1];
                  fromList.RemoveAt(fromList.Count - 1);
                  toList.Add(currentOcl);
               }
               // Writing the text fires TextChanged, so the worker processes the restored text and
               // records it as a new undo snapshot.
               if (second != currentOcl)
                  PlainTextToRTB(oclRTB, second);
            }
         }
      }

      /// <summary>
      /// Actions queued by the worker for the UI thread; each is tagged with the processing id
      /// current when it was queued.
      /// </summary>
      List<UIUpdateAction> _uiUpdatesActions = new List<UIUpdateAction>();
      internal class UIUpdateAction
      {
         internal Action Action;
         internal int ID;
      }
      /// <summary>
      /// Worker code never touches controls directly: it queues the action here and asks the UI
      /// thread to drain the queue.
      /// </summary>
      private void UpdateUI(Action x)
      {
         lock (_uiUpdatesActions)
         {
            _uiUpdatesActions.Add(new UIUpdateAction {Action = x, ID = _lastbackgroundprocessingid});
         }
         _mainThreadDispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                             (Action)CheckUIUpdateQueue);
      }

      /// <summary>
      /// Runs on the UI thread and posts only those queued actions whose id matches the current
      /// processing id, then clears the queue. Actions from a pass that a newer one has replaced
      /// are dropped without running. The posted actions execute in later dispatcher callbacks,
      /// after EndChange.
      /// </summary>
      private void CheckUIUpdateQueue()
      {
         lock (_uiUpdatesActions)
         {
            try
            {
               oclRTB.BeginChange();
               errorRTB.BeginChange();
               try
               {
                  foreach (var item in _uiUpdatesActions)
                  {
                     if (item.ID == _lastbackgroundprocessingid)
                        _mainThreadDispatcher.BeginInvoke(DispatcherPriority.ContextIdle, item.Action);
                  }
                  _uiUpdatesActions.Clear();
               }
               finally
               {
                  oclRTB.EndChange();
                  errorRTB.EndChange();
               }
            }
            catch (Exception e)
            {
               // Any exception while draining is written into the error pane rather than escaping
               // the dispatcher callback.
               PlainTextToRTB(errorRTB, "Error in Editor - please report -send model:" + e.Message);
            }
         }
      }

      /// <summary>
      /// Return on a tree item behaves like a double click and is marked handled so the tree does
      /// not also process it.
      /// </summary>
      private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Return)
         {
            bool thiswasMoreButton;
            ManageDoubleClick(sender as TreeView, out thiswasMoreButton);
            e.Handled = true;
         }
      }

      /// <summary>
      /// Automatic scrolling of tree items, for example on selection, is suppressed and the item
      /// remembered; arrow key-up scrolls it explicitly later.
      /// </summary>
      public void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
      {
         if (_ReallyDoBringIntoView)
            return;
         e.Handled = true;
         _TreeViewItemInBringIntoView = sender as TreeViewItem;
      }

      /// <summary>
      /// After Up or Down is released, the item remembered during navigation is scrolled into view,
      /// with the guard lifted just for that call.
      /// </summary>
      void TreeView_PreviewKeyUp(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Up || e.Key == Key.Down)
         {
            if (_TreeViewItemInBringIntoView != null)
            {
               _ReallyDoBringIntoView = true;
               _TreeViewItemInBringIntoView.BringIntoView();
               _ReallyDoBringIntoView = false;
            }
         }
      }

      private void TreeView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         bool thiswasMoreButton;
         ManageDoubleClick(sender as TreeView, out thiswasMoreButton);
      }

      private void OclRTB_TextChanged(object sender, TextChangedEventArgs e)
      {
         InvalidateOptions();
      }

      /// <summary>
      /// Hides the close buttons and the host-specific buttons when the editor is embedded inside
      /// another form.
      /// </summary>
      public void InitAsSubForm()
      {
         buttonSubExpression.Visibility = Visibility.Collapsed;
         OK.Visibility = Visibility.Collapsed;
         Cancel.Visibility = Visibility.Collapsed;
         HideModelAccessButton();
         HideExpressionAnalyzeButton();
      }

      /// <summary>
      /// Builds a suggestion node and splits its display text around the first case-insensitive
      /// occurrence of the typed filter. Example: text ".Name" with filter "na" matches at index 1,
      /// giving pre ".", match "Na" and post "me". When there is no filter or no match,
      /// TextPreMatch keeps the whole text set by the constructor.
      /// </summary>
      private TreeNode NewNode(string text, string expr, string pretext, string posttext, string whattheuserenteredsofar, IModelElement ime,
                              IOclOperation ope)
      {
         var tNode = new TreeNode(text, this);
         tNode.PreText = pretext;
         tNode.PostText = posttext;
         var we = whattheuserenteredsofar;
         var cnt = we.Length;
         if (cnt > 0)
         {
            var match = text.ToLower().IndexOf(we.ToLower());
            if (match == 0)
            {
               tNode.TextPreMatch = "";
               tNode.TextMatch = text.Substring(0, cnt);
               tNode.TextPostMatch = text.Substring(cnt, text.Length - cnt);
            }
            else if (match > 0)
            {
               tNode.TextPreMatch = text.Substring(0, match);
               tNode.TextMatch = text.Substring(match, cnt);
               tNode.TextPostMatch = text.Substring(cnt + match, text.Length - (cnt + match));               
            }
         }
         // Tag holds the text inserted into the editor when the suggestion is chosen.
         tNode.Tag = expr;
         tNode.ModelElement = ime;
         tNode.OclOperator = ope;
         return tNode;
      }

      /// <summary>
      /// Sort order is the Prefix character first and the Text second.
      /// </summary>
      private class ListItem : IComparable
      {
         public string Text;
         public string Expr;
         public char Prefix;

         public override string ToString()
         {
            // Generates the text shown in the combo box
            return Text;
         }

         #region IComparable Members

         int IComparable.CompareTo(object obj)
         {
            var LIObj = obj as ListItem;
            var pcomp = Prefix.CompareTo(LIObj.Prefix);
            if (pcomp == 0)
               return Text.CompareTo(LIObj.Text);
            return pcomp;
         }

         #endregion
      }

      /// <summary>
      /// Packs a prefix, display text and expression into a ListItem, returned as object.
      /// </summary>
      object NewItem(char prefix, string text, string expr)
      {
         var lItem = new ListItem();
         lItem.Prefix = prefix;
         lItem.Text = text;
         lItem.Expr = expr;
         return lItem;
      }

      /// <summary>
      /// Returns the root category with this Name, updating its tag, or creates one with empty
      /// Text, the label in TextPreMatch and Expanded set. New categories start collapsed in
      /// visibility until suggestions are applied, and the root list gives them a null Parent.
      /// </summary>
      private TreeNode FindNode(string name, int tag, string text)
      {
         foreach (var n in _theTreeRoot.List)
            if (n.Name == name)
            {
               n.Tag = tag;
               return n;
            }
         var res = new TreeNode("", this) {Tag = tag, Name = name, TextPreMatch = text, Expanded = true};
         _theTreeRoot.List.Add(res);
         return res;
      }

      /// <summary>
      /// PS mode restricts suggestions to persistent classes and to features that are persistent or
      /// not derived.
      /// </summary>
      public bool PsMode
      {
         get { return (TypeService is IOclPsTypeService); }
      }
      public bool ActionMode
      {
         get { return (TypeService is IActionLanguageTypeService); }
      }

      private ITypeService TypeService
      {
         get { return m_TypeService; }
      }

      private IClassifier Context
      {
         get
         {
            return m_Context;
         }
      }

      private IClassifier ExpectedType
      {
         get { return m_ExpectedType; }
      }

      private IEcoTypeSystem TypeSystem
      {
         get
         {
            return m_TypeSystem;
         }
      }

      /// <summary>
      /// Expression text with every line break normalised to CR LF by getOclExpr.
      /// </summary>
      public string OclExpr
      {
         get { return getOclExpr(); }
      }

      public IExternalVariableList Variables
      {
         get
         {
            return m_Variables;
         }
      }


      /// <summary>
      /// Clears the error pane, refreshes the cursor type label, removes the squiggle (-1 means
      /// clear only) and informs the host hooks and the second-pair-of-eyes hook.
      /// </summary>
      private void CleanParserMsg()
      {
         PlainTextToRTB(errorRTB, "");
         UpdateCursorContextInfo();
         SquiggleError(-1, 0);
         IExtraDesignerFunctionsForOclEditor2 extraf2 = GetExtraDesignerFunctionsForOclEditor2;
         if (extraf2 != null)
            extraf2.ErrorWasCleared(errorRTB);
         AddSecondPairOfEyes("");
      }

      /// <summary>
      /// Shows the context classifier name, or "&lt;None&gt;"; without an expected type both
      /// required-type labels are collapsed.
      /// </summary>
      private void UpdateWindowCaption()
      {
         lblContextStart.Text = "";
         lblRequiredType2.Text = "";
         if (Context != null)
            lblContextStart.Text = Context.Name;
         else
            lblContextStart.Text = "<None>";
         if (ExpectedType != null)
            lblRequiredType2.Text = ExpectedType.Name;
         else
         {
            lblRequiredType.Visibility = Visibility.Collapsed;
            lblRequiredType2.Visibility = Visibility.Collapsed;
         }
      }

      /// <summary>
      /// Normalises line breaks to CR LF before writing, then puts the caret at the end and calls
      /// UpdateOptions. Example: "a\r\nb\rc" becomes "a", "b", "c" and is joined as "a\r\nb\r\nc".
      /// </summary>
      private void setOclExpr(string oclExpression)
      {
         var tmp = oclExpression.Replace(_crlf, _cr).Split(_cr[0]);
         var sb = new StringBuilder(oclExpression.Length + 2 * tmp.Length);
         for (int i = 0; i < tmp.Length; i++)
         {
            sb.Append(tmp[i]);
            if (i < (tmp.Length - 1))
               sb.Append(_crlf);
         }
         PlainTextToRTB(oclRTB, sb.ToString());
         SetSelectionRTBLast(oclRTB);
         UpdateOptions();
      }

      private void SetSelectionRTBLast(RichTextBox RTB)
      {
         RTB.CaretPosition = RTB.Document.ContentEnd;
      }

      /// <summary>
      /// Turns every LF into CR, collapses CR CR pairs, splits on CR and joins with CR LF. Example:
      /// "a\r\nb" becomes "a\r\rb", then "a\rb", then "a\r\nb".
      /// </summary>
      private string getOclExpr()
      {
         var sb = new StringBuilder();
         var tmp = PlainTextFromRTB(oclRTB);
         tmp = tmp.Replace('\n', '\r');
         tmp = tmp.Replace("\r\r", "\r"); // fix for CR-CR+LF from resources
         var lines = tmp.Split(new[] {'\r'}); // fix crlf in the string
         for (int i = 0; i <= lines.Length - 1; i++)
         {
            sb.Append(lines[i].Replace("\n", ""));
            if (i < (lines.Length - 1))
               sb.Append((_crlf));
         }
         return sb.ToString();
      }

      /// <summary>
      /// Writes a window of about 100 characters each side of the error plus the message into the
      /// error pane, and paints the offending token pink there. The same token is then squiggled in
      /// the editor. The token runs to a closing », over a two-character operator, from a bracket
      /// to the next separator, or from other text to the next separator.
      /// </summary>
      private void ShowError(string oclExpression, int errorpos, string message, int leadingblanksForSquiggles, Eco.Exceptions.EcoOclErrorException orgex, Eco.Exceptions.EcoOclErrorException secondaryex)
      {
         UpdateCursorContextInfo();
         int lenForSquiggle = 1;
         int errpos = errorpos;
         var exp = oclExpression.Replace(_crlf, _cr);
         // Example: error at 250 in 400 characters gives crompos 150 and ecrompos 350, so 201
         // characters are shown, with "..." added on both sides.
         int crompos = Math.Max(0, errorpos - 100);
         int ecrompos = Math.Min(exp.Length - 1, errorpos + 100);
         oclExpression = exp.Substring(crompos, ecrompos + 1 - crompos);
         if (crompos > 0)
         {
            oclExpression = "..." + oclExpression;
            // The three added dots shift the error index; after subtracting crompos the example
            // index becomes 250 + 3 - 150 = 103, the same character inside the shortened text.
            errorpos = errorpos + 3;
         }
         if (ecrompos < exp.Length - 1)
            oclExpression = oclExpression + "...";
         var tmpMessage = oclExpression + _crlf + _crlf + message;
         PlainTextToRTB(errorRTB, tmpMessage);
         errorpos = errorpos - crompos;
         if (errorpos >= 0 && errorpos < oclExpression.Length)
         {
            exp = oclExpression;
            // Characters that end a token when measuring how much to underline.
            var splitchars = new[] { '.', ':', '@', '|', ';', '\'', ',', ' ', '\r', '*', '+', '-', '/', '=', '[', ']', '<', '>', '(', ')', '{', '}' };
            int endpos;
            if (exp[errorpos] == '«')
               endpos = exp.IndexOf('»', errorpos) + 1;
            else if (exp.IndexOfAny(splitchars, errorpos) == errorpos)
            {
               if (exp.IndexOf(":=", errorpos) == errorpos || exp.IndexOf("->", errorpos) == errorpos || exp.IndexOf("::", errorpos) == errorpos)
                  endpos = errorpos + 2;
               else
               {
                  if (exp[errorpos] == '(')
                     endpos = exp.IndexOfAny(splitchars, errorpos + 1);
                  else if (exp[errorpos] == ')')
                     endpos = exp.IndexOfAny(splitchars, errorpos + 1);
                  else
                     endpos = errorpos + 1;
               }
            }
            else
            {
               // A "." is appended so that a token running to the end of the text still finds an
               // end. Example: "self.nmae + 1" with the error at 5 ends at the space at 9, giving
               // length 4.
               endpos = (exp + ".").IndexOfAny(splitchars, errorpos + 1);
            }
            lenForSquiggle = 1;
            if (endpos != -1 && endpos > errorpos)
            {
               SetSelectionRTB(errorRTB, errorpos, endpos);
               lenForSquiggle = endpos - errorpos;
            }
            else
               SetSelectionRTB(errorRTB, errorpos, errorpos + 1);
            errorRTB.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, Brushes.Pink);
         }


         IExtraDesignerFunctionsForOclEditor2 extraf2 = GetExtraDesignerFunctionsForOclEditor2;
         if (extraf2 != null)
            extraf2.InformThisIsTheCurrentError(orgex,secondaryex,errorRTB);
         AddSecondPairOfEyes(tmpMessage);
         // The squiggle uses the unshortened position plus the leading blanks, because parser
         // positions count from the first non-blank character.
         SquiggleError(errpos+leadingblanksForSquiggles, lenForSquiggle);         
      }

      /// <summary>
      /// Shows the type at the caret with its classifier kind; for a collection the element type
      /// name is shown, for example "Person (Collection)". The labels are hidden when no type was
      /// found.
      /// </summary>
      private void UpdateCursorContextInfo()
      {
         var c = m_CursorContext;
         if (c == null)
         {
            lblContextCursorType.Text = "";
            lblContextCursor.Visibility = Visibility.Collapsed;
            lblContextCursorType.Visibility = Visibility.Collapsed;
         }
         else
         {
            lblContextCursorType.Text = c.Name;
            var ct = c.ClassifierType.ToString();
            if (c.ClassifierType == ClassifierType.Collection)
            {
               if ((c as ICollectionType).ElementType != null)
                  lblContextCursorType.Text = (c as ICollectionType).ElementType.Name;
            }
            lblContextCursorType.Text += " (" + ct + ")";
            lblContextCursor.Visibility = Visibility.Visible;
            lblContextCursorType.Visibility = Visibility.Visible;
         }
      }

      public string AccessToCursorContextAsString
      {
         get { return lblContextCursorType.Text; }
      }

      /// <summary>
      /// Returns a plain-text character index, in which paragraph breaks count as their CR LF
      /// characters, rather than a TextPointer symbol offset.
      /// </summary>
      private int GetPosFromTextPointer(TextPointer cursor)
      {
         var tr = new TextRange(oclRTB.Document.ContentStart, cursor);
         return tr.Text.Length;
      }

      /// <summary>
      /// Converts a plain-text character count into a pointer. Symbol offsets also count element
      /// boundaries, so the offset is probed and the text length measured until that length reaches
      /// x. Short gaps grow the offset by one, gaps over five by half the gap. The start pointer
      /// never moves; only the offset is tuned.
      /// </summary>
      private static TextPointer GetPoint(TextPointer start, int x)
      {
         var res = start;
         var xx = x;
         while(res != null)
         {
            var tmpres = res.GetPositionAtOffset(xx, LogicalDirection.Forward);
            var minus=1;
            // Near the document end the probe backs off one symbol at a time until it gets a valid
            // pointer.
            while (tmpres == null)
            {
               tmpres = res.GetPositionAtOffset(xx-minus, LogicalDirection.Forward);
               minus++;
            }
            var totext = new TextRange(res, tmpres);
            var t = totext.Text;
            if (t.Length>=x)
               break;
            // Example: x = 20 with 12 characters measured grows the offset by 4; with 18 measured
            // it grows by 1.
            if (x-t.Length > 5)
               xx = xx + (x-t.Length)/2;
            else
               xx++;
            // Once the next offset would run past the end, the last valid position is returned
            // instead.
            if (res.GetPositionAtOffset(xx, LogicalDirection.Forward) == null)
               return res.GetPositionAtOffset(xx-1, LogicalDirection.Forward);
         }
         if (res != null)
            res = res.GetPositionAtOffset(xx, LogicalDirection.Forward);
         return res;
      }

      /// <summary>
      /// The end point is measured from the start point, so only the span p2 - p1 is probed a
      /// second time.
      /// </summary>
      private void SetSelectionRTB(RichTextBox rtb, int p1, int p2)
      {
         var startPoint = GetPoint(rtb.Document.ContentStart, p1);
         var endPoint = GetPoint(startPoint, p2 - p1);
         rtb.Selection.Select(startPoint, endPoint);
      }

      /// <summary>
      /// Runs on the worker. A full type check that succeeds queues the status and result type. On
      /// an OCL error it looks for a type for suggestions: first a prefix cut at the error token,
      /// or AllButLast, tried as a class name, then type-checked, then up to four more AllButLast
      /// cuts. It returns that type, the prefix that worked, and whether the prefix named a class.
      /// </summary>
      private IClassifier CheckCompleteOclAndDoFeedback(string oclExpression,out bool isTypeRef, out string trimmedExpressionForOptions)
      {
         isTypeRef = false;
         var typeName = "Unknown";
         IClassifier Result = null;
         trimmedExpressionForOptions = "";
         // An empty expression is typed as the context itself and clears any old error.
         if (oclExpression == null || oclExpression.Length == 0)
         {
            Result = Context;
            UpdateUI(() =>
            {
               CleanParserMsg();
            });
            return Result;
         }
         try
         {
            Result = TypeService.ExpressionType(oclExpression, Context, true, Variables);
            UpdateUI(() =>
            {
               CleanParserMsg();
            });
         }
         catch (Eco.Exceptions.EcoOclErrorException ex)
         {
            var trimmedexpr = oclExpression;
            // Example: "self.nmae.x" with an error at 5 and "nmae" as the second message argument
            // gives the prefix "self.nmae". The guard requires the prefix to be shorter than the
            // whole text.
            if (ex.Position > 0 && ex.Position < trimmedexpr.Length
                && ex.MessageArgs != null && ex.MessageArgs.Count()>1 && ex.MessageArgs[1] is string
                && ex.Position + (ex.MessageArgs[1] as string).Length< trimmedexpr.Length) // hack get the non expanded text
            {
               trimmedexpr = trimmedexpr.Substring(0, ex.Position + (ex.MessageArgs[1] as string).Length);
            }
            else
            {
               trimmedexpr = AllButLast(oclExpression);
            }
            // A prefix that names a classifier marks the caret as sitting on a type, which later
            // limits suggestions to type operations.
            Result = TypeSystem.GetClassifierByName(trimmedexpr);
            if (Result!=null)
            {
               trimmedExpressionForOptions = trimmedexpr;
               isTypeRef = true;
            }
            // A secondary error from a prefix check is forwarded to the host together with the
            // main error.
            Eco.Exceptions.EcoOclErrorException secondaryExcep = null;
            if (Result == null)
            {
               try
               {
                  Result = TypeService.ExpressionType(trimmedexpr, Context, true, Variables);
                  trimmedExpressionForOptions = trimmedexpr;
               }
               catch (Eco.Exceptions.EcoOclErrorException ex2)
               {
                  // use only if not internal error 
                  if (ex2.MessageTemplate != null)
                     secondaryExcep = ex2;
               }
               // Each try cuts one more trailing segment; if AllButLast cannot cut any further,
               // the remaining tries change nothing.
               int morethreetimes = 0;
               while(Result==null && morethreetimes<4)
               {
                  morethreetimes++;
                  var tmptrim = AllButLast(trimmedexpr);
                  if (tmptrim!=trimmedexpr)
                  {
                     trimmedexpr = tmptrim;
                     try
                     {
                        Result = TypeService.ExpressionType(trimmedexpr, Context, true, Variables);
                        trimmedExpressionForOptions = trimmedexpr;
                     }
                     catch (Eco.Exceptions.EcoOclErrorException ex2)
                     {
                        // use only if not internal error
                        if (ex2.MessageTemplate!=null)
                           secondaryExcep = ex2;
                     }
                  }
               }
            }

            // The primary exception always drives the pane and squiggle, whatever type the
            // recovery found.
            UpdateUI(() =>
                         {
                            ShowError(ex.Expression, ex.Position, ex.Message, _leadingblanksInExpression, ex,secondaryExcep);
                            imgError.Visibility = Visibility.Visible;
                            imgOK.Visibility = Visibility.Collapsed;
                         });
            return Result;
         }
         catch (Exception ex)
         {
            // Any other exception is appended to the text already in the error pane.
            Result = null;
            UpdateUI(() =>
                         {
                            string str = PlainTextFromRTB(errorRTB) + _crlf + ex.ToString();
                            PlainTextToRTB(errorRTB, str);
                            imgError.Visibility = Visibility.Visible;
                            imgOK.Visibility = Visibility.Collapsed;        
                            AddSecondPairOfEyes(str);
                         });
            return Result;
         }

         // Success path: "Syntax ok", or "WrongExpectedType" in red when the result does not
         // conform to the expected type, then a blank line and the type name, "Unknown" when the
         // result is null.
         UpdateUI(() =>
                      {
                         imgError.Visibility = Visibility.Collapsed;
                         imgOK.Visibility = Visibility.Visible;
                         string text;
                         if ((ExpectedType != null) && (Result != null) && !Result.ConformsTo(ExpectedType))
                         {
                            text = "WrongExpectedType";
                            lblRequiredType2.Foreground = new SolidColorBrush(Colors.Red);
                            imgError.Visibility = Visibility.Visible;
                            imgOK.Visibility = Visibility.Collapsed;
                         }
                         else
                         {
                            text = "Syntax ok";
                            lblRequiredType2.Foreground = new SolidColorBrush(SystemColors.ControlTextColor);
                         }
                         text += _crlf;
                         if (Result != null)
                            typeName = Result.Name;
                         text = text + _crlf + typeName;
                         PlainTextToRTB(errorRTB, text);
                         SetSelectionRTB(errorRTB, 0, 0);
                         AddSecondPairOfEyes(text);
                      });
         return Result;
      }

      /// <summary>
      /// Passes the shown message together with the expression last published to the worker, the
      /// context and the expected type to the host, when it implements the second interface.
      /// </summary>
      private void AddSecondPairOfEyes(string message)
      {
         var extraf2 = GetExtraDesignerFunctionsForOclEditor2;
         if (extraf2 != null)
            extraf2.AddOptionForSecondPairOfEyes(errorRTB, _oclExpressionForBackgroundThread, message, m_Context, m_ExpectedType);            
      }

      /// <summary>
      /// Null when the type service does not implement IOclTypeFactory.
      /// </summary>
      private IOclTypeFactory TypeFactory
      {
         get
         {
            return TypeService as IOclTypeFactory;
         }
      }

      /// <summary>
      /// Set by Init from the type of the type service.
      /// </summary>
      public OclEditorKind OclEditorKind { get; internal set; }

      /// <summary>
      /// Checking the box renames OK to Apply and shows ApplyAndClose; unchecking hides
      /// ApplyAndClose.
      /// </summary>
      public bool StayOpenSetting
      {
         get
         {
            return StayOpen.IsChecked.Value;
         }
         set
         {
            StayOpen.IsChecked = value;
            if (StayOpen.IsChecked.Value)
            {
               OK.Content = "Apply";
               ApplyAndClose.Visibility = Visibility.Visible;
            }
            else
            {
               ApplyAndClose.Visibility = Visibility.Collapsed;
            }
         }
      }

      /// <summary>
      /// Picks installed operations to offer after the current expression. A null type is first
      /// looked up as a class name from the text or its AllButLast prefix. A name hit offers the
      /// operations of the type meta type and folds the member categories. Matching postfix
      /// operations are filtered by text and sorted into method, trigger, trigger query and
      /// operation lists.
      /// </summary>
      private void OperationHelp(IClassifier expressionType, string oclExpression, string whattheuserenteredsofar,
                                 out int added, bool addall, bool skipthis, bool accepttypeOperationsInHelp,
                                 bool onlytypeOperationsInHelp, bool onlytypeOperationsForPrimitiveTypesInHelp)
      {
         added = 0;
         IOclType type = null;
         var exprTypeOrNameTypeWhenNull = expressionType;
         if (exprTypeOrNameTypeWhenNull == null)
            exprTypeOrNameTypeWhenNull = TypeSystem.GetClassifierByName(oclExpression);
         if (exprTypeOrNameTypeWhenNull == null)
            exprTypeOrNameTypeWhenNull = TypeSystem.GetClassifierByName(AllButLast(oclExpression));

         if (expressionType != null)
         {
            type = TypeFactory.TypeForClassifier(expressionType);
         }
         else if (exprTypeOrNameTypeWhenNull != null)
         {
            // The expression names a type rather than a value, so the type meta type is used and
            // the member categories are folded.
            type = TypeFactory.TypeType;
            _classNode.Expanded = false;
            _attributeNode.Expanded = false;
            _statesNode.Expanded = false;
            _roleNode.Expanded = false;
         }
         var methodNodes = new List<TreeNode>();
         var triggerNodes = new List<TreeNode>();
         var triggerqueryNodes = new List<TreeNode>();
         var operationNodes = new List<TreeNode>();
         if (!skipthis)
            if (type != null)
            {
               // A classifier of kind Type that is not a view model reference switches the type
               // operation filter from namespace to type mode.
               bool namespaceSelected = true;
               bool typeSelected = false;
               if (exprTypeOrNameTypeWhenNull != null)
               {
                  if ( exprTypeOrNameTypeWhenNull.ClassifierType == ClassifierType.Type
                     && exprTypeOrNameTypeWhenNull.ObjectType != typeof(ViewModelReferenceType)
                     ) 
                  {
                     namespaceSelected = false;
                     typeSelected = true;
                  }
               }
               if (_operations == null) _operations = TypeService.InstalledOclOperations;

               var rootType = type;
               var isCollectionYN = false;
               // For a list type the element type is matched against ordinary operations;
               // list-only operations stay allowed through isCollectionYN.
               if (rootType.IsListType())
               {
                  rootType = rootType.ElementType;
                  isCollectionYN = true;
               }
               for (int i = 0; i < _operations.Length; i++)
               {
                  var sym = _operations[i];

                  var doit = false;
                  // A type operation qualifies on a type reference when accepttypeOperationsInHelp
                  // allows it and either its first parameter is "<Type>" or the type conforms to
                  // that parameter's UML type.
                  if (sym.IsTypeOperation) // it is a e.g. Car.System or Car.allInstances
                  {
                     if (exprTypeOrNameTypeWhenNull != null)
                     {
                        doit = false;
                        var isTypeOperation = (sym.FormalParameters[0].Name() == "<Type>");

                        // On a primitive type reference, only operations whose first parameter
                        // carries a UML type that the primitive conforms to are kept.
                        if (exprTypeOrNameTypeWhenNull is IPrimitiveType && typeSelected)
                        {
                           if (sym.FormalParameters[0] is OclTypeImpl &&
                              (sym.FormalParameters[0] as OclTypeImpl).HasUmlType()) // exprs like item:=.a
                           {
                              doit = exprTypeOrNameTypeWhenNull.ConformsTo(sym.FormalParameters[0].UMLType);
                           }
                        }
                        else if (accepttypeOperationsInHelp)
                        {
                           doit = isTypeOperation || exprTypeOrNameTypeWhenNull.ConformsTo(sym.FormalParameters[0].UMLType);
                        }
                     }
                  }
                  else if (!onlytypeOperationsInHelp && !onlytypeOperationsForPrimitiveTypesInHelp)
                  {
                     // An ordinary operation needs its first parameter to accept the root type;
                     // operations on lists are hidden for non-list expressions, and "<Type>" or
                     // Any-list ones are hidden in type mode.
                     bool parMediatorYN = sym.FormalParameters[0].IsListType();
                     bool doit2 = true;
                     if(parMediatorYN)
                     {
                        if (sym.FormalParameters[0].ElementType == OclTypeImpl.AnyType() &&
                            !namespaceSelected) // VariableNamespace.Forall that should not be included
                        {
                           doit2 = false;
                        }
                     }

                     bool isTypeOperation = (sym.FormalParameters[0].Name() == "<Type>");
                     if (isTypeOperation && !namespaceSelected) // VariableNamespace.Forall that should not be included
                        doit2 = false;
                     if (!isCollectionYN && parMediatorYN)
                        doit2 = false;
                     if (doit2)
                        doit = (rootType != null) && (rootType.ConformsTo(sym.FormalParameters[0]) || isTypeOperation);
                  }
                  // Only postfix operations are suggested after an expression; the rest are
                  // skipped even when they match.
                  if (sym.IsPostFix && doit)
                  {
                     string symbolAsText = GetSymbolAsText(sym);
                     string k = symbolAsText;
                     if (MatchFilterPrefix(symbolAsText, whattheuserenteredsofar) || addall)
                     {
                        added = added + 1;
                        var tNode = NewNode(k,
                                            symbolAsText,
                                            "",
                                            ": " + sym.ResultType.Name(),
                                            whattheuserenteredsofar, null, sym);
                        nodeList.Add(tNode, sym);
                        if (sym is OclMethod)
                           methodNodes.Add(tNode);
                        else if (sym is OclTrigger)
                           triggerNodes.Add(tNode);
                        else if (sym is OclTriggerQuery)
                           triggerqueryNodes.Add(tNode);
                        else
                           operationNodes.Add(tNode);
                     }
                  }
               }
            }
         // Every category gets a fresh pending list, even an empty one, so stale entries disappear
         // when it is applied.
         AddSortedNodesSuggestion(_methodNode, methodNodes);
         AddSortedNodesSuggestion(_oclOperationNode, operationNodes);
         AddSortedNodesSuggestion(_triggerNode, triggerNodes);
         AddSortedNodesSuggestion(_triggerQueryNode, triggerqueryNodes);
      }

      /// <summary>
      /// Caches the formal presentation per operation, because every pass asks for it again.
      /// </summary>
      string GetSymbolAsText(IOclOperation symbol)
      {
         string res;
         if (_symbolAsText.TryGetValue(symbol,out res))
         {
            return res;
         }
         else
         {
            res = OclParserCoreBackend.GetFormalPresentation(symbol);
            _symbolAsText.Add(symbol,res);
            return res;
         }
      }

      /// <summary>
      /// Case-insensitive substring test under the invariant culture rather than a prefix test; an
      /// empty filter matches everything. Example: "na" matches both ".Name" and ".Surname".
      /// </summary>
      bool MatchFilterPrefix(string expr, string whatUserEnteredSoFar)
      {
         return whatUserEnteredSoFar == string.Empty ||
                expr.ToUpper(CultureInfo.InvariantCulture).Contains(whatUserEnteredSoFar.ToUpper(CultureInfo.InvariantCulture));
      }

      /// <summary>
      /// Sorts by Text and stores the list as pending on the category, resetting the page cursor so
      /// paging starts again from the first entry.
      /// </summary>
      private void AddSortedNodesSuggestion(TreeNode parent, List<TreeNode> nodes)
      {
         nodes.Sort(new NodeComparer());
         parent.SuggestionToMaybeApply = nodes;
         parent.SuggestionToMaybeApplyNextIndexToDo = 0;
      }

      private class NodeComparer : IComparer<TreeNode>
      {
         public int Compare(TreeNode x, TreeNode y)
         {
            return string.Compare(x.Text, y.Text);
         }
      }

      /// <summary>
      /// Compares node tags, which must implement IComparable; debug builds assert that both tags
      /// are set.
      /// </summary>
      private class TagComparer : IComparer<TreeNode>
      {
         public int Compare(TreeNode x, TreeNode y)
         {
            Debug.Assert(x.Tag!=null,"node " +x.Text+" has no tag");
            Debug.Assert(y.Tag!=null,"node " +y.Text+" has no tag");
            return (x.Tag as IComparable).CompareTo(y.Tag);
         }
      }

      /// <summary>
      /// Queued through UpdateUI, so it runs on the UI thread and only if no newer pass has
      /// started. If the visible children already equal the pending list in count, Text and
      /// TextMatch, the tree is left untouched. Otherwise the children are cleared and the first
      /// page added; an empty category is hidden.
      /// </summary>
      private void AddSortedNodesApply(TreeNode parent)
      {
         UpdateUI(() =>
                     {
                        parent.Expanded = true;
                        parent.Visible = Visibility.Visible;
                        bool rebuildList = true;
                        var tosync = parent.SuggestionToMaybeApply;
                        if (tosync != null && parent.NodesList.Count == tosync.Count)
                        {
                           rebuildList = false;
                           int urle = 0;
                           foreach (TreeNode item in parent.NodesList)
                           {
                              if (item.Text != tosync[urle].Text || item.TextMatch != tosync[urle].TextMatch)
                              {
                                 rebuildList = true;
                                 break;
                              }
                              urle++;
                           }
                        }
                        if (rebuildList)
                        {
                           parent.NodesList.Clear();
                           // do partofListIfStillValid e.g. the latest called
                           if (tosync != null)
                           {
                              DoPartOfListIfStillValid(parent, tosync);
                           }
                        }
                        if (parent.NodesList.Count > 0)
                           parent.Visible = Visibility.Visible;
                        else
                           parent.Visible = Visibility.Collapsed;
                     });
      }

      /// <summary>
      /// Adds up to ten pending entries from the page cursor and then a More node whose action
      /// repeats this call. The reference check makes a click on an old More node do nothing once a
      /// newer list has replaced it. Example: 25 entries show 10 and More, then 20 and More, then
      /// all 25.
      /// </summary>
      private void DoPartOfListIfStillValid(TreeNode parent, List<TreeNode> nodestoupdatewith)
      {
         
         if (parent.SuggestionToMaybeApply == nodestoupdatewith)
         {
            var cummulativeCount = parent.SuggestionToMaybeApplyNextIndexToDo;
            int thisHitCount = 0;
            // The More node is taken out first and appended again after the new page, so it always
            // stays last.
            parent.RemoveTheMoreButtonNode();
            for (int i = cummulativeCount; i < nodestoupdatewith.Count; i++)
            {
               var item = nodestoupdatewith[i];
               parent.Nodes.Add(item);
               item.Expanded = true;
               item.Visible = Visibility.Visible;
               // Only the first node added after an invalidation refreshes the documentation
               // corner; the flag is then cleared.
               if (_UpdateDocumentationCornerForFirstTreeNode)
               {
                  _UpdateDocumentationCornerForFirstTreeNode = false;
                  UpdateDocumentationCorner(item);
               }
               thisHitCount++;
               parent.SuggestionToMaybeApplyNextIndexToDo = i+1;
               if (thisHitCount == 10)
               {
                  parent.AddTheMoreButtonNode(() =>
                                                 {
                                                    DoPartOfListIfStillValid(parent, nodestoupdatewith);
                                                 });
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Lists every variable whose name passes the filter, or every variable when addall is set,
      /// with its static type after a colon. When skipthis is set the category still receives an
      /// empty list and is cleared.
      /// </summary>
      private void VariableHelp(IClassifier expressionType, string whattheuserenteredsofar,
                                   out int added, bool addall, bool skipthis)
      {
         added = 0;
         var varNodes = new List<TreeNode>();
         if (!skipthis)
            if (Variables != null)
            {
               foreach (var ev in Variables)
               {
                  var sym = ev.Name;
                  string p = "";
                  if (ev.StaticUmlType != null)
                     p = ": " + ev.StaticUmlType.Name;
                  if (MatchFilterPrefix(sym, whattheuserenteredsofar) || addall)
                  {
                     added = added + 1;
                     var tNode = NewNode(sym, sym, "",
                                         p,
                                         whattheuserenteredsofar, null, null);
                     varNodes.Add(tNode);
                  }
               }
            }
         AddSortedNodesSuggestion(_variableNode, varNodes);
      }


      /// <summary>
      /// Fills the attribute, role and state categories for expressionType; when skipthis is set
      /// they receive empty lists and are cleared.
      /// </summary>
      private void MemberHelp(IClassifier expressionType, string whattheuserenteredsofar, out int added,
                                 bool addall, bool skipthis, bool onlytypeOperationsInHelp, bool onlytypeOperationsForPrimitiveTypesInHelp)
      {
         added = 0;
         var attributeNodes = new List<TreeNode>();
         var roleNodes = new List<TreeNode>();
         var stateNodes = new List<TreeNode>();
         if (!skipthis)
         {
            int tmpadded;
            HandleAddMembersToTree(expressionType, attributeNodes, roleNodes, stateNodes, whattheuserenteredsofar, out tmpadded, addall,onlytypeOperationsInHelp, onlytypeOperationsForPrimitiveTypesInHelp);
            added += tmpadded;
         }
         AddSortedNodesSuggestion(_attributeNode, attributeNodes);
         AddSortedNodesSuggestion(_statesNode, stateNodes);
         AddSortedNodesSuggestion(_roleNode, roleNodes);
      }

      /// <summary>
      /// Lists model classes that pass the filter, only persistent ones in PS mode. The text after
      /// the name shows the superclass, abstract, link and implicit flags, and an instance count
      /// when the "MDRStatsCount" tag differs from its default "-1".
      /// </summary>
      private void ClassesHelp(string whattheuserenteredsofar, out int added, bool addall, bool skipthis)
      {
         added = 0;
         var nodes = new List<TreeNode>();
         if (!skipthis)
            foreach (IClass typeSystemClass in TypeSystem.AllClasses)
            {
               TreeNode tNode = null;
               if (typeSystemClass.Persistent || !PsMode)
               {
                  var lItemExpr = typeSystemClass.Name;
                  if (MatchFilterPrefix(lItemExpr, whattheuserenteredsofar) || addall)
                  {
                     var x = "";
                     if (typeSystemClass.SuperClass != null)
                        x = " :" + typeSystemClass.SuperClass.Name;
                     if (typeSystemClass.IsAbstract)
                        x = x + " Abstract";
                     if (typeSystemClass.IsLinkClass)
                        x = x + " Link";
                     if (typeSystemClass.IsImplicit)
                        x = x + " Implicit";
                     var tmp = typeSystemClass.TaggedValues.ValueForTag("MDRStatsCount", "-1");
                     if(tmp!="-1")
                        x = x + " count:" + tmp;
                     var p = "";
                     added = added + 1;
                     tNode = NewNode(typeSystemClass.Name, lItemExpr, p,
                                     x,
                                     whattheuserenteredsofar, typeSystemClass, null);
                     nodes.Add(tNode);
                  }
               }
            }
         AddSortedNodesSuggestion(_classNode, nodes);
      }

      /// <summary>
      /// Collects attribute, role, method and state suggestions from the item type of
      /// expressionType. Methods go into the attribute list. Multi-valued ends show as
      /// List&lt;T&gt; with optional max and average stats tags. States appear as "#State" and one
      /// nested level as "#State.Sub", prefixed by the name of the region's state attribute.
      /// </summary>
      private void HandleAddMembersToTree(IClassifier expressionType, List<TreeNode> attributeNodes, List<TreeNode> roleNodes, List<TreeNode> stateNodes, string whattheuserenteredsofar,
                                   out int added, bool addall, bool onlytypeOperationsInHelp, bool onlytypeOperationsForPrimitiveTypesInHelp)
      {
         added = 0;
         // In primitive type-reference mode no members are offered, only type operations.
         if (onlytypeOperationsForPrimitiveTypesInHelp)
            return;
         if (expressionType != null)
         {
            expressionType = Eco.Handles.HandleUtils.ItemType(expressionType);
            if ((expressionType != null) && expressionType is IFeaturedType)
            {
               var p = (expressionType as IFeaturedType);
               foreach (IStructuralFeature f in p.AllStructuralFeatures)
               {
                  // Outside PS mode every feature passes; in PS mode a feature must be persistent
                  // or not derived.
                  if ((f.Persistent || !f.IsDerived) || !PsMode)
                  {


                     var atr = f as IAttribute;
                     if (atr != null)
                     {
                        var cnt = "." + atr.Name;
                        var lItemExpr = cnt;
                        var pre = "";
                        var post = "";
                        post = ": " + atr.Type_.Name;
                        pre = atr.Owner.Name;
                        if (MatchFilterPrefix(cnt, whattheuserenteredsofar) || addall)
                        {
                           added = added + 1;
                           attributeNodes.Add(NewNode(lItemExpr.Trim(), cnt, pre, post, whattheuserenteredsofar, atr, null));
                        }
                     }
                     else if (f is IAssociationEnd)
                     {
                        var ai = f as IAssociationEnd;
                        var cnt = "." + ai.Name;
                        var lItemExpr = cnt;
                        var pre = "";
                        var post = "";
                        // Unbounded ends and ends with an upper bound above one are shown as
                        // lists.
                        if ((ai.Multiplicity.Upper > 1 || ai.Multiplicity.IsUnbounded))
                        {
                           post = ": List<" + ai.Type_.Name + ">";
                           var statsMax = ai.TaggedValues.ValueForTag("MDRStatsMax", "-1");
                           if (statsMax != "-1")
                           {
                              var statsAvg = ai.TaggedValues.ValueForTag("MDRStatsAvg", "-1");
                              post = post + " count:" + statsMax + "/" + statsAvg;
                           }

                        }
                        else
                           post = ": " + ai.Type_.Name;
                        pre = ai.Owner.Name;
                        if (MatchFilterPrefix(cnt, whattheuserenteredsofar) || addall)
                        {
                           added = added + 1;
                           roleNodes.Add(NewNode(lItemExpr.Trim(), cnt, pre, post, whattheuserenteredsofar, ai, null));
                        }
                     }
                     else if (f.FeatureType == FeatureType.Method)
                     {
                        var cnt = "." + f.Name;
                        var lItemExpr = cnt;
                        var pre = "";
                        var post = "";
                        post = ": " + f.Type_.Name;
                        pre = "";
                        if (MatchFilterPrefix(cnt, whattheuserenteredsofar) || addall)
                        {
                           added = added + 1;
                           attributeNodes.Add(NewNode(lItemExpr.Trim(), cnt, pre, post, whattheuserenteredsofar, f, null));
                        }
                     }
                  }
               }
               // states

               if (expressionType is IClass) {
                  var sm = (expressionType as IClass).StateMachine;
                  if (sm != null) {
                     foreach (IRegion reg in sm.Regions) {
                        foreach (IState sta in reg.States) {
                           if (sta != null) {
                              var cnt = "#" + sta.Name;
                              var lItemExpr = cnt;
                              string pre = "";
                              pre = reg.StateAttribute.Name + " ";
                              if (MatchFilterPrefix(cnt, whattheuserenteredsofar) || addall) {
                                 added = added + 1;
                                 stateNodes.Add(NewNode(lItemExpr.Trim(), cnt, pre, "", whattheuserenteredsofar, sta, null));
                              }
                              // Only composite states with regions are expanded, and only one
                              // level deep.
                              if (sta.IsComposite && sta.Regions.Count != 0) {
                                 foreach (IRegion creg in sta.Regions) {
                                    foreach (IState csta in creg.States) {
                                       if (csta != null) {
                                          var ccnt = "#" + sta.Name + "." + csta.Name;
                                          var clItemExpr = ccnt;
                                          if (MatchFilterPrefix(ccnt, whattheuserenteredsofar) || addall) {
                                             added = added + 1;
                                             stateNodes.Add(NewNode(clItemExpr.Trim(), ccnt, pre, "", whattheuserenteredsofar,
                                                                    csta, null));
                                          }
                                       }
                                    }

                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// True only when the persistence tagged value exists and equals the transient value.
      /// </summary>
      internal static bool CheckIsTransient(IModelElement me)
      {
         ITaggedValue tv = me.TaggedValues.GetItemByTag(UmlTaggedValues.Persistence.Tag);
         if (tv != null && tv.Value == UmlTaggedValues.PersistenceTV.Transient)
            return true;
         else
            return false;
      }

      /// <summary>
      /// Publishes the current text and caret index to the worker and wakes it; it returns at once
      /// unless InvalidateOptions raised the flag. Without a type service on a model not flagged as
      /// faulty, "No Context" is shown instead.
      /// </summary>
      private void UpdateOptions()
      {
         if (!_optionsInvalidated) return;
         _optionsInvalidated = false;
         if (!theModelHasErrors && TypeService == null)

         {
            var txt = "No Context";
            PlainTextToRTB(errorRTB, txt);
            AddSecondPairOfEyes(txt);
         }
         else if (TypeSystem.IsBrowsable)
         {
            // Both fields are written before the event is set, so the woken worker reads a
            // consistent pair.
            _oclExpressionForBackgroundThread = PlainTextFromRTB(oclRTB);
            _cursorPosForBackgroundThread = GetPosFromTextPointer(oclRTB.CaretPosition);
            _todoEvents.Set();
         }
      }

      /// <summary>
      /// Runs on the worker after the type check. It parses the text, finds the node at the caret
      /// and collects nodes for coloring. Loop and let variables are temporarily added with
      /// inferred types, and the type and filter text at the caret are worked out. Categories are
      /// skipped by the character before the caret, and filled with fallbacks when nothing matched.
      /// The temporary variables are removed in finally.
      /// </summary>
      private void UpdateOptionsAsync(string oclExpression, IClassifier expressionType, bool isTypeRef, int cursorpos, string trimmedExpressionForOptions)
      {
         bool isTypeNode = false; // depends
         bool onlytypeOperationsInHelp = false; // depends
         bool onlytypeOperationsForPrimitiveTypesInHelp = false; // depends
         var userInputSoFarVerb = ""; // depends
         // Placeholder member name put after a dot at the caret so that text ending in "." still
         // parses as a member access. Example: "self." with the caret at 5 becomes "self.qwqw"
         // with the caret at 9; the filter text is reset if it equals the marker.
         var userInputMarker = "qwqw";
         List<LoopVar> variablesWeShouldRemove = new List<LoopVar>();
         // Filled once, on the first pass, from the modifiable variable list.
         if (_knownVariables.Count==0)
         {
            _knownVariables=new Dictionary<string, IExternalVariable>();
            if (Variables is IModifiableVariableList)
            {
               foreach (var item in Variables as IModifiableVariableList)
               {
                  if(!_knownVariables.ContainsKey(item.Name))
                  _knownVariables.Add(item.Name,item);
               }
            }
         }
         try
         {
            var oldExpr = oclExpression;
            if (oclExpression.Length > 0 && cursorpos > 0 && oclExpression.Length >= cursorpos && oclExpression.Substring(cursorpos - 1, 1) == ".")
            {
                  oclExpression = oclExpression.Substring(0, cursorpos) + userInputMarker + oclExpression.Substring(cursorpos);
                  cursorpos += 4;
            }
            // A fresh list per pass; the tree walk below fills it for the coloring pass.
            _nodesForTextColoring = new List<Coloring>();
            var entry = TypeService.ExpressionSyntacticParseTree(oclExpression, Context, false, Variables) as OclEntry;
            if (entry == null || entry.OclNode == null)
            {
               // When the full text does not parse, the prefix that passed the type check is
               // parsed instead, with the caret clamped to its length.
               if (trimmedExpressionForOptions.Length < cursorpos)
                  cursorpos = trimmedExpressionForOptions.Length;
               entry = TypeService.ExpressionSyntacticParseTree(trimmedExpressionForOptions, Context, false, Variables) as OclEntry;
            }
            if (entry != null && entry.OclNode != null)
            {
               bool foundpoint;
               OclNode oclNodeForText = null;
               // Node positions are measured from the first non-blank character, hence the caret
               // minus the leading blanks.
               WalkTreeFindNodeForPosition(entry.OclNode, cursorpos-_leadingblanksInExpression, out foundpoint, variablesWeShouldRemove,ref oclNodeForText);
               InvalidateTextColor(oldExpr);
               // Loop and let variables already known as real variables are dropped from the
               // removal list so finally keeps them. The others are added with the type of their
               // source node, using the element type for collections, so that suggestions and type
               // checks inside the lambda know them.
               foreach (var item in variablesWeShouldRemove.ToArray())
               {
                  if (item.Node != null && !string.IsNullOrEmpty(item.Name))
                  {
                     // Let actual variable values shadow these placeholder variables
                     if (_knownVariables.ContainsKey(item.Name))
                        variablesWeShouldRemove.Remove(item);
                     else
                     {
                        var fetype = ContextTypeAtNode(entry.OclNode,item.Node);
                        if (fetype != null)
                        {
                           if(fetype is ICollectionType)
                              fetype = (fetype as ICollectionType).ElementType;
                           (Variables as IModifiableVariableList).Add(item.Name,fetype);
                        }
                     }
                  }
               }
               
               if (foundpoint)
               {
                  string cnode;
                  // Type at the node under the caret together with the OCL text rebuilt for it.
                  var t=ContextTypeAtNodeAndExpression(entry.OclNode,oclNodeForText,out cnode);
                  if(t!=null)
                  {
                     m_CursorContext=t;
                     expressionType = t;
                     _cursorContextExpression = cnode;
                     // On a member node, suggestions are for the owner's type, filtered by the
                     // member name, so ".na" after self lists members of self's type that contain
                     // "na".
                     if (oclNodeForText is TBoldOclMember)
                     {
                        isTypeNode = (oclNodeForText as TBoldOclMember).IsTypeNode;
                        m_CursorCurrentNodeText = (oclNodeForText as TBoldOclMember).MemberName; 
                        var memberOf=ContextTypeAtNode(entry.OclNode, (oclNodeForText as TBoldOclMember).MemberOf);
                        if(memberOf!= null)
                        {
                           expressionType = memberOf;
                           // When the owner is a bare name that resolves to a class, only type
                           // operations are offered; when it resolves to another classifier, only
                           // type operations for primitives.
                           if ((oclNodeForText as TBoldOclMember).MemberOf is OclTypeNode)
                           {
                              // fix "TMP1.X"->any( true)
                              var cls = m_TypeSystem.GetClassifierByName(((oclNodeForText as TBoldOclMember).MemberOf as OclTypeNode).TypeName);
                              var isElementClass = cls is IClass;
                              if (isElementClass)
                              {
                                 isTypeNode = true;
                                 onlytypeOperationsInHelp = true;
                              }
                              else if (cls != null)
                              {
                                 onlytypeOperationsForPrimitiveTypesInHelp = true;
                              }
                           }
                        }
                     }
                     else if (oclNodeForText is OclTypeNode)
                     {
                        // A type node at the caret offers only type operations.
                        m_CursorCurrentNodeText = (oclNodeForText as OclTypeNode).TypeName;
                        isTypeNode = true;
                        onlytypeOperationsInHelp = true;
                     }
                     else if (oclNodeForText is OclOperation)
                     {
                        // cursor after forAll result lambda
                        isTypeNode = (oclNodeForText as OclOperation).Args[0] is OclTypeNode;
                        // Caret just after an operation, for example after a lambda; type mode
                        // applies when the operation's source is a type node.
                        m_CursorCurrentNodeText = (oclNodeForText as OclOperation).OperationName;
                     }
                     else
                     {
                        m_CursorCurrentNodeText = "";
                     }
                  }
                  else
                  {
                     m_CursorContext=null;
                     m_CursorCurrentNodeText = "";
                     _cursorContextExpression = "";
                  }
                  // The filter is the text of the node at the caret.
                  userInputSoFarVerb = GetTextFromNode(oclNodeForText);
               }
               else
               {
                  // just did not find it - type is timetype or classname without trailing
                  m_CursorContext = null;
                  // With no node at the caret, a class-name prefix that is not a collection still
                  // switches to type operations.
                  if (isTypeRef && !(expressionType is ICollectionType))
                  {
                     isTypeNode = true;
                     onlytypeOperationsInHelp = true;
                  }
               }
            }else{
               InvalidateTextColor(oldExpr);
            }

            bool skipMemberHelp = false;
            bool skipVariableAndClassHelp = false;
               // After "->" member suggestions are skipped; after ".", ")" or "]" variable and
               // class suggestions are skipped.
               if (oclExpression.Length >= cursorpos)
               {
                  if (cursorpos > 2 && oclExpression.Substring(cursorpos - 2, 2) == "->")
                  {
                     skipMemberHelp = true;
                  }
                  if (cursorpos > 1 && oclExpression.Substring(cursorpos - 1, 1) == ".")
                  {
                     skipVariableAndClassHelp = true;
                  }
                  if (cursorpos > 1 && oclExpression.Substring(cursorpos - 1, 1) == ")")
                  {
                     skipVariableAndClassHelp = true;
                  }
                  if (cursorpos > 1 && oclExpression.Substring(cursorpos - 1, 1) == "]")
                  {
                     skipVariableAndClassHelp = true;
                  }
               }

            if (userInputSoFarVerb == userInputMarker)
               userInputSoFarVerb = "";

            int memberAdded;
            int operationAdded;
            int variableAdded;
            int classAdded;

            // Members, operations and variables come first. If a type is known and all three are
            // empty, members are listed again without the filter. Classes follow, and if the three
            // are still empty the context's members and variables are listed unfiltered.
            MemberHelp(expressionType, userInputSoFarVerb, out memberAdded, false, skipMemberHelp, onlytypeOperationsInHelp, onlytypeOperationsForPrimitiveTypesInHelp);
            OperationHelp(expressionType, oclExpression, userInputSoFarVerb, out operationAdded, false, false, isTypeNode, onlytypeOperationsInHelp, onlytypeOperationsForPrimitiveTypesInHelp);
            VariableHelp(expressionType, userInputSoFarVerb, out variableAdded, false, skipVariableAndClassHelp);
            if (expressionType != null && memberAdded == 0 && operationAdded == 0 && variableAdded == 0)
               MemberHelp(expressionType, userInputSoFarVerb, out memberAdded, true, skipMemberHelp, onlytypeOperationsInHelp, onlytypeOperationsForPrimitiveTypesInHelp);
            ClassesHelp(userInputSoFarVerb, out classAdded, false, skipVariableAndClassHelp);
            if (memberAdded == 0 && variableAdded == 0 && operationAdded == 0)
            {
               MemberHelp(Context, userInputSoFarVerb, out memberAdded, true, false, onlytypeOperationsInHelp, onlytypeOperationsForPrimitiveTypesInHelp);
               VariableHelp(Context, userInputSoFarVerb, out variableAdded, true, false);
            }
            // Each apply is queued for the UI thread with the current processing id.
            AddSortedNodesApply(_classNode);
            AddSortedNodesApply(_triggerNode);
            AddSortedNodesApply(_triggerQueryNode);
            AddSortedNodesApply(_attributeNode);
            AddSortedNodesApply(_statesNode);
            AddSortedNodesApply(_roleNode);
            AddSortedNodesApply(_methodNode);
            AddSortedNodesApply(_oclOperationNode);
            AddSortedNodesApply(_variableNode);
         }
         finally
         {
            // The temporary loop and let variables are removed even when parsing or suggestion
            // building throws.
            if (variablesWeShouldRemove.Count > 0 && Variables is IModifiableVariableList)
            {
               foreach (var item in variablesWeShouldRemove)
               {
                  if (!string.IsNullOrEmpty(item.Name))
                     (Variables as IModifiableVariableList).Remove(item.Name);
               }
            }
         }
      }

      /// <summary>
      /// Called from the worker. It queues one coloring pass per distinct expression; the flag
      /// keeps a second pass from queueing until the pending one starts.
      /// </summary>
      private void InvalidateTextColor(string currentexpression)
      {
         if(_TextColorInvalidated)
            return;
         if(currentexpression!=_lastseenexpression)
         {
            _lastseenexpression =currentexpression;
            _TextColorInvalidated = true;
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
         {
            _TextColorInvalidated = false;
            DoTextColoring(currentexpression);
         }));
         }
      }

      /// <summary>
      /// Opens the completion popup at the bottom right of the character before the caret, sharing
      /// the tree root with the side tree. Its handlers are attached only on first use. The popup
      /// closes when keyboard focus leaves it, and after layout focus moves to the first visible
      /// suggestion.
      /// </summary>
      private void UpdateCodeCompletionWidget()
      {
         var pos = oclRTB.CaretPosition;
         Rect rect = pos.GetCharacterRect(LogicalDirection.Backward);
         if (_theCCPopup == null)
         {
            _theCCPopup = ThePopUp;
            _theCCPopup.Placement=PlacementMode.Relative;
            _theCCPopup.PlacementTarget=oclRTB;
            popuptreeView.ItemsSource = _theTreeRoot.List;
            _theCCPopup.PreviewKeyDown += _theCCPopup_PreviewKeyDown;
            _theCCPopup.IsKeyboardFocusWithinChanged +=
               (s, e) =>
               {
                  _theCCPopup.IsOpen = _theCCPopup.IsKeyboardFocusWithin;
               };
            popuptreeView.MouseDoubleClick += TreeView_MouseDoubleClick;
            popuptreeView.PreviewLostKeyboardFocus += (s, e) =>
                                                         {
                                                            if (e.OldFocus == null)
                                                            {
                                                            }
                                                         };
         }
         _theCCPopup.HorizontalOffset = rect.BottomRight.X;
         _theCCPopup.VerticalOffset = rect.BottomRight.Y;
         _theCCPopup.IsOpen = true;
         popuptreeView.Focus();
         // Deferred to ContextIdle so the popup tree has generated its item containers before one
         // is focused.
         Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                                                                            {
                                                                               popuptreeView.Focus();
                                                                               FindFirstVisibleNodeInTreeAndFocus( popuptreeView);
                                                                            }));

      }

       /// <summary>
       /// Focuses the first visible child of the first visible category, or the category itself
       /// when no container is returned for the child. It stops after that first candidate.
       /// </summary>
       private void FindFirstVisibleNodeInTreeAndFocus( TreeView tv)
        {
            foreach (var item in tv.Items)
            {
                if ((item as TreeNode).Visible == Visibility.Visible)
                {
                    foreach (var item2 in (item as TreeNode).NodesList)
                    {
                        if (item2.Visible == Visibility.Visible)
                        {
                            var tvi = tv.ItemContainerGenerator.ContainerFromItem(item2) as TreeViewItem;
                            if (tvi != null)
                            {
                                tvi.Focus();
                            }
                            else
                            {
                                var tvi2 = tv.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                                if (tvi2 != null)
                                {
                                    tvi2.Focus();
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }

      /// <summary>
      /// Changing the offset and restoring it makes the open popup recompute its position relative
      /// to the editor.
      /// </summary>
      public void LocationChanged()
      {
         if (_theCCPopup != null)
         {
            _theCCPopup.HorizontalOffset += 1;
            _theCCPopup.HorizontalOffset -= 1;
         }
      }

      /// <summary>
      /// Inside the popup, Return inserts the selected suggestion, or pages on the More node and
      /// reopens the popup. Escape closes it, Backspace deletes in the editor, and letter keys are
      /// replayed to the editor so typing continues with the popup open.
      /// </summary>
      void _theCCPopup_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Return)
         {
            e.Handled = true;
            bool thiswasMoreButton;
            ManageDoubleClick(popuptreeView, out thiswasMoreButton);
            if (thiswasMoreButton)
            {
               UpdateCodeCompletionWidget();
            }
            else
            {
               _theCCPopup.IsOpen = false;
               oclRTB.Focus();
            }
         }
         else if (e.Key == Key.Escape)
         {
            _theCCPopup.IsOpen = false;
            e.Handled = true;
            oclRTB.Focus();
         }
         else if (e.Key == Key.Back)
         { 
            EditingCommands.Backspace.Execute(null,oclRTB);
            e.Handled = true;
         }
         else if (e.Key >= Key.A && e.Key <= Key.Z)
         {
            // The pressed letter key is converted to a character and raised on the editor as a
            // preview text input event and then a text input event.
            var k = Convert.ToChar(53 + (int)e.Key) + "";
            var textComposition = new TextComposition(InputManager.Current, oclRTB, k);

            var args = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, textComposition);
            args.RoutedEvent = TextCompositionManager.PreviewTextInputEvent;
            oclRTB.RaiseEvent(args);
            args = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, textComposition);
            args.RoutedEvent = TextCompositionManager.TextInputEvent;
            oclRTB.RaiseEvent(args);
            e.Handled = true;
         }
      }

      /// <summary>
      /// Text a node covers in the source, used both for the caret hit test and for the length of
      /// each colored span; the unary minus operator is shown as "-".
      /// </summary>
      private string GetTextFromNode(OclNode oclNode)
      {
         if (oclNode is OclTypeNode)
            return (oclNode as OclTypeNode).TypeName;
         else if (oclNode is TBoldOclMember)
            return oclNode.ModelName;
         else if (oclNode is OclOperation)
         {
            if ((oclNode as OclOperation).OperationName == "unary-")
               return "-";
            else
               return (oclNode as OclOperation).OperationName;
         }
         else if (oclNode is OclVariableBinding)
            return (oclNode as OclVariableBinding).VariableName;
         return oclNode.ModelName;
      }

      private IClassifier ContextTypeAtNode(OclNode node, OclNode nodeToFind)
      {
         string cnode;
         return ContextTypeAtNodeAndExpression(node,nodeToFind,out cnode);
      }

      /// <summary>
      /// Rebuilds the OCL text for the node, using an operation's source argument except for "if"
      /// and expanded qualifiers. The leading "." is stripped and the text type-checked or looked
      /// up as a class name, dropping trailing segments until something resolves. A class or
      /// collection of classes returns at once, as does any other type found.
      /// </summary>
      private IClassifier ContextTypeAtNodeAndExpression(OclNode node, OclNode nodeToFind,out string exp)
      {
         bool found=false;
         if (nodeToFind is OclOperation && (nodeToFind as OclOperation).OperationName != "if" && !(nodeToFind is OclOperationExpandedQualifier))
            nodeToFind = (nodeToFind as OclOperation).Args[0];
         exp = ContextExpressionFromNode(node, nodeToFind, ref found);
         if (exp.Length > 0 && exp[0] == '.')
            exp = exp.Substring(1, exp.Length - 1);
         IClassifier Result = null;
         var previousexp = "";
         // The previousexp check ends the loop when AllButLast can cut nothing more and returns
         // its input.
         while (!string.IsNullOrEmpty(exp) && previousexp != exp)
         {
            var tmpFtpe=m_TypeService.ExpressionType(exp, Context, false, Variables);
            if(tmpFtpe == null)
               tmpFtpe=TypeSystem.GetClassifierByName(exp);
            if (tmpFtpe is IClass)
            {
               return tmpFtpe;
            }
            if (tmpFtpe is ICollectionType && (tmpFtpe as ICollectionType).ElementType is IClass)
            {
               return tmpFtpe;
            }
            if (tmpFtpe != null)
            {
               Result = tmpFtpe;
               return Result;
            }
            previousexp = exp;
            exp = AllButLast(exp);
         }
         return Result;

      }

      /// <summary>
      /// Returns the OCL text of the subtree at nodeToFind. Before the node is reached the walk
      /// only descends, over arguments 1 and up, then a let value, then argument 0. Once found is
      /// set, type nodes, member chains and operations contribute their text. Literals are always
      /// rebuilt.
      /// </summary>
      private string ContextExpressionFromNode(OclNode node, OclNode nodeToFind, ref bool found)
      {
         if (node == nodeToFind)
            found = true;
         if (node is OclTypeNode)
         {
            if (found)
               return (node as OclTypeNode).TypeName;
            else
               return "";
         }
         else if (node is TBoldOclMember)
         {
            if (found)
            {
               return ContextExpressionFromNode((node as TBoldOclMember).MemberOf, nodeToFind, ref found) +
                      "." + (node as TBoldOclMember).ModelName;
            }
            else { return ContextExpressionFromNode((node as TBoldOclMember).MemberOf, nodeToFind, ref found); }

         }
         else if (node is OclOperation)
         {
            if (found)
                  return node.ReconstructOcl((TypeService as OclTypeServiceBase).SymbolTable);
            else
            {
               // Argument 0 is the source; the other arguments, such as lambda bodies, are
               // searched first, and a match there returns its own text.
               for (int i = 1; i < (node as OclOperation).Args.Count(); i++)
                  {
                     if ((node as OclOperation).Args[i] == nodeToFind)
                     {
                        found = true;
                        return ContextExpressionFromNode((node as OclOperation).Args[i], nodeToFind,
                                                         ref found);
                     }
                     // within
                     var tmp = ContextExpressionFromNode((node as OclOperation).Args[i], nodeToFind, ref found);
                     if (found && tmp != "")
                     {
                        return tmp;
                     }                    
                  }
               // vars
               if(node is TBoldOclLetOperation)
               {
                  var tmp = ContextExpressionFromNode((node as TBoldOclLetOperation).variableValue , nodeToFind, ref found);
                  if (found && tmp != "")
                  {
                     return tmp;
                  }          
               }
                  return ContextExpressionFromNode((node as OclOperation).Args[0], nodeToFind, ref found);
            }
         }
         else if (node is TBoldOClCollectionLiteral)
         {
            return node.ReconstructOcl((TypeService as OclTypeServiceBase).SymbolTable);
         }
         else if (node is TBoldOclLiteral)
         {
            return node.ReconstructOcl((TypeService as OclTypeServiceBase).SymbolTable);
         }
         return "";
      }

      /// <summary>
      /// Recursive caret hit test that also collects coloring nodes and loop or let variables. A
      /// node matches when the caret lies from its start to just past its text. Later matches
      /// overwrite earlier ones, and found is true whenever any node has matched so far. Members,
      /// operations and type nodes are collected for coloring.
      /// </summary>
      private void WalkTreeFindNodeForPosition(OclNode oclNode, int postofind, out bool found,  List<LoopVar> listOfSeenLoopVars, ref OclNode foundNode)
      {
         found = foundNode != null;
         if (oclNode == null)
            return;
         // Example: a member "name" at 5 matches any caret from 5 to 9, including the position
         // right after the name.
         if (oclNode.Position <= postofind && oclNode.Position + GetTextFromNode(oclNode).Length >= postofind)
         {
            found = true;
            foundNode = oclNode;
         }
         if (oclNode is TBoldOclMember)
         {
            _nodesForTextColoring.Add(new Coloring(oclNode));
            WalkTreeFindNodeForPosition((oclNode as TBoldOclMember).MemberOf, postofind, out found, listOfSeenLoopVars, ref foundNode);
         }
         else if (oclNode is OclOperation)
         {
            _nodesForTextColoring.Add(new Coloring(oclNode));
            if (oclNode is TBoldOclIteration)
            {
               if ((oclNode as TBoldOclIteration).LoopVar != null)
               {
                  // A loop variable is recorded once per name and bound to the iteration's source
                  // argument, from which its type is later inferred.
                  var varName = (oclNode as TBoldOclIteration).LoopVar.VariableName;
                  var already = false;
                  foreach (LoopVar item in listOfSeenLoopVars)
                  {
                     if (item.Name == varName)
                        already = true;
                  }
                  if (!already)
                     listOfSeenLoopVars.Add(new LoopVar {Name = varName, Node = (oclNode as OclOperation).Args[0]});
               }
            }
            for (int i = 1; i < (oclNode as OclOperation).Args.Count(); i++)
            {
               WalkTreeFindNodeForPosition((oclNode as OclOperation).Args[i], postofind, out found, listOfSeenLoopVars, ref foundNode);
            }
            // A let binding maps its name to the value node; a caret on the bound name makes the
            // value node the found node.
            if (oclNode is TBoldOclLetOperation)
            {
               if ((oclNode as TBoldOclLetOperation).variableBinding != null)
               {
                  listOfSeenLoopVars.Add(new LoopVar
                                            {
                                               Name = (oclNode as TBoldOclLetOperation).variableBinding.VariableName,
                                               Node = (oclNode as TBoldOclLetOperation).variableValue
                                            });
               }
               WalkTreeFindNodeForPosition((oclNode as TBoldOclLetOperation).variableValue, postofind, out found, listOfSeenLoopVars, ref foundNode);
               if (!found)
               {
                  WalkTreeFindNodeForPosition((oclNode as TBoldOclLetOperation).variableBinding, postofind, out found, listOfSeenLoopVars, ref foundNode);
                  if (found)
                  {
                     foundNode = (oclNode as TBoldOclLetOperation).variableValue;
                     return;
                  }
               }
            }
            WalkTreeFindNodeForPosition((oclNode as OclOperation).Args[0], postofind, out found, listOfSeenLoopVars, ref foundNode);
         }
         else if (oclNode is OclTypeNode)
         {
            // A bare name is colored as a variable when it matches a seen loop or let variable or
            // a known external variable.
            var c = new Coloring(oclNode);
            c.MarkAsVariableIfMatched(listOfSeenLoopVars,_variablenamesforquicklookup);
            _nodesForTextColoring.Add(c);
         }
         else if (oclNode is OclListCoercion)
         {
            WalkTreeFindNodeForPosition((oclNode as OclListCoercion).Child, postofind, out found, listOfSeenLoopVars,ref foundNode);
         }
         else if (oclNode is TBoldOclVariableReference)
         {
            WalkTreeFindNodeForPosition((oclNode as TBoldOclVariableReference).VariableBinding, postofind, out found, listOfSeenLoopVars,ref foundNode);
         }
         else if (oclNode is OclVariableBinding)
         {
         }
         else if (oclNode is TBoldOclLiteral)
         {
            return;
         }
      }

      internal class Coloring
      {
         internal OclNode OclNode;
         public bool IsVariable { get; private set; }
         
         internal Coloring(OclNode oclNode)
         {
            OclNode = oclNode;
         }


         /// <summary>
         /// Marks a type node whose name matches a loop or let variable, or a name in the lookup
         /// set, so it is painted in the variable color instead of the type color.
         /// </summary>
         internal void MarkAsVariableIfMatched(List<LoopVar> listOfSeenLoopVars, HashSet<string> variablenamesforquicklookup)
         {
            if (!(OclNode is OclTypeNode))
               return;
            var s = (OclNode as OclTypeNode).TypeName;
            foreach(var item in listOfSeenLoopVars)
            {
               if(item.Name == s)
               {
                  IsVariable = true;
                  return;
               }
            }
            if (variablenamesforquicklookup.Contains(s))
               IsVariable = true;
         }
      }

      internal class LoopVar
      {
         internal string Name;
         internal OclNode Node;
      }

      /// <summary>
      /// Drops the last segment after the last "(", ".", "-&gt;", ":=" or ";" and trims. When
      /// nothing can be cut or the result is empty, the trimmed input comes back unchanged, and
      /// callers use that as their stop signal. Example: "self.name" gives "self", and "abc" gives
      /// "abc".
      /// </summary>
      private String AllButLast(string expr)
      {
         var exprx = expr.Trim();
         if (exprx != null && exprx.Length > 0)
         {
            int commapos = -1;
            commapos = Math.Max(commapos, exprx.LastIndexOf('('));
            commapos = Math.Max(commapos, exprx.LastIndexOf('.'));
            commapos = Math.Max(commapos, exprx.LastIndexOf("->"));
            commapos = Math.Max(commapos, exprx.LastIndexOf(":="));
            commapos = Math.Max(commapos, exprx.LastIndexOf(";"));
            if (commapos != -1)
            {
               exprx = exprx.Remove(commapos, exprx.Length - commapos);
               exprx = exprx.Trim();
            }
            else
            {
               exprx = String.Empty;
            }

         }
         if (exprx == "")
            return expr.Trim();
         // make the number of ( in exprx match the number in expr
         else
         {
            // Brackets are counted outside quotes and the missing ")" appended. Example:
            // "self.items->select(x|x.a" becomes "self.items->select(x|x" and then
            // "self.items->select(x|x)".
            if (exprx.Length < 500) // for speed - its not that important for this function to be accurate for long strings
            {
               int escapemode = 0;
               int stringmode = 0;
               int pareq = 0;
               int parne = 0;
               foreach (var ch in exprx)
               {
                  // Outside quotes, a backslash makes the next character be skipped by the count.
                  if (escapemode>0)
                  {
                     escapemode = 0; // only look back one char
                  }
                  else 
                  if (stringmode>0 && ch == '\'')
                     stringmode = 0;
                  else if (stringmode == 0)
                  {
                     if (ch == '\\')
                        escapemode=1;
                     else
                     if (ch == '\'')
                        stringmode=1;
                     else if (ch == '(')
                        pareq++;
                     else if (ch == ')')
                        parne++;
                  }
               }
               while (pareq > parne)
               {
                  exprx = exprx + ')';
                  parne++;
               }
            }
            return exprx;
         }
      }

      /// <summary>
      /// Raised only when no host hooks are installed; the hooks take precedence.
      /// </summary>
      public event EventHandler<EventArgs> OnCloseOk;

      public event EventHandler<EventArgs> OnCloseCancel;

      private void OK_Click(object sender, RoutedEventArgs e)
      {
         if (GetExtraDesignerFunctionsForOclEditor != null)
            GetExtraDesignerFunctionsForOclEditor.CloseOk();
         else if (OnCloseOk != null)
            OnCloseOk(this, EventArgs.Empty);
      }

      private void ApplyAndClose_Click(object sender, RoutedEventArgs e)
      {
         if (GetExtraDesignerFunctionsForOclEditor != null)
         {
            GetExtraDesignerFunctionsForOclEditor.ApplyAndCloseOk();
         }
      }

      private void Cancel_Click(object sender, RoutedEventArgs e)
      {
         if (GetExtraDesignerFunctionsForOclEditor != null)
            GetExtraDesignerFunctionsForOclEditor.CloseCancel();
         else if (OnCloseCancel != null)
            OnCloseCancel(this, EventArgs.Empty);
      }

      /// <summary>
      /// Category nodes, which have no parent, are ignored. The More node pages its category; any
      /// other suggestion inserts its Tag text at the caret, and focus returns to the editor.
      /// </summary>
      private void ManageDoubleClick(TreeView treeView, out bool thiswasMoreButton)
      {
         thiswasMoreButton = false;
         TreeNode item = GetSelectedNode(treeView);
         if (item != null && item.Parent != null)
         {
            if (item.IsTheMoreNode())
            {
               item.DoTheMoreAction();
               thiswasMoreButton = true;
               return;
            }
            var expr = (string) item.Tag;
            expr = InjectAdditionAtCursorPos(expr);
         }
         oclRTB.Focus();
      }

      /// <summary>
      /// Replaces the partial word around the caret with the chosen suggestion, fitted to its
      /// context. Example: "self.na" with ".name" selects "na", and because the context ends with
      /// "." it inserts "name", giving "self.name". An empty line or text after ";" gets "self"
      /// prepended, and after "," or "|" the lambda variable is prepended.
      /// </summary>
      private string InjectAdditionAtCursorPos(string Addition)
      {
         var okStart = oclRTB.Selection.Start;
         // Need to find the context around the selection so that we know if we need to add "self"
         // And we also need to write together a legal string from what is in the editor and the new stuff to be added          
         var okEnd = oclRTB.Selection.End;
         //// First pass, find what comes after the selection
         var tmpend = okEnd;
         // First pass: widens the selection forward over the rest of the word up to the next
         // delimiter.
         var tmpnext = tmpend.GetPositionAtOffset(1);
         if (tmpnext != null)
         {
            var tmptro = new TextRange(tmpend, tmpnext);
            while (!ContainsDelimeter(tmptro.Text) && !String.IsNullOrEmpty(tmptro.Text))
            {
               tmpend = tmpend.GetPositionAtOffset(1);
               tmpnext = tmpend.GetPositionAtOffset(1);
               if (tmpend != null && tmpnext != null)
                  tmptro = new TextRange(tmpend, tmpnext);
               else
                  break;
            }
         }
         oclRTB.Selection.Select(okStart, tmpend);

         // Second pass, find what comes before the selection
         int emp = 0;
         bool stopWasSemiColon = false;
         okEnd = oclRTB.Selection.End;
         var contextexpr = okEnd.GetTextInRun(LogicalDirection.Backward);
         // Second pass: gathers runs backward until a delimiter or the line start; each empty run
         // crossed is an element boundary, counted in emp so the backward offset covers it.
         while (!ContainsDelimeter(contextexpr) && !okEnd.IsAtLineStartPosition)
         {
            okEnd = okEnd.GetNextContextPosition(LogicalDirection.Backward);
            var next = okEnd.GetTextInRun(LogicalDirection.Backward);
            if (string.IsNullOrEmpty(next))
               emp++;

            contextexpr = next+contextexpr;
         }
         int ebp = 0;
         // Strips the trailing word characters; their count ebp is how far the selection start
         // moves back.
         while (contextexpr.Length>0 && !IsDelimeterChar(contextexpr[contextexpr.Length - 1], out stopWasSemiColon))
         {
            contextexpr = contextexpr.Substring(0, contextexpr.Length - 1);
            ebp++;
         }
         var newstart = oclRTB.Selection.End.GetPositionAtOffset(-ebp - emp);
         if (newstart == null)
            newstart = oclRTB.Document.ContentStart;
         oclRTB.Selection.Select(newstart, oclRTB.Selection.End);
         var endsWith2char = contextexpr.EndsWith("->");
         var endsWith1char = contextexpr.EndsWith(".") || endsWith2char;
         // Ending in ";" or having nothing before means there is no source object, so "self" is
         // prepended to a member or arrow addition.
         if ((contextexpr.Length == 0 || stopWasSemiColon) && (Addition.StartsWith("->") || Addition.StartsWith(".")))
            Addition = "self" + Addition;
         else
             if ((contextexpr.EndsWith(",") || contextexpr.EndsWith("|")) && Addition.StartsWith("."))
            {
               // try to find context (former text from lambda or "," or use fallback...
               var prelambdavarname = "loopvar";
               // Looks back for "(x|" to use x as the source of a member addition; when none is
               // found the fallback name "loopvar" stays.
               var tmp2start = oclRTB.Selection.End;
               var tmprange = tmp2start.GetTextInRun(LogicalDirection.Backward);
               while ((!tmprange.Contains("(")) && !tmp2start.IsAtLineStartPosition)
               {
                  tmp2start = tmp2start.GetNextContextPosition(LogicalDirection.Backward);
                  tmprange = tmp2start.GetNextInsertionPosition(LogicalDirection.Forward).GetTextInRun(LogicalDirection.Forward);

               }
               tmprange = tmprange.Trim();
               if (tmprange.StartsWith("(") &&tmprange.Length>2)
               {
                  tmprange = tmprange.Substring(1, tmprange.Length - 1);
                  if (tmprange.Length > 1 && tmprange.Trim().EndsWith("|"))
                  {// IsAfterForAllStart
                     tmprange = tmprange.Substring(0, tmprange.Length - 1);
                     prelambdavarname = tmprange.Trim();
                  }
               }

               Addition = prelambdavarname + Addition;
            }
         // When text following the insertion point already starts with "(", the addition is cut at
         // its first "(" so the existing argument list is kept.
         if (Addition.EndsWith(")") && okEnd.GetTextInRun(LogicalDirection.Forward).Trim().StartsWith("("))
         { // Car.CompParts->iterate(xxx|
            Addition = Addition.Substring(0, Addition.IndexOf('('));
         }
         // A "." already in the text absorbs the addition's own leading ".".
         if (Addition.StartsWith(".") & endsWith1char)
            Addition = Addition.Substring(1);
         // An arrow addition after a single "." widens the selection left to replace that dot,
         // while text already ending in "->" drops the arrow from the addition.
         if (Addition.StartsWith("->") & endsWith1char)
         {
            if (!endsWith2char)
            {
               oclRTB.Selection.Select(oclRTB.Selection.Start.GetPositionAtOffset(-1), oclRTB.Selection.End);
            }
            else Addition = Addition.Substring(2);
         }

         if (oclRTB.Selection.Text.EndsWith("self") && Addition.StartsWith(("."))) // translate ".item" with selection "self" to "self.item"
            Addition = oclRTB.Selection.Text + Addition;
         // Replacing the selection fires TextChanged; UpdateOptions then publishes only if a
         // pending invalidation raised its flag.
         oclRTB.Selection.Text = Addition;
         UpdateOptions();
         return Addition;
      }

      private bool ContainsDelimeter(string text)
      {
         bool stopWasSemiColon;
         foreach (var item in text)
         {
            if (IsDelimeterChar(item,out stopWasSemiColon))
               return true;
         }
         return false;
      }

      /// <summary>
      /// Separators that end a word for insertion; stopWasSemiColon reports a ";" so the caller can
      /// treat the next expression as starting fresh.
      /// </summary>
      private bool IsDelimeterChar(char v, out bool stopWasSemiColon)
      {
         stopWasSemiColon = false;
         switch (v)
         {
            case '.':
            case '>':
            case '<':
            case '-':
            case ')':
            case '(':
            case '+':
            case '*':
            case '/':
            case '\'':
            case ';':// only for groupings iterator startstop and others
            case '|':
            case ',':
            case '=':
            case ' ':
            case '[':
            case ']':
               if(v==';')
                  stopWasSemiColon=true;
               return true;
         }
         return false;
      }

      internal static string OperationHelpString(IOclOperation operation)
      {
         return OclSemanticChecker.OperationHelpString(operation);
      }

      /// <summary>
      /// Choosing the More node by selection also pages the category; otherwise the documentation
      /// corner shows the selected node, or is refreshed with null.
      /// </summary>
      private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
      {
         var node = e.NewValue as TreeNode;
         if (node != null && node.Parent != null)
         {
            // Intercept bug - internal functionality in treeview class.. if more button then do the more stuff
            if (node.IsTheMoreNode())
            {
               node.DoTheMoreAction();
               e.Handled = true;
               return;
            }
         }
         UpdateDocumentationCorner(node);
      }

      /// <summary>
      /// Writes the text as is, without line break normalisation; once Init has attached the
      /// handler, this fires TextChanged and a refresh.
      /// </summary>
      public void SetOcl(string expression)
      {
         PlainTextToRTB(oclRTB, expression);
      }

      /// <summary>
      /// Every key in the search box restarts the 600 ms timer, so the highlight runs once after
      /// typing pauses; Escape empties the box and Return is swallowed.
      /// </summary>
      private void InvalidateSearch(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Escape)
         {
            HilitiBox.Text = "";
            e.Handled = true;
         }
         if (e.Key == Key.Return)
         {
            e.Handled = true;
         }
         _hilitetimer.IsEnabled = false;
         _hilitetimer.Interval = TimeSpan.FromMilliseconds(600);
         _hilitetimer.IsEnabled = true;
      }
      private void _hilitetimer_Tick(object sender, EventArgs e)
      {
         _hilitetimer.IsEnabled = false;
         // A changed search text first clears the old highlight by rewriting the document and then
         // paints the new matches.
         if(_lastHilitedText!=HilitiBox.Text)
         {
            ClearHilite();
            _lastHilitedText = HilitiBox.Text.Trim();
            DoHilite();
         }
      }

      /// <summary>
      /// Removes the previous squiggle and, unless errorstart is -1, underlines errorlen characters
      /// from that plain-text index. The decoration is built once from a tiled 6 by 4 drawing of
      /// one Bezier wave, used as a 6 wide pen.
      /// </summary>
      private void SquiggleError(int errorstart, int errorlen) {
         if (_squiggly == null) {
            // Create the squggle DrawingBrush to render a squiggly underline.
            Pen squigglyPen = new Pen(new SolidColorBrush(Colors.Red), 0.2);
            squigglyPen.EndLineCap = PenLineCap.Square;
            squigglyPen.StartLineCap = PenLineCap.Square;

            Point pp1 = new Point(0, 1);
            BezierSegment bs = new BezierSegment(new Point(1, 0), new Point(2, 2), new Point(3, 1), true);
            PathFigure pf = new PathFigure(pp1, new PathSegment[] { bs }, false);

            PathGeometry pg = new PathGeometry();
            pg.Figures.Add(pf);

            DrawingBrush squigglyBrush = new DrawingBrush();
            squigglyBrush.Viewport = new Rect(0, 0, 6, 4);
            squigglyBrush.ViewportUnits = BrushMappingMode.Absolute;
            squigglyBrush.TileMode = TileMode.Tile;

            // The Drawing that is the contents of the DrawingBrush.
            squigglyBrush.Drawing = new GeometryDrawing(null, squigglyPen, pg);

            // Create text decoration for an error underline and assign it to the error squiggle.
            _squiggly = new TextDecoration();
            _squiggly.Pen = new Pen(squigglyBrush, 6);
         }
         if(_textRangeForErrorSquiggle!=null)
         {
             if (!_textRangeForErrorSquiggle.IsEmpty)
             {
                 TextDecorationCollection td = new TextDecorationCollection();
                 _textRangeForErrorSquiggle.ApplyPropertyValue(Inline.TextDecorationsProperty, td);
                _textRangeForErrorSquiggle = null;
             }
         }
         // Indices are plain-text counts, converted through GetPoint; an end that cannot be found
         // leaves no squiggle.
         if(errorstart!=-1)
         {
            var startpoint = GetPoint(oclRTB.Document.ContentStart,errorstart);
            var endpoint = GetPoint(startpoint, errorlen);
            if (endpoint != null)
            {
               _textRangeForErrorSquiggle = new TextRange(startpoint,
                                                          endpoint);
               TextDecorationCollection td = new TextDecorationCollection();
               td.Add(_squiggly);
               _textRangeForErrorSquiggle.ApplyPropertyValue(Inline.TextDecorationsProperty, td);
            }
         }
      }

      /// <summary>
      /// UI-thread coloring of the nodes collected by the latest tree walk, sorted by position and
      /// painted from the document start; it returns if a newer expression has been queued
      /// meanwhile.
      /// </summary>
      private void DoTextColoring(string expression)
      {
         if (_lastseenexpression != expression) return;
         var offset = _leadingblanksInExpression;
         if (_nodesForTextColoring.Count == 0) return;
         var nodesorted = _nodesForTextColoring.ToArray().Sort((a, b) => a.OclNode.Position - b.OclNode.Position);
         DoPartOfListTextColoring(expression,0, oclRTB.Document.ContentStart, 0, nodesorted, offset);
      }

      /// <summary>
      /// Paints node spans in order: operators blue, types or variables in their brushes, members
      /// black, and the gaps between them in the reset color. After eleven nodes it queues the rest
      /// and returns, so 30 nodes are painted in slices of 11, 11 and 8 between user input. The
      /// counter keeps InvalidateOptions from reacting to these formatting edits.
      /// </summary>
      private void DoPartOfListTextColoring(string expression, int startindexinlist,
                                            TextPointer lastknownTextPointer, int lastknowntextpos, IList<Coloring> nodesforcoloring, int leadingblanksinexp)
      {
         if (_lastseenexpression != expression) return;
         _changesareOnlyColoring++;
         try
         {
            int loopcount = 0;
            for (int i = startindexinlist; i < nodesforcoloring.Count; i++)
            {
               Coloring item = nodesforcoloring[i];

               SolidColorBrush brush = _brushmember;
               if (item.OclNode is OclTypeNode)
               {
                  brush = _brushtype;
                  if (item.IsVariable) brush = _brushvariable;
               }
               else if (item.OclNode is OclOperation)
                  brush = _brushoperator;
               var s1 = GetTextFromNode(item.OclNode);
               int l1 = s1.Length;
               // Each pointer is measured from the previous node's end rather than from the
               // document start, so GetPoint only probes the gap.
               var start = GetPoint(lastknownTextPointer, item.OclNode.Position + leadingblanksinexp - lastknowntextpos);
               if (start == null) return;
               if(start.CompareTo(lastknownTextPointer)!=0) // another one directly at position?
               {
                  var tmpr = new TextRange(lastknownTextPointer,start);
                  tmpr.ApplyPropertyValue(TextElement.ForegroundProperty, _brushreset);
               }
               var end = GetPoint(start, l1);
               if (end != null)
               {
                  var tmprange1 = new TextRange(start, end);
                  tmprange1.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
                  lastknownTextPointer = end;
                  lastknowntextpos = item.OclNode.Position +leadingblanksinexp + l1;
                  // After the last node, the rest of the document is reset so stale colors from
                  // longer text do not remain.
                  if(i==nodesforcoloring.Count-1 && end != null)
                  {
                     var tmpr = new TextRange(end,oclRTB.Document.ContentEnd);
                     tmpr.ApplyPropertyValue(TextElement.ForegroundProperty, _brushreset);
                  }
               }
               loopcount++;
               if (loopcount > 10)
               {
                  Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action) (() =>
                                                                                      {
                                                                                         DoPartOfListTextColoring(expression,
                                                                                                                  i + 1,
                                                                                                                  lastknownTextPointer
                                                                                                                  ,
                                                                                                                  lastknowntextpos
                                                                                                                  ,
                                                                                                                  nodesforcoloring
                                                                                                                  ,
                                                                                                                  leadingblanksinexp
                                     );
                                                                                      }));
                  return;
               }
            }
         }
         finally
         {
            _changesareOnlyColoring--;
         }
      }

      /// <summary>
      /// Walks the document run by run and paints each case-insensitive match yellow, resuming
      /// after a match so several hits in one run are all found. Within a single run, character
      /// index and symbol offset coincide, which lets the match index be used as an offset.
      /// </summary>
      private void DoHilite()
      {
         if (string.IsNullOrEmpty(_lastHilitedText)) return;
         var tmpr = oclRTB.Document.ContentStart;
         while(tmpr!=null &&  tmpr.CompareTo(oclRTB.Document.ContentEnd)<0)
         {
            var tmpend = tmpr.GetNextContextPosition(LogicalDirection.Forward);
            var tmprange = new TextRange(tmpr, tmpend);
            var text = tmprange.Text;
            var pos = text.ToLower().IndexOf(_lastHilitedText.ToLower());
            if(pos>=0)
            {
               var startpos = tmpr.GetPositionAtOffset(pos);
               var end2pos = startpos.GetPositionAtOffset(_lastHilitedText.Length);
               var trtmp = new TextRange(startpos, end2pos);
               trtmp.ApplyPropertyValue(TextElement.BackgroundProperty,
                                           new SolidColorBrush(Colors.Yellow));
               tmpr = trtmp.End;
            }
            else
            {
               // An empty run would not advance the walk, so it steps to the next insertion
               // position instead.
               if (tmpr.CompareTo(tmprange.End) == 0)
                  tmpr = tmpr.GetNextInsertionPosition(LogicalDirection.Forward);
               else
                  tmpr = tmprange.End;
            }
         }
         
      }

      /// <summary>
      /// Rewriting the text as plain text removes every background and foreground formatting,
      /// including search hits, token colors and the squiggle.
      /// </summary>
      private void ClearHilite()
      {
         var tmprange = new TextRange(oclRTB.Document.ContentStart,
                                      oclRTB.Document.ContentEnd);
         PlainTextToRTB(oclRTB, tmprange.Text);
      }

      /// <summary>
      /// Opens another editor window through the host with the same services, variables, context
      /// and help service.
      /// </summary>
      private void buttonSubExpression_Clicknew(object sender, RoutedEventArgs e)
      {
         if (GetExtraDesignerFunctionsForOclEditor != null)
            GetExtraDesignerFunctionsForOclEditor.BringUpAnother("sub expression window", _binariesOutOfDate, m_TypeService, m_TypeSystem, _varfactservice, m_Variables,
                                    m_Context, m_HelpService);
      }

      private void buttonModelAccess_clicknew(object sender, RoutedEventArgs e)
      {
         if (_extraDesignerFunctionsForOclEditor != null)
            _extraDesignerFunctionsForOclEditor.OnModelAccess();
      }

      internal void HideExpressionAnalyzeButton()
      {
         buttonExpressionAnalyze.Visibility = Visibility.Collapsed;
      }

      internal void HideModelAccessButton()
      {
         buttonModelAccess.Visibility = Visibility.Collapsed;
      }

      public IClassifier GetContext()
      {
         return m_Context;
      }

      private void buttonExpressionAnalyze_clicknew(object sender, RoutedEventArgs e)
      {
         if (_extraDesignerFunctionsForOclEditor != null)
            _extraDesignerFunctionsForOclEditor.ExpressionAnalyze();
      }


      private TreeNode GetSelectedNode(TreeView treeView)
      {
         return treeView.SelectedItem as TreeNode;
      }

      private string GetToolTipTextModelElement(object mlme)
      {
         var p = "";
         if (_extraDesignerFunctionsForOclEditor != null)
            p = _extraDesignerFunctionsForOclEditor.GetToolTipTextModelElement(mlme);
         return p;
      }
      
      private object ResolveModelElementToMetaModelElement(IModelElement modelElement)
      {
         if (_extraDesignerFunctionsForOclEditor != null)
            return _extraDesignerFunctionsForOclEditor.ResolveModelElementToMetaModelElement(modelElement);
         else return null;
      }

      /// <summary>
      /// A press on the context label opens a model menu for the context class, and one on the
      /// cursor type label opens it for the class at the caret, or its element class for a
      /// collection. Picked entries are inserted at the caret.
      /// </summary>
      private void PreviewMouseDownConsiderModelMenu(object sender, MouseButtonEventArgs e)
      {
         if (e.ButtonState == MouseButtonState.Pressed)
         {
            if (sender == lblContextStart && m_Context is IClass)
            {
               if (_extraDesignerFunctionsForOclEditor != null)
               {
                  var cm = new ContextMenu();
                  var menuitem = _extraDesignerFunctionsForOclEditor.GetModelAsMenu(cm.Items,m_Context as IClass,(s)=>{InjectAdditionAtCursorPos(s);},"");
                  lblContextStart.ContextMenu=cm;
                  cm.IsOpen = true;
               }
            }
            else
            if (sender == lblContextCursorType)
            {
               IClass targetClass = m_CursorContext as IClass;
               if (m_CursorContext is ICollectionType)
                  targetClass = (m_CursorContext as ICollectionType).ElementType as IClass;
               if (targetClass != null)
               {
                  if (_extraDesignerFunctionsForOclEditor != null)
                  {
                     var cm = new ContextMenu();
                     var menuitem = _extraDesignerFunctionsForOclEditor.GetModelAsMenu(cm.Items,targetClass,(s)=>{InjectAdditionAtCursorPos(s);}, m_CursorCurrentNodeText);
                     lblContextStart.ContextMenu=cm;
                     cm.IsOpen = true;
                  }
               }
            }
         }
      }
      /// <summary>
      /// Fills the submenu with the model of the class at the caret; clicks bubbling up from its
      /// own sub-items are ignored. Without a class, it falls back to the owner of the feature at
      /// the caret, then the expected type, then the context. A note is shown if none is a class.
      /// </summary>
      private void ModelContextMenuItem_Click(object sender, RoutedEventArgs e)
      {
         if (sender != e.OriginalSource)
            return;
         IClass c = m_CursorContext as IClass;
         if (m_CursorContext is ICollectionType)
            c = (m_CursorContext as ICollectionType).ElementType as IClass;
         _modelMenuContextSeen = c;
         MenuItem parent,mi;
         // Keeps a single placeholder child so the item can open as a submenu while it is being
         // filled; the placeholder is removed once filling is done.
         MakeSureWeHaveAPlaceHolderMenuItem(sender, out parent, out mi);
         IFeature feature = null;
         if (c == null)
         {
            if (!string.IsNullOrEmpty(_cursorContextExpression))
            {
               feature = m_TypeService.ExpressionFeatureInfo(_cursorContextExpression, Context, m_Variables,false);
               if (feature!=null)
                  c = feature.Owner as IClass;
            }
            if(c == null)  
               c = ExpectedType as IClass;
            if (c == null)
               c = Context as IClass;
         }
         if(c!=null)
         {
            if (_extraDesignerFunctionsForOclEditor != null)
            {
               var mi2 = _extraDesignerFunctionsForOclEditor.GetModelAsMenu(mi.Items, c, (s) => { InjectAdditionAtCursorPos(s); }, m_CursorCurrentNodeText);
               mi.IsSubmenuOpen = true;
               mi2.StaysOpenOnClick = true;
               e.Handled = true;
            }
         }
         else
         {
            var nothing = new MenuItem { Header = "No class context seen - click on association or class" };
            mi.Items.Add(nothing);
         }
         mi.Items.Remove(parent);
      }

      /// <summary>
      /// Adds a new placeholder when the item is empty, or treats its first child as the
      /// placeholder, and removes all other children so each click rebuilds the submenu.
      /// </summary>
      private static void MakeSureWeHaveAPlaceHolderMenuItem(object sender, out MenuItem placeholder, out MenuItem incomming)
      {
         placeholder=new MenuItem();
         incomming=sender as MenuItem;
         if (incomming.Items.Count == 0)
         {
            incomming.Items.Add(placeholder);
         }
         else
            placeholder=incomming.Items[0] as MenuItem; // remove all but the placeholder
         for (int i = incomming.Items.Count - 1; (i > -1); i--)
         {
            if (!(incomming.Items[i] == placeholder))
               incomming.Items.RemoveAt(i);
         }
      }

      /// <summary>
      /// Shows where the class or the feature at the caret is used; at least one of them must be
      /// found, otherwise a note is shown.
      /// </summary>
      private void ModelContextMenuItemUsedBy_Click(object sender, RoutedEventArgs e)
      {
         if (sender != e.OriginalSource)
            return;
         MenuItem parent,mi;
         MakeSureWeHaveAPlaceHolderMenuItem(sender, out parent,out mi);
         IClass c = m_CursorContext as IClass;
         if (m_CursorContext is ICollectionType)
            c = (m_CursorContext as ICollectionType).ElementType as IClass;
         IFeature feature = null;
         if(!string.IsNullOrEmpty(_cursorContextExpression))
            feature = m_TypeService.ExpressionFeatureInfo(_cursorContextExpression, Context, m_Variables,false);      
         if (c != null || feature!=null)
         {
            if (_extraDesignerFunctionsForOclEditor != null)
            {
               _extraDesignerFunctionsForOclEditor.FillAndShowUsedByMenu(mi.Items, c,feature);
               e.Handled = true;
               mi.Items.Remove(parent);
            }
         }
         else
         {
            var nothing = new MenuItem { Header = "No context seen - click on member or class" };
            mi.Items.Add(nothing);
            mi.Items.Remove(parent);
         }
      }

      /// <summary>
      /// Offers a builder for navigation paths starting from the class at the caret; a feature
      /// found at the caret overrides it with its owner, or with the opposite end's owner for an
      /// association end.
      /// </summary>
      private void ModelContextMenuItemToExpressionBuilder_Click(object sender, RoutedEventArgs e)
      {
         if (sender != e.OriginalSource)
            return;
         MenuItem parent,mi;
         MakeSureWeHaveAPlaceHolderMenuItem(sender, out parent,out mi);
         IClass c = m_CursorContext as IClass;
         if (m_CursorContext is ICollectionType)
            c = (m_CursorContext as ICollectionType).ElementType as IClass;
         if (!string.IsNullOrEmpty(_cursorContextExpression))
         {
            IFeature feature = null;
            feature = m_TypeService.ExpressionFeatureInfo(_cursorContextExpression, Context, m_Variables,false);
            if (feature != null && feature.Owner is IClass)
               c = feature.Owner as IClass;
            if (feature is IAssociationEnd)
               c = (feature as IAssociationEnd).OppositeEnd.Owner as IClass;
         }
         if (c != null)
         {
            var mi2 = new MenuItem {Header = GetTheExpressionToBuilderControl(c, mi, ExpectedType as IClass)};
            mi.Items.Add(mi2);
            e.Handled = true;
            mi.Items.Remove(parent);
         }
         else
         {
            var nothing = new MenuItem { Header = "No context seen - click on member or class" };
            mi.Items.Add(nothing);
            mi.Items.Remove(parent);
         }
      }

      /// <summary>
      /// Builds a panel "From X to class:" with a name-sorted combo of all classes. Picking a class
      /// clears every submenu item except the first, which holds this panel, and adds path
      /// suggestions with tooltips from the host. Choosing a path inserts its expression at the
      /// caret.
      /// </summary>
      private System.Windows.Controls.StackPanel GetTheExpressionToBuilderControl(IClass c,MenuItem miToAddTo,IClass expectedType)
      {
         var toExpressionSuggestionCreator = new ToExpressionSuggestionCreator();
         var res = new StackPanel();
         var sp2 = new StackPanel {Orientation = Orientation.Horizontal};
         res.Children.Add(sp2);
         sp2.Children.Add(new TextBlock {Text="From "+c.Name+" to class: "});
         var allClasses = new List<IClassifier>();
         foreach (IClassifier cls in m_TypeSystem.AllClasses)
            allClasses.Add(cls);
         var tb3 = new ComboBox
         {
            MinWidth = 40,
            ItemsSource = allClasses.OrderBy((a, b) => a.Name.CompareTo(b.Name))
         };
         tb3.DisplayMemberPath = "Name";
         sp2.Children.Add(tb3);
         tb3.SelectionChanged += (s, e) =>
            {
               if(tb3.SelectedValue is IClass)
               {
                  for (int i = miToAddTo.Items.Count; i > 1 ; i--)
                  {
                     miToAddTo.Items.RemoveAt(i-1);
                  }
                  toExpressionSuggestionCreator.FindToResultsAndAddAsMenuItems(c, miToAddTo, tb3.SelectedValue as IClass,
                                                                (somethingToGetTooltip) =>
                                                                   {
                                                                      var resolved = ResolveModelElementToMetaModelElement(somethingToGetTooltip);
                                                                      if (resolved != null)
                                                                         return GetToolTipTextModelElement(resolved);
                                                                      else
                                                                         return "";
                                                                   },
                                                                (theToExpressionHolder) =>
                                                                   {InjectAdditionAtCursorPos(theToExpressionHolder.GetExpression());
                                                                   });
               }
            };
         // The expected type is preselected through a deferred dispatcher call rather than at
         // construction.
         if(expectedType!=null)
            Dispatcher.BeginInvoke((Action)(() =>
                                               {tb3.Text = expectedType.Name;}));
         return res;
      }

      private void StayOpen_Click(object sender, RoutedEventArgs e)
      {
      }
      public void StayOpenShow()
      {
         StayOpen.Visibility = Visibility.Visible;
      }

      /// <summary>
      /// Ctrl with the wheel zooms by a factor of 1.4 per step, kept strictly between 0.3 and 15,
      /// while Shift scrolls sideways and a plain wheel scrolls vertically by the delta. Example:
      /// 1.0 goes to 1.4 and then 1.96; beyond 1.4 or below 0.6 the horizontal scroll bar is
      /// hidden.
      /// </summary>
      private void oclRTBScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
      {
         if ((Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl)))
         {
            var factor = 1.4;
            if (e.Delta < 0)
               factor = 1 / factor;
            var sct = oclRTB.LayoutTransform as ScaleTransform;
            if (sct == null)
            {
               sct = new ScaleTransform();
               oclRTB.LayoutTransform = sct;
            }
            var nsf = sct.ScaleX * factor;
            if (nsf > 0.3 && nsf < 15)
            {
               sct.ScaleX *= factor;
               sct.ScaleY = sct.ScaleX;
               if (nsf > 1.4 || nsf < 0.6)
               {
                  oclRTB.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
               }else
               {
                  oclRTB.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
               }
            }
         }
         else if (Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftShift))
         {
            oclRTB.ScrollToHorizontalOffset(oclRTB.HorizontalOffset - e.Delta);
         }
         else
         {
            oclRTB.ScrollToVerticalOffset(oclRTB.VerticalOffset - e.Delta);
         }
         e.Handled = true;
      }
   
      /// <summary>
      /// Child list of a tree node. Add sets the child's Parent to the owner; the root list's owner
      /// is null, so category nodes have no parent, which the handlers use to tell them from
      /// suggestions.
      /// </summary>
      public class MyTreeNodeList
      {
         private readonly TreeNode _parent;
         public ObservableCollection<TreeNode> List = new ObservableCollection<TreeNode>();

         public MyTreeNodeList(TreeNode parent)
         {
            _parent = parent;
         }

         public void Add(TreeNode tn)
         {
            List.Add(tn);
            tn.Parent = _parent;
         }

         public void AddRange(TreeNode[] tnr)
         {
            foreach (var tn in tnr)
               Add(tn);
         }

         public void Clear()
         {
            List.Clear();
         }
      }

      /// <summary>
      /// Shared view model for both trees, notifying only Visible and Expanded changes. A node
      /// starts collapsed in visibility. Each parent owns one reusable More node and the action it
      /// triggers, and IsTheMoreNode checks a node's identity against its parent's.
      /// </summary>
      public class TreeNode : INotifyPropertyChanged
      {
         private MyTreeNodeList _nodes;
         private Visibility _visible;
         private bool _expanded;
         private TreeNode _theMoreButtonTreeNode;
         private Action _currentOnMoreAction;
         /// <summary>
         /// Index of the next pending suggestion to show; DoPartOfListIfStillValid advances it page
         /// by page.
         /// </summary>
         public int SuggestionToMaybeApplyNextIndexToDo;
         public event PropertyChangedEventHandler PropertyChanged;

         public TreeNode(string text, NewOclEditor editor)
         {
            Text = text;
            TextPreMatch = text;
            _nodes = new MyTreeNodeList(this);
            Visible = Visibility.Collapsed;
            Editor = editor;
         }
         public NewOclEditor Editor { get; set; }
         public string Text { get; set; }
         public string Name { get; set; }
         public object Tag { get; set; }
         public TreeNode Parent { get; set; }
         public Color ForeColor { get; set; }
         public MyTreeNodeList Nodes { get { return _nodes; } }
         public ObservableCollection<TreeNode> NodesList { get { return _nodes.List; } }

         public Visibility Visible
         {
            get { return _visible; }
            internal set
            {
               if (_visible != value)
               {
                  _visible = value;
                  Notify("Visible");
               }
            }
         }

         private void Notify(string v)
         {
            if (PropertyChanged != null)
               PropertyChanged(this, new PropertyChangedEventArgs(v));
         }

         public bool Expanded
         {
            get { return _expanded; }
            internal set
            {
               if (_expanded != value)
               {
                  _expanded = value;
                  Notify("Expanded");
               }
            }
         }
         public string PreText { get; internal set; }
         public string PostText { get; internal set; }
         public string TextPreMatch { get; internal set; }
         public string TextMatch { get; internal set; }
         public string TextPostMatch { get; internal set; }
         public override string ToString()
         {
            return Name;
         }

         /// <summary>
         /// The More node is created once per parent and appended again at the end of each page,
         /// with the latest action replacing the old one.
         /// </summary>
         public void AddTheMoreButtonNode(Action theOnMoreAction)
         {
            if(_theMoreButtonTreeNode==null)
            {
               _theMoreButtonTreeNode = new TreeNode("More...",Editor) {Parent = this, Expanded = true,Visible=Visibility.Visible};
            }
            NodesList.Add(_theMoreButtonTreeNode);
            _currentOnMoreAction = theOnMoreAction;
         }

         /// <summary>
         /// Removes the More node if present and clears its action, so a later call to
         /// DoTheMoreAction does nothing.
         /// </summary>
         public void RemoveTheMoreButtonNode()
         {
            if ( _theMoreButtonTreeNode==null)
               return;
            int prevI = Nodes.List.IndexOf(_theMoreButtonTreeNode);
            if(prevI!=-1)
               Nodes.List.RemoveAt(prevI );            
            _currentOnMoreAction = null;
         }

         internal bool IsTheMoreNode()
         {
            return (Parent!=null &&(this == Parent._theMoreButtonTreeNode));
         }

         internal void DoTheMoreAction()
         {
            if(Parent!=null && Parent._currentOnMoreAction!=null)
            {
               Parent._currentOnMoreAction();
            }
         }

         public bool IsDerived
         {
            get
            {
               if (ModelElement is IStructuralFeature)
                  return (ModelElement as IStructuralFeature).IsDerived;
               return false;
            }
         }
         /// <summary>
         /// Methods always count as transient; any other element is transient when its tagged
         /// persistence is transient and it is not derived.
         /// </summary>
         public bool IsTransient
         {
            get
            {
               if (ModelElement is IFeature && (ModelElement as IFeature).FeatureType == FeatureType.Method)
                  return true;
               return (ModelElement != null &&
                       CheckIsTransient(ModelElement) &&
                       !IsDerived);
            }
         }

         public IModelElement ModelElement { get; internal set; }
         public IOclOperation OclOperator { get; internal set; }
         /// <summary>
         /// Pending list for this category; AddSortedNodesApply and the paging code compare it by
         /// reference to tell whether a More click is still current.
         /// </summary>
         public List<TreeNode> SuggestionToMaybeApply { get; internal set; }
      }

   }
}
