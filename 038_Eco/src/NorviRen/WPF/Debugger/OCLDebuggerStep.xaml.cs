/*
 * Runs an OCL expression step by step on a worker thread and shows each step in a WPF window.
 * StepThis stores the expression, context, variables and services; the Start button then builds a
 * sorted table of source spans for every parse node and starts the evaluation. Each time the
 * evaluator stops on a node, the callback moves to the UI thread, highlights that node's span in
 * the text box and adds or rewrites its line in the step list. The Step, Step Out, Step Into and
 * Reset buttons then drive the evaluator from that paused state.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DispatcherSynchronizeInvoke = Eco.WPF.DispatcherSynchronizeInvoke;
using Eco.FrameworkImpl.Ocl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Services.Impl;
using Eco.UmlRt;

namespace NorviRen.WPF.Debugger;

public partial class OCLDebuggerStep : Window
{    
    /// <summary>
    /// Maps one parse node to its character span in _expression, from Start up to but not including
    /// Stop, so the text can be highlighted when evaluation stops on that node.
    /// </summary>
    public class NodeIndex 
    {
        public int Start;        
        public int Stop;        
        public OclNode Node;
    }

    /// <summary>
    /// Every node of the parsed expression, sorted by Start once ResetOrStart has filled in the
    /// Stop values.
    /// </summary>
    private List<NodeIndex> _index;
    private OclTypeServiceBase.DebugStep _DebugStep;
    private ActionServiceImpl _DService;
    private Thread _runLoopThread;
    private EcoSpace _es;
    private IAsyncSupportService _asyncSupport;
    private bool _asyncEnabled;

    private string _expression = "";
    private IModifiableVariableList _vars;
    private IModifiableVariableList _varsForMethodArgs;
    private IElement _expressionContext;
    private IElement _stepintoContext;
    private string _stepintoOcl;
    private bool _stepintoEnabled;

    /// <summary>
    /// The last iteration step shown and whether it was on its final element; both decide whether
    /// Step Out is available.
    /// </summary>
    private TBoldOclIteration _mostRecentIteration;
    private bool _mostRecentIterationDone;
    /// <summary>
    /// Set by Step Out to the iteration being fast-forwarded; while it still matches
    /// _mostRecentIteration, each stop advances automatically.
    /// </summary>
    private TBoldOclIteration _mostRecentIterationAtTheTimeOfFastForward;

    /// <summary>
    /// One display line per node, keyed by node, so revisiting a node overwrites its line instead
    /// of adding another.
    /// </summary>
    private Dictionary<OclNode, string> _nodesDisplay;
    /// <summary>
    /// Last string shown for each node, used as a fallback once an operation node no longer holds
    /// an element.
    /// </summary>
    private readonly Dictionary<OclNode, string> _transferValueValueSaver = new Dictionary<OclNode, string>();
    public OCLDebuggerStep()
    {
        this.InitializeComponent();
        this.Closed += OCLDebuggerStep_Closed;
        this.oclRTB.Document.PageWidth = 2000.0; // make sure the RTB is wide enough for any and all OCL text I/O 
        // Disable undo manager to make sure the RTB does not consume significant amounts of memory.
        this.oclRTB.IsUndoEnabled = false;
        this.oclRTB.VerticalScrollBarVisibility = ScrollBarVisibility.Auto; // Autoscroll!
        this.oclRTB.FontFamily = new FontFamily("Consolas");
        this.oclRTB.FontSize = 18.0;
        this.oclRTB.IsReadOnly = true;

        // Starts in the idle button state, with only Start enabled.
        CommonBreakAndFinished();
    }

    private void OCLDebuggerStep_Closed(object sender, EventArgs e)
    {
        ResetAndClean();
    }

    /// <summary>
    /// Only loads state and services; evaluation waits for the Start button. The
    /// IEcoServiceProvider must supply an EcoSpace, the async support service and an action
    /// language service of type ActionServiceImpl.
    /// </summary>
    internal void StepThis(IEcoServiceProvider sp, IElement expressionContext, string expression, IModifiableVariableList vars) 
    {
        _expression = expression;       
        _vars = vars;
        _expressionContext = expressionContext; 

        // Writes the expression into the text box without highlighting.
        ClearHilite();

        _es = EcoServiceHelper.GetEcoSpaceService(sp) as EcoSpace;
        _asyncSupport = EcoServiceHelper.GetAsyncSupportService(sp);
        var _lang = EcoServiceHelper.GetActionLanguageService(sp);
        _DService = _lang as ActionServiceImpl;
    }

    private void ResetOrStart()
    {
        ClearNodesDisplay();
        
        try
        {
            // The callback runs on the evaluation thread each time the evaluator pauses on a node.
            _DebugStep = _DService.DebugStepEvaluateInit(_expression, _expressionContext, null, _vars, () => {CallbackOnStepStop();});
            
            _index = new List<NodeIndex>();
            _transferValueValueSaver.Clear();
            IterateAndCreateIndex(_DebugStep.ResultEntry.OclNode);
            // Sorting by position lets each span end where the next node begins.
            _index.Sort((a, b) =>
            {
                return a.Start - b.Start;
            });
            // Operation nodes cover only their operator name, for example a node at 7 whose symbol
            // is "size" gets Stop 11, while any other node runs up to the next node's Start. The
            // last node is skipped here and always extends to the end of the expression.
            for (int i = 0; i < _index.Count - 1; i++)
            {
                if (_index[i].Node is OclOperation)
                    _index[i].Stop = _index[i].Start + (_index[i].Node as OclOperation).Symbol.Name.Length;
                else
                    _index[i].Stop = _index[i + 1].Start;
            }
            _index[_index.Count - 1].Stop = _expression.Length;

            _asyncEnabled = _asyncSupport.AsyncHandlingEnabled;
            // Async handling stays off while stepping, with dispatch still forced on; RunLoop
            // turns it back on when the run ends.
            if (_asyncEnabled)
            {
                _asyncSupport.TurnOffAsyncHandling();
                (_asyncSupport as AsyncSupportServiceImpl).UseDispatchEvenIfAsyncHandlingIsOff = true;
            }

            // Evaluation blocks at every step, so it runs off the UI thread and the window stays
            // responsive.
            _runLoopThread = new Thread(this.RunLoop);
            _runLoopThread.Start();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            this.Close();
        }

    }
   
    private void RunLoop()
    {
        try
        {
            DisplayQueue.IgnoreForThisThread();
            
            // Blocks until the whole expression has been evaluated, with pauses on each step.
            _DService.DebugStepEvaluateRun(_DebugStep);

            this.Dispatcher.Invoke(() =>
            {
                Finished();
            });
        }
        catch
        {
            // Any exception, including one raised by a reset, ends in the "Stopped/Reset" state.
            this.Dispatcher.Invoke(() => { Broken(); });
        }

        // Runs after either outcome on the worker thread, restoring async handling and handing it
        // this window's Dispatcher.
        if (_asyncEnabled)
        {
            _asyncSupport.TurnOnAsyncHandling();
            (_asyncSupport as AsyncSupportServiceImpl).UseDispatchEvenIfAsyncHandlingIsOff = false;
            _asyncSupport.InjectThePlatformDispatcherEqvivalent(new DispatcherSynchronizeInvoke(this.Dispatcher));
        }
    }

    private void CallbackOnStepStop()
    {
        // Invoke is synchronous, so the evaluation thread stays paused until the view has been
        // updated.
        this.Dispatcher.Invoke(() => {StoppedUpdateView();} );
    }
    private void StoppedUpdateView()
    {
        foreach (var n in _index)
        {
            if (n.Node == _DebugStep.EvaluatorVisitor.StoppedOnNode)
            {
                DoHilite(n.Start, n.Stop);
                AddAndUpdateNodesDisplay(n.Node);
                break;
            }
        }

        // Fast-forward for Step Out: while the iteration being skipped is still the latest one
        // shown and is not on its last element, each stop immediately continues; otherwise the
        // fast-forward is cancelled.
        if(_mostRecentIteration != null && (! _mostRecentIterationDone) && _mostRecentIterationAtTheTimeOfFastForward == _mostRecentIteration)
            _DebugStep.EvaluatorVisitor.NextStep();
        else
            _mostRecentIterationAtTheTimeOfFastForward = null;
    }
    
    
    private void ClearNodesDisplay()
    {
        _mostRecentIteration = null;
        _mostRecentIterationAtTheTimeOfFastForward = null;
           
        _nodesDisplay = new Dictionary<OclNode, string>(); 
        // The list is bound directly to the dictionary's value collection.
        NodesListView.ItemsSource = _nodesDisplay.Values;
    }


    private void AddAndUpdateNodesDisplay(OclNode node)
    {
        // Step Into is disabled unless this node turns out to be a derived member or an operation
        // with an OCL body.
        _stepintoEnabled = false;
        var s = "";

        if (node is OclOperation)
        {
            var f = node as OclOperation;
            if (f.Symbol is Ocl_StatementSequence)
            {
                s = "------------";
            }   
            else
            {
                s = f.Symbol.Name + "(";
                // Arguments are read by index from Args, one per formal parameter.
                for (int i = 0; i < f.Symbol.FormalParameters.Count(); i++)//Trick... param types extracted from types of Args in OclOperation
                {
                    string separator = "";
                    if (i != 0)
                        separator = ", ";
                    s +=  separator + SafeGetValueAsString(f.Args[i]);
                }
                s += ") -> " + SafeGetValueAsString(f);
            }
        }
        else if (node is TBoldOclMember)
        {
            var m = node as TBoldOclMember;
            s += m.MemberMeta.Owner.Name + "." + m.MemberName;
            s += " -> " + SafeGetValueAsString(m.Element);
        }
        
        //Indentation
        int indentationCount = _DebugStep.EvaluatorVisitor.ActiveLoopVarCount;
        if (node is TBoldOclIteration)
        {
            indentationCount--;
        
            var it = node as TBoldOclIteration;
            s +=  " - Iteration: " + it.LoopVar.VariableName + "=" + SafeGetValueAsString(it.LoopVar.Element);
            // The index is shown 1-based: LoopVarIndex 2 with LoopVarCount 5 shows "(3/5)" and is
            // not done, while index 4 of 5 marks the iteration done.
            s += " (" + (it.LoopVarIndex + 1).ToString() + "/" + it.LoopVarCount.ToString() + ")";
            _mostRecentIteration = it;
            _mostRecentIterationDone = _mostRecentIteration.LoopVarIndex + 1 == _mostRecentIteration.LoopVarCount;
        }
        else if (node is TBoldOclLetOperation)
        {
            indentationCount--;
        
            var let = node as TBoldOclLetOperation;
            s = "Let " + let.variableBinding.VariableName + " = " + SafeGetValueAsString(let.variableValue.Element);
        }

        for (int i = 0; i < indentationCount; i++)
            s = "  " + s;

        if (_nodesDisplay.ContainsKey(node))
            _nodesDisplay[node] = s;
        else
            _nodesDisplay.Add(node,s);

        // Rebinding is needed because the dictionary raises no change notifications.
        NodesListView.ItemsSource = null;
        NodesListView.ItemsSource = _nodesDisplay.Values;
        NodesListView.SelectedValue = s;

        
        if (node is TBoldOclMember)
        {          
            var m = node as TBoldOclMember;
            // A derived member can be stepped into by evaluating its derivation OCL on the object
            // that owns the member.
            if (m.MemberMeta.IsDerived)
            {
                _stepintoContext = m.MemberOf.Element;
                _stepintoOcl = (m.MemberMeta.Owner as IClass).GetDerivationOcl(m.MemberMeta);
                _stepintoEnabled = !string.IsNullOrEmpty(_stepintoOcl);
                _varsForMethodArgs = null;
            }
        }
        else if (node is OclOperation && 
                 (node as OclOperation).Symbol is OclMethod)
        {
            var oper = (node as OclOperation).Symbol as OclMethod;
            // Args[0] is self; a type node means a call on the class itself, so the nested run
            // gets no context object.
            if ((node as OclOperation).Args[0] is OclTypeNode)
            {
                _stepintoContext = null;
            }
            else
                _stepintoContext = (node as OclOperation).Args[0].Element;
            _varsForMethodArgs = EcoServiceHelper.GetVariableFactoryService(_es).CreateVariableList();
            // The remaining arguments are bound, in order, to the method's parameter names for the
            // nested run.
            var c = 1;//0th = self
            foreach (var item in oper.MemberMeta.Parameters)
            {
                _varsForMethodArgs.Add(item.Name, (node as OclOperation).Args[c].Element);
                c++;
            }
            if (oper.MemberMeta.Implementation != null)
                _stepintoOcl = oper.MemberMeta.Implementation.Body;
            else
                _stepintoOcl = "";
            _stepintoEnabled = !string.IsNullOrEmpty(_stepintoOcl);
        }
        btnStepInto.IsEnabled = _stepintoEnabled;

        // Step Out is offered only while the latest iteration has elements left.
        if (_mostRecentIteration != null && (! _mostRecentIterationDone))
        {
            btnStepOut.IsEnabled = true;
        }
        else
        {
            btnStepOut.IsEnabled = false;
        }
    }
    /// <summary>
    /// Builds a display value for a node and remembers it, so an operation whose element is later
    /// gone still shows its last value rather than "(NotYetEvaluated)". "???" returns before the
    /// store, so it is never remembered.
    /// </summary>
    private string SafeGetValueAsString(OclNode node)
    {
        string s = null;
        if (node is OclTypeNode)
            s = (node as OclTypeNode).TypeName;
        else if (node is TBoldOclLiteral)
            s = node.ReconstructOcl(null); // Literals dont have element     
        else
        {
            if (node.Element != null)
                s = SafeGetValueAsString(node.Element);
            else
            { //                           Operation with params 
                if (node is OclOperation)
                {
                    if (_transferValueValueSaver.ContainsKey(node))
                        s = _transferValueValueSaver[node];
                    else
                        s = (node as OclOperation).OperationName + "(NotYetEvaluated)";
                }
                else
                    return "???";
            }
        }
        if (_transferValueValueSaver.ContainsKey(node))
            _transferValueValueSaver[node] = s;
        else
            _transferValueValueSaver.Add(node, s);

        return s;
    }
    /// <summary>
    /// "??" means no element at all, while "null" means an element holding no object. Collections
    /// show only their count, for example "Collection(3)".
    /// </summary>
    private string SafeGetValueAsString(IElement elem)
    {
        if (elem == null)
            return "??";
        else if (elem.AsObject == null)
            return "null";
        else if (elem is IObjectList)
            return "Collection(" + (elem as IObjectList).Count.ToString() + ")";
        else if (elem is IElementCollection)
            return "Collection(" + (elem as IElementCollection).Count.ToString() + ")";
        else if (elem is IObject)
            return (elem as IObject).DefaultStringRepresentation;
        else
            return elem.AsObject.ToString();
    }

    /// <summary>
    /// Walks the tree post-order, so every reachable node is added once its sub-nodes are; the
    /// order is later replaced by the sort on Start. A let node's bound value is visited before its
    /// arguments.
    /// </summary>
    private void IterateAndCreateIndex(OclNode oclNode)
    {
        if (oclNode is OclOperation)
        {
            if (oclNode is TBoldOclLetOperation)
            {
                IterateAndCreateIndex((oclNode as TBoldOclLetOperation).variableValue);
            }
            for (int i = 0; i < (oclNode as OclOperation).Args.Count(); i++)
            {
                IterateAndCreateIndex((oclNode as OclOperation).Args[i]);
            }
        }
        else if (oclNode is OclListCoercion)
        {
            IterateAndCreateIndex((oclNode as OclListCoercion).Child);
        }
        else if (oclNode is TBoldOclMember)
        {
            IterateAndCreateIndex((oclNode as TBoldOclMember).MemberOf);
        }
        else if (oclNode is TBoldOclVariableReference)
        {
            IterateAndCreateIndex((oclNode as TBoldOclVariableReference).VariableBinding);
        }
        _index.Add(new NodeIndex { Start = oclNode.Position, Node = oclNode });
    }

    private void ResetAndClean()
    {
        // Asks the evaluator to break and releases its current pause so the worker thread can move
        // on. Exceptions from NextStep are swallowed so that closing, starting and resetting go
        // ahead regardless.
        if (_DebugStep != null)
        {
            _DebugStep.EvaluatorVisitor.BreakOnNext();
            try
            {
                _DebugStep.EvaluatorVisitor.NextStep();
            }
            catch
            {
            }
        }
    }

    private void DoHilite(int startindex, int stopindex)
    {
        //This is the start of the document.
        ClearHilite();
        TextPointer docStart = oclRTB.Document.ContentStart;

        TextRange docRange = new TextRange(docStart, oclRTB.Document.ContentEnd); 
        string content = docRange.Text;

        // Character offsets have to be turned into TextPointers, because TextPointer offsets also
        // count element boundaries.
        TextPointer start = GetPoint(docStart, startindex);
        TextPointer end =  GetPoint(start, stopindex-startindex);

        // If no end position is found, the range is empty and nothing is coloured.
        if (end == null)
            end = start;

        if (end != null && start != null)
        {
            TextRange selectionRange = new TextRange(start, end);
            selectionRange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Yellow));
        }
    }

    /// <summary>
    /// Looks for the pointer that lies x visible characters past start by probing symbol offsets.
    /// Probes past the document end back off one symbol at a time, and when the text read is
    /// shorter than x the offset grows by half the shortfall or by one: for x=10 reading 4
    /// characters, newx rises by 3.
    /// </summary>
    private static TextPointer GetPoint(TextPointer start, int x)
    {
        TextPointer p = start;
        var newx = x;
        while (p != null)
        {
            var testposition = p.GetPositionAtOffset(newx, LogicalDirection.Forward);
            int i = 1;
            while (testposition == null)
            {
                testposition = p.GetPositionAtOffset(newx - i, LogicalDirection.Forward);
                i++;
            }
            string testStr = new TextRange(p, testposition).Text;

            if (testStr.Length >= x)
                break;
            else
            { //                   when line ends, compensate by approx the length of a few chars
                if ((x - testStr.Length) > 5 )
                    newx += (x - testStr.Length) / 2;
                else
                    newx++;
            }
            // Past the end of the document, the last valid position is returned instead.
            if (p.GetPositionAtOffset(newx, LogicalDirection.Forward) == null)
                return p.GetPositionAtOffset(newx - 1, LogicalDirection.Forward);
        }
        p = p.GetPositionAtOffset(newx, LogicalDirection.Forward);
        return p;
    }

    private void ClearHilite()
    {
        TextPointer docStart = oclRTB.Document.ContentStart;
        TextPointer docEnd = oclRTB.Document.ContentEnd;
        TextRange docRange = new TextRange(docStart, docEnd); 
        // Replacing all content resets the formatting as well as the text.
        docRange.Text = _expression;
    }

    /// <summary>
    /// Idle state: only Start can be used, and the highlight is cleared.
    /// </summary>
    private void CommonBreakAndFinished()
    {
        btnStep.IsEnabled = false;
        btnReset.IsEnabled = false;
        btnStepInto.IsEnabled = false;
        btnStepOut.IsEnabled = false;

        btnStart.IsEnabled = true;
        ClearHilite();
    }

    private void Finished()
    {
        CommonBreakAndFinished();
        // ResultEntry's node is read for the value of the whole expression.
        AddFinalMessage("Expression ended with value : " + SafeGetValueAsString(_DebugStep.ResultEntry.OclNode));
    }

    private void Broken()
    {
        CommonBreakAndFinished();
        AddFinalMessage("Expression Stopped/Reset ");
    }


    private void AddFinalMessage(string v)
    {
        // The dictionary is copied so that the separator and final message only go into this list.
        var items = new List<String>();
        foreach (string item in _nodesDisplay.Values)
        {
            items.Add(item);
        }
        items.Add("==============");
        items.Add(v);

        NodesListView.ItemsSource = null;
        NodesListView.ItemsSource = items;
        NodesListView.SelectedValue = v;
    }

    private void StepIntoButton_Click(object sender, RoutedEventArgs e)
    {

        if (_stepintoEnabled)
        {                                
            var w = new OCLDebuggerStep();
            var toUpdate = (sender as FrameworkElement).DataContext as ExpressionHolder;
            // The nested window gets the EcoSpace as its service provider and opens modally; the
            // user starts it with its own Start button.
            w.StepThis(_es, _stepintoContext, _stepintoOcl, _varsForMethodArgs);
            w.ShowDialog();
        }
    }

    private void StepOutButton_Click(object sender, RoutedEventArgs e)
    {

        if (_mostRecentIteration != null && (!_mostRecentIterationDone))
        {
            // Continues from the current stop, and StoppedUpdateView keeps stepping until this
            // iteration reaches its last element or a different iteration is shown.
            _mostRecentIterationAtTheTimeOfFastForward = _mostRecentIteration;
            _DebugStep.EvaluatorVisitor.NextStep();
        }
    }

    private void StepButton_Click(object sender, RoutedEventArgs e)
    {
        // A plain step cancels any pending Step Out fast-forward.
        _mostRecentIterationAtTheTimeOfFastForward = null;
        _DebugStep.EvaluatorVisitor.NextStep();    
    }

    private void ResetButton_Click(object sender, RoutedEventArgs e)
    {
        ClearHilite();
        ResetAndClean();
        // Shows the stopped message straight away, without waiting for the worker thread.
        Broken();
    }

    private void StartButton_Click(object sender, RoutedEventArgs e)
    {
        ClearHilite();
        // Stops any run still in progress before a new evaluation is set up.
        ResetAndClean();
        ResetOrStart();
        
        btnStep.IsEnabled = true;
        btnReset.IsEnabled = true;

        btnStart.IsEnabled = false;
        btnStepInto.IsEnabled = false;
        btnStepOut.IsEnabled = false;
    }
}
