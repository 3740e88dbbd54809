/*
 * Keeps an editable list of OCL, action and PS expressions; each one is an ExpressionHolder whose
 * FlowDocument is shown in a RichTextBox inside a ListView row. Keyboard focus, list selection or
 * a radio button marks one holder as current through UpdateCurrent, and FindCurrentOCL and
 * UpdateTheActiveExpression read and write that holder. GetTBExpressions and SetTBExpressions turn
 * the list into "kind: expression" lines and back. Call SetSP before adding expressions, because
 * each new holder copies the service provider at creation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Eco.Handles;
using System.Windows.Documents;

namespace NorviRen.WPF.Debugger
{
    /// <summary>
    /// Interaction logic for OCLDebuggerMultiExpressionControl.xaml
    /// </summary>
    public partial class OCLDebuggerMultiExpressionControl : UserControl
    {
        public OCLDebuggerMultiExpressionControl()
        {
            InitializeComponent();
            // Bound as ItemsSource, so adding or removing holders adds or removes rows.
            _ExpressionHolderList = new ObservableCollection<ExpressionHolder>();
            ListViewWithExpression.ItemsSource = _ExpressionHolderList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AddNewExpressionLast(Eco.Support.OclEditorKind.ocl, "");
        }

        internal void AddNewExpressionLast(Eco.Support.OclEditorKind kind, string exp)
        {
            // SP is copied from _sp now; a later SetSP does not change holders that already exist.
            ExpressionHolder expressionHolder = new ExpressionHolder()
            {
                OclEditorKind = kind,
                Expression = exp,
                SP = _sp
            };
            _ExpressionHolderList.Add(expressionHolder);
        }

        internal string GetTBExpressions()
        {
            string res = "";
            foreach (ExpressionHolder eh in _ExpressionHolderList)
            {
                // Blank expressions are skipped, and each kept one becomes a line such as "ocl:
                // self.name".
                if (!String.IsNullOrEmpty(eh.Expression.Trim()))
                {
                    res += eh.OclEditorKind.ToString() + ": " + eh.Expression + "\n";
                }
            }
            return res;
        }

        internal void SetTBExpressions(string exp)
        {
            _ExpressionHolderList.Clear();
            // A line whose first ':' is past index 1 and does not begin ":=" starts a new entry.
            // For "action: self.x := 1", ':' is at 6 and ":=" at 15, so an action entry "self.x :=
            // 1" starts. For "self.a := 2", both indexes are 7, so the line is a continuation.
            // Prefixes "action" and "ps"/"oclps" pick those kinds; any other prefix means ocl.
            string[] arr = exp.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> l = new List<string>();
            List<Eco.Support.OclEditorKind> l2 = new List<Eco.Support.OclEditorKind>();

            foreach (string str in arr)
            {
                int ix = str.IndexOf(':');
                int ix2 = str.IndexOf(":=");
                if (ix > 1 && ix != ix2)
                {
                    string att = str.Substring(0, ix).ToLower().Trim();
                    string rest = str.Substring(ix + 1).Trim();
                    Eco.Support.OclEditorKind kind = Eco.Support.OclEditorKind.ocl;
                    if (att == "action")
                        kind = Eco.Support.OclEditorKind.action;
                    if (att == "ps" || att == "oclps")
                        kind = Eco.Support.OclEditorKind.ps;
                    // An entry with empty text is not added, so the lines after it join the
                    // previous entry.
                    if (!string.IsNullOrEmpty(rest))
                    {
                        l.Add(rest);
                        l2.Add(kind);
                    }
                }
                else
                {
                    // Continuation lines are joined with "\r\n"; any that come before the first
                    // entry are dropped.
                    if (!string.IsNullOrEmpty(str))
                        if (l.Count > 0) l[l.Count - 1] = l[l.Count - 1] + "\r\n" + str.Replace("\r", "").Replace("\n", "");
                }
            }

            // Guarantees at least one empty ocl row, so the list is never empty after loading.
            if (l.Count == 0)
            {
                l.Add("");
                l2.Add(Eco.Support.OclEditorKind.ocl);
            }

            for (int i = 0; i < l.Count; i++)
                AddNewExpressionLast(l2[i], l[i]);
        }

        internal void UpdateTheActiveExpression(string updatedExp, Eco.Support.OclEditorKind oclEditorKind)
        {
            // Only the text of the current holder is written; nothing happens when no holder is
            // current.
            ExpressionHolder eh = GetCurrent();
            if (eh != null)
                eh.Expression = updatedExp;
        }

        internal void FindCurrentOCL(out string exp, out Eco.Support.OclEditorKind oclEditorKind, out Eco.ObjectRepresentation.IObject self, out int PSMaxFetch)
        {
            // Defaults are empty text, ocl, no self and a fetch limit of 100. The loop does not
            // stop early, so the last current holder would win, but UpdateCurrent keeps at most
            // one.
            exp = "";
            oclEditorKind = Eco.Support.OclEditorKind.ocl;
            self = null;
            PSMaxFetch = 100;
            foreach (ExpressionHolder eh in _ExpressionHolderList)
            {
                if (eh.IsCurrent)
                {
                    exp = eh.Expression;
                    oclEditorKind = eh.OclEditorKind;
                    self = eh.SelfRef;
                    if (eh.PSMaxFetch.HasValue)
                        PSMaxFetch = eh.PSMaxFetch.Value;
                }
            }
        }

        private void RTBExpression_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBox rtb = sender as RichTextBox;
            // Finds the ListView row that holds this RichTextBox and takes the row's holder from
            // its DataContext.
            DependencyObject o = ListViewWithExpression.ContainerFromElement(rtb);
            ExpressionHolder eh = (o as FrameworkElement).DataContext as ExpressionHolder;
            // Each holder's document is attached only once. A WPF FlowDocument can belong to only
            // one RichTextBox, and a failed assignment is shown in a message box.
            if (eh != null && eh.RTBWeConnectedTheDocTo == null)
            {
                try
                {
                    rtb.Document = eh.ExpressionDoc;
                    eh.RTBWeConnectedTheDocTo = rtb;
                    // Binding the page size to the box's actual size makes the text reflow to the
                    // control's width.
                    eh.ExpressionDoc.SetBinding(FlowDocument.PageWidthProperty, new Binding("ActualWidth") { Source = rtb });
                    eh.ExpressionDoc.SetBinding(FlowDocument.PageHeightProperty, new Binding("ActualHeight") { Source = rtb });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        private void Button_CloseExpression(object sender, RoutedEventArgs e)
        {
            // The close button's DataContext is the row's holder, so that holder is removed from
            // the list.
            ExpressionHolder eh = (sender as FrameworkElement).DataContext as ExpressionHolder;
            if (eh != null)
            {
                _ExpressionHolderList.Remove(eh);
            }
        }


        #region IsCurrent

        private void RTBExpression_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ExpressionHolder eh = (sender as FrameworkElement).DataContext as ExpressionHolder;
            if (eh != null)
            {
                UpdateCurrent(eh);
            }
        }

        /// <summary>
        /// Clears every other holder before setting this one, so at most one is current; passing
        /// null clears all of them.
        /// </summary>
        private void UpdateCurrent(ExpressionHolder exp)
        {
            foreach (ExpressionHolder i in _ExpressionHolderList)
            {
                if (!object.ReferenceEquals(i, exp))
                {
                    i.IsCurrent = false;
                }
            }
            if (exp != null)
                exp.IsCurrent = true;
        }

        /// <summary>
        /// Returns the first current holder, or null when none is marked.
        /// </summary>
        public ExpressionHolder GetCurrent()
        {
            foreach (ExpressionHolder i in _ExpressionHolderList)
            {
                if (i.IsCurrent)
                {
                    return i;
                }
            }
            return null;
        }

        private void ListViewWithExpression_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item becomes current.
            if (e.AddedItems.Count > 0)
            {
                ExpressionHolder eh = e.AddedItems[0] as ExpressionHolder;
                if (eh != null)
                    UpdateCurrent(eh);
            }
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            object o = (sender as FrameworkElement).DataContext;
            if (o is ExpressionHolder)
                UpdateCurrent(o as ExpressionHolder);
        }

        #endregion IsCurrent
        private Eco.ObjectRepresentation.IEcoServiceProvider _sp;
        internal void SetSP(Eco.ObjectRepresentation.IEcoServiceProvider sp)
        {
            _sp = sp;
        }
        private Func<Eco.ObjectRepresentation.IModifiableVariableList> _getVariables;
        internal void InstallVariableAccessMethod(Func<Eco.ObjectRepresentation.IModifiableVariableList> getVariables)
        {
            _getVariables = getVariables;
        }

        private ObservableCollection<ExpressionHolder> _ExpressionHolderList;
    }

    /// <summary>
    /// State behind one expression row. The text lives in a FlowDocument, and property changes are
    /// raised so the row's bindings refresh.
    /// </summary>
    public class ExpressionHolder : INotifyPropertyChanged, IObjRefInformation
    {
        private FlowDocument _expressionDoc;
        private Eco.ObjectRepresentation.IObject _SelfRef;
        private Eco.Support.OclEditorKind _OclEditorKind;
        private bool _isCurrent;
        public ExpressionHolder()
        {
            _expressionDoc = new FlowDocument();
            _expressionDoc.IsHyphenationEnabled = false;
            PSMaxFetch = 100;
        }

        /// <summary>
        /// Reads and writes the whole document as plain text; setting it replaces all existing
        /// content and formatting.
        /// </summary>
        public string Expression
        {
            get
            {
                TextRange textRange = new TextRange(
                    _expressionDoc.ContentStart,
                    _expressionDoc.ContentEnd);
                return textRange.Text;
            }
            set
            {
                TextRange textRange = new TextRange(
                    _expressionDoc.ContentStart,
                    _expressionDoc.ContentEnd);
                textRange.Text = value;
            }
        }

        public FlowDocument ExpressionDoc
        {
            get { return _expressionDoc; }
        }
        public bool IsOcl
        {
            get { return OclEditorKind == Eco.Support.OclEditorKind.ocl; }
            // Radio-style flags: setting one to true switches the kind, and setting it to false is
            // ignored.
            set { if (value) OclEditorKind = Eco.Support.OclEditorKind.ocl; }
        }
        public bool IsAction
        {
            get { return OclEditorKind == Eco.Support.OclEditorKind.action; }
            set { if (value) OclEditorKind = Eco.Support.OclEditorKind.action; }
        }
        public bool IsPS
        {
            get { return OclEditorKind == Eco.Support.OclEditorKind.ps; }
            set { if (value) OclEditorKind = Eco.Support.OclEditorKind.ps; }
        }

        /// <summary>
        /// Starts at 100; when null, FindCurrentOCL falls back to its own default of 100.
        /// </summary>
        public int? PSMaxFetch { get; set; }

        public Eco.ObjectRepresentation.IObject SelfRef
        {
            get { return _SelfRef; }
            set
            {
                _SelfRef = value;
                Notify("SelfRef");
                // Raises a notification for SelfPresentation as well, since that name depends on
                // the self object.
                Notify("SelfPresentation");
            }
        }

        public Eco.Support.OclEditorKind OclEditorKind
        {
            get { return _OclEditorKind; }
            set
            {
                if (value != _OclEditorKind)
                {
                    _OclEditorKind = value;
                    Notify("OclEditorKind");
                }
            }
        }

        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (value != _isCurrent)
                {
                    _isCurrent = value;
                    Notify("IsCurrent");
                    // IsCurrentVisibility is derived from IsCurrent, so both notifications are
                    // raised together.
                    Notify("IsCurrentVisibility");
                }
            }
        }

        public Visibility IsCurrentVisibility
        {
            get
            {
                if (IsCurrent)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Set by RTBExpression_Loaded once the document is attached, and used there to avoid
        /// attaching it a second time.
        /// </summary>
        public RichTextBox RTBWeConnectedTheDocTo { get; internal set; }

        public Eco.ObjectRepresentation.IEcoServiceProvider SP { get; set; }

        private void Notify(string attrib)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(attrib));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
