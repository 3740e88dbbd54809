/*
 * Trace messages from the Eco logging listener reach OnTraceLog and are queued under a lock. Each
 * arrival enables a 100 ms dispatcher timer, whose tick drains the queue on the UI thread, drops
 * entries under the slow-only threshold, counts a few categories and appends the text to a
 * read-only text box. The text box is capped at about two million characters. Init must run first:
 * it sets the EcoSpace, copies the checkbox states into EcoLogSwitches and subscribes. Remove
 * unsubscribes and stops listening. Extra buttons report association usage statistics, look up
 * class and member ids, and append an OCL usage report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Eco.Handles;
using Eco.Logging;
using Eco.Services;
using Eco.WPF;

namespace NorviRen.WPF.Debugger
{
    /// <summary>
    /// Interaction logic for OCLDebuggerLog.xaml
    /// </summary>
    public partial class OCLDebuggerLog : UserControl
    {
        /// <summary>
        /// Holds the EcoSpace for this control; the EcoSpace property reads and writes straight
        /// through it.
        /// </summary>
        readonly ReferenceHandle _rhRoot;
        /// <summary>
        /// Runs only while queued events wait: OnTraceLog enables it and each tick disables it
        /// before doing any work.
        /// </summary>
        readonly System.Windows.Threading.DispatcherTimer _timer;

        public OCLDebuggerLog()
        {
            InitializeComponent();
            _rhRoot = new ReferenceHandle();
            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Tick += new EventHandler(timer1_Tick);
            _timer.Interval = TimeSpan.FromMilliseconds(100);
            textBox1.IsReadOnly = true;
            textBox1.IsReadOnlyCaretVisible = true;
            textBox1.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            textBox1.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
        }

        #region Properties

        public Eco.Handles.EcoSpace EcoSpace
        {
            get { return _rhRoot.EcoSpace; }
            set { _rhRoot.EcoSpace = value; }
        }

        /// <summary>
        /// Adds the Type and AsString OCL columns only when the handle has no columns, so columns
        /// already configured are kept.
        /// </summary>
        void SetupDefaultColumns(ElementHandle handle)
        {
            if (handle.Columns.Count == 0)
                handle.Columns.AddRange(new AbstractColumn[] { new OclColumn() { Expression = "self.oclType.asString", Name = "Type" }, new OclColumn() { Expression = "self.asString", Name = "AsString" } });
        }

        #endregion Properties

        /// <summary>
        /// Per-category totals shown in the labels; they count every event in the category,
        /// including ones the slow filter hides, and only ClearLog resets them.
        /// </summary>
        int oclCount = 0;
        int pmapperCount = 0;
        int sqlCount = 0;
        int sqlMetaCount = 0;

        /// <summary>
        /// Formatted text gathered between ticks; timer1_Tick moves it into the text box and then
        /// replaces it with a new builder.
        /// </summary>
        System.Text.StringBuilder backlog = new StringBuilder();
        Queue<TraceEventArgs> queuedEvents = new Queue<TraceEventArgs>();

        /// <summary>
        /// Enqueueing and enabling the timer under the same lock the tick takes means an event
        /// cannot arrive between the tick's drain and its disable and be left waiting.
        /// </summary>
        void OnTraceLog(object sender, TraceEventArgs e)
        {
            lock (queuedEvents)
            {
                queuedEvents.Enqueue(e);
                _timer.IsEnabled = true;
            }
        }

        private void ProcessEventQueue()
        {
            lock (queuedEvents)
            {
                long microseconds;
                // Text that is not a number gives -1, which turns the slow-only filter off.
                if (!long.TryParse(txtMicroSecs.Text, out microseconds)) microseconds = -1;

                while (queuedEvents.Count > 0)
                {
                    TraceEventArgs e = queuedEvents.Dequeue();

                    bool add = true;
                    // The number after "[µs" up to the next ']' is compared with the threshold
                    // times 1000. With a threshold of 1 and a message holding "[µs250]", 250 <
                    // 1000, so the entry is dropped. A message with no parsable number is kept.
                    if (microseconds > -1 && cbOnlySlow.IsChecked.Value && e.Message.Contains("[µs"))
                    {
                        string elapsedMicroSeconds = e.Message.Substring(e.Message.IndexOf("[µs") + 3);
                        string[] elapsedInArray = elapsedMicroSeconds.Split(new[] { ']' });
                        long elapsedNanoSeconds;
                        if (elapsedInArray.Length > 0 && long.TryParse(elapsedInArray[0], out elapsedNanoSeconds))
                        {
                            if (elapsedNanoSeconds < microseconds * 1000)
                            {
                                add = false;
                            }
                        }
                    }
                    if (add)
                    {
                        if (cbLogTime.IsChecked.Value)
                            backlog.AppendFormat("{0}: ", DateTime.Now.ToString());
                        backlog.AppendFormat("{0} | {1}", e.Category, e.Message);
                    }

                    // Counting happens whether or not the entry was added, so the totals ignore
                    // the filter.
                    if (e.Category == "Eco.Ocl") oclCount++;
                    if (e.Category == "Eco.PMapper") pmapperCount++;
                    if (e.Category == "Eco.Sql") sqlCount++;
                    if (e.Category == "Eco.SqlMeta") sqlMetaCount++;

                    UpdateLogCounters();
                }
            }
        }

        private void UpdateLogCounters()
        {
            lblOclCount.Text = oclCount.ToString();
            lblPMapperCount.Text = pmapperCount.ToString();
            lblSqlCount.Text = sqlCount.ToString();
            lblSqlMetaCount.Text = sqlMetaCount.ToString();
        }

        public void Init(Eco.Handles.EcoSpace es)
        {
            EcoSpace = es;
            UpdateLogSwitches();
            // Removing the handler first keeps a repeated Init from subscribing twice.
            EcoListener.Singleton.OnTraceLog -= OnTraceLog;
            EcoListener.Singleton.OnTraceLog += OnTraceLog;
            EcoListener.StartListening();
            // Brings the checkbox in line with the text box's current wrapping mode.
            cbWordWrap.IsChecked = textBox1.TextWrapping == TextWrapping.Wrap;
            ClearLog();
        }

        public void Remove()
        {
            EcoSpace = null;
            EcoListener.Singleton.OnTraceLog -= OnTraceLog;
            EcoListener.StopListening();
        }

        /// <summary>
        /// Copies each checkbox into the global EcoLogSwitches. It runs from Init and from
        /// CAny_PreviewMouseUp.
        /// </summary>
        private void UpdateLogSwitches()
        {
            EcoLogSwitches.LogOcl = cbOcl.IsChecked.Value;
            EcoLogSwitches.LogEAL = cbEAL.IsChecked.Value;
            EcoLogSwitches.LogPMapper = cbPMapper.IsChecked.Value;
            EcoLogSwitches.LogSql = cbSql.IsChecked.Value;
            EcoLogSwitches.LogSqlMeta = cbSqlMeta.IsChecked.Value;
            EcoLogSwitches.LogActionExecute = cbActionsExecute.IsChecked.Value;
            EcoLogSwitches.LogActionEnable = cbActionsEnable.IsChecked.Value;
            EcoLogSwitches.LogMethods = cbMethod.IsChecked.Value;
            EcoLogSwitches.CollectAssociationUsageStats = cbCollectAssociationUsageStats.IsChecked.Value;
            EcoLogSwitches.LogWecpof = cbWecpof.IsChecked.Value;
        }

        private void ClearLog()
        {
            // Clears only the visible text and the counters; the queue and the backlog are left as
            // they are.
            textBox1.Text = String.Empty;
            oclCount = 0;
            pmapperCount = 0;
            sqlCount = 0;
            sqlMetaCount = 0;
            UpdateLogCounters();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearLog();
        }

        private void cbWordWrap_CheckedChanged(object sender, RoutedEventArgs e)
        {
            textBox1.TextWrapping = cbWordWrap.IsChecked.Value ? TextWrapping.Wrap : TextWrapping.NoWrap;
            if (textBox1.TextWrapping == TextWrapping.Wrap)
            {
                textBox1.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                textBox1.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else
            {
                textBox1.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                textBox1.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling first means the timer runs again only when OnTraceLog re-enables it.
            _timer.IsEnabled = false;
            lock (queuedEvents)
            {
                if (queuedEvents.Count > 0)
                {
                    ProcessEventQueue();

                    // With a maximum of 2,000,000, the kept tail is 1,000,000 characters. Example:
                    // text of 1,900,000 plus a backlog of 200,000 makes 2,100,000. Because the
                    // backlog is under 1,000,000, the old text is prepended. The first 1,100,000
                    // characters are then removed, then everything up to the first newline, and
                    // the truncation marker is prefixed. If the backlog alone is already 1,000,000
                    // or more, the old text is dropped without being prepended.
                    int maxTextLength = 2000000;
                    // Records whether the caret was on the last character, so it can be moved back
                    // to the new end after the append.
                    bool atEnd = textBox1.SelectionStart == textBox1.Text.Length - 1;
                    int minTextLength = maxTextLength / 2;
                    if (textBox1.Text.Length + backlog.Length > maxTextLength)
                    {
                        if (backlog.Length < minTextLength) backlog.Insert(0, textBox1.Text);
                        backlog.Remove(0, backlog.Length - minTextLength);
                        backlog.Remove(0, backlog.ToString().IndexOf(Environment.NewLine));
                        backlog.Insert(0, "... start of log truncated ...");
                        textBox1.Text = "";
                    }
                    textBox1.Text += backlog.ToString();
                    if (atEnd) textBox1.SelectionStart = textBox1.Text.Length - 1;
                    backlog = new StringBuilder();
                }
            }
        }

        #region Statistics on property usage (used by Development Team)

        private void buttonRetrieveStats_Click(object sender, RoutedEventArgs e)
        {
            // The shared statistics dictionary is locked while it is read. The text is sent
            // through OnTraceLog, so it shows up through the normal queue and tick like any trace
            // event.
            lock (Eco.Support.EcoSupport.AssociationUsageStats)
            {
                string msg = "";
                foreach (KeyValuePair<string, int> pair in Eco.Support.EcoSupport.AssociationUsageStats)
                {
                    msg += pair.Key + " = " + pair.Value.ToString() + "\r\n";
                }
                OnTraceLog(this, new TraceEventArgs(msg, "AssociationUsageStats"));
            }
        }

        #endregion Statistics on property usage (used by Development Team)

        #region Class and Member Id lookup

        private void buttonLookUpClassId_Click(object sender, RoutedEventArgs e)
        {
            string classIdInput = textBoxClassId.Text;
            string memberIdInput = textBoxMemberId.Text;

            try
            {
                int classId = -1;
                int memberId = -1;
                // Unparsable input becomes -1, which skips that lookup; the member id is used only
                // together with a valid class id.
                if (!Int32.TryParse(classIdInput, out classId)) classId = -1;
                if (!Int32.TryParse(memberIdInput, out memberId)) memberId = -1;

                String result = "";

                if (classId != -1)
                {
                    // convert classId to className
                    result = EcoSpace.TypeSystem.AllClasses[classId].Name;
                    if (memberId != -1)
                    {
                        // convert memberId to memberName
                        result = result + "." + EcoSpace.TypeSystem.AllClasses[classId].AllStructuralFeatures[memberId].Name;
                    }
                }

                // A failed lookup, such as an index out of range or no EcoSpace, puts the
                // exception message in the result label instead.
                labelResultClassId.Text = result;
            }
            catch (Exception ex)
            {
                labelResultClassId.Text = ex.Message;
            }
        }

        #endregion Class and Member Id lookup

        #region Ocl Usage Report

        /// <summary>
        /// Appends the report straight to the text box, bypassing the backlog, the filter and the
        /// length cap.
        /// </summary>
        private void buttonOclUsage_Click(object sender, RoutedEventArgs e)
        {
            ITypeService ots = Eco.Services.EcoServiceHelper.GetOclTypeService(EcoSpace);
            StringBuilder sb = ots.GetOCLUsageReport();
            textBox1.Text += sb.ToString();
        }

        #endregion Ocl Usage Report

        private void CAny_PreviewMouseUp(object sender, RoutedEventArgs e)
        {
            // Re-reads every checkbox so that toggling any log option takes effect right away.
            UpdateLogSwitches();
        }
    }
}
