/*
 * Shows an OCL debugger panel over a running EcoSpace. The constructor builds the layout once, and
 * Init must then bind the space and the host, restore the saved expressions and variables, start
 * the log and merge any model styles the host returns. Execute and Edit both read the current
 * expression, its kind and self from the expression control. Execute evaluates through the OCL,
 * action-language or OCL-PS service and shows the result or the exception message. Edit hands the
 * same context to the host's editor and writes the edited text back. The variable list is rebuilt
 * from the variables text on every request, also for IStaticContext.VariableList.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;

namespace NorviRen.WPF.Debugger
{
    /// <summary>
    /// The OCL execute-and-debug panel a host window (IDebuggerSeparator) shows over a running
    /// EcoSpace: a list of expressions (OCL, action language, OCL-PS) with one current, a text of
    /// variables ("name: Type" per line), Execute runs the current expression with self and the
    /// variables and shows the result; the log of the space's persistence below. It is the OCL
    /// editor's static context for the host (the space's type system and the variables).
    /// </summary>
    public class OCLExecuteAndDebugUC : UserControl, IStaticContext
    {
        /// <summary>
        /// Null until Init; GetVariables and ExecuteCurrent return early while it is null.
        /// </summary>
        private EcoSpace _es;
        /// <summary>
        /// Set in Init. EditCurrent uses it without a null check, so Init must run before Edit is
        /// clicked.
        /// </summary>
        private IDebuggerSeparator _separator;
        private readonly OCLDebuggerMultiExpressionControl _expressions = new OCLDebuggerMultiExpressionControl();
        /// <summary>
        /// Accepts returns so each line can hold one "name: Type" entry.
        /// </summary>
        private readonly TextBox _tbVars = new TextBox() { AcceptsReturn = true, MinHeight = 40, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly TextBox _tbResult = new TextBox() { IsReadOnly = true, AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, TextWrapping = TextWrapping.Wrap };
        private readonly OCLDebuggerLog _log = new OCLDebuggerLog();
        /// <summary>
        /// Hidden until ShowBusy(true).
        /// </summary>
        private readonly BusyAnimation _busy = new BusyAnimation() { Visibility = Visibility.Collapsed, Width = 24, Height = 24 };
        /// <summary>
        /// Kept as a field, unlike Execute and Edit, because Init enables it according to the
        /// host's AllowReReadModelFromDebugger.
        /// </summary>
        private readonly Button _reload = new Button() { Content = "Reload model", Margin = new Thickness(2) };

        /// <summary>Raised at Init: the host gives the model's styles for the view-model UI shown here.</summary>
        public event EventHandler<GetResourceDictionaryForStyleInModelArgs> OnVMUIGetResourceDictionaryForStyleInModel;

        public OCLExecuteAndDebugUC()
        {
            var execute = new Button() { Content = "Execute", Margin = new Thickness(2) };
            execute.Click += (s, e) => ExecuteCurrent();
            var edit = new Button() { Content = "Edit...", Margin = new Thickness(2) };
            edit.Click += (s, e) => EditCurrent();
            // Checks the host's permission again at click time and does nothing before Init.
            _reload.Click += (s, e) => { if (_separator != null && _separator.AllowReReadModelFromDebugger) _separator.ReReadModelFromDebugger(); };

            var buttons = new StackPanel() { Orientation = Orientation.Horizontal };
            buttons.Children.Add(execute);
            buttons.Children.Add(edit);
            buttons.Children.Add(_reload);
            buttons.Children.Add(_busy);

            var grid = new Grid();
            // Six rows: the expressions (row 0) and the result (row 4) share the spare height as
            // star rows, and the label, variables, buttons and log take their natural height.
            for (int i = 0; i < 6; i++)
                grid.RowDefinitions.Add(new RowDefinition() { Height = i == 0 || i == 4 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
            AddRow(grid, _expressions, 0);
            AddRow(grid, new Label() { Content = "Variables (name: Type)" }, 1);
            AddRow(grid, _tbVars, 2);
            AddRow(grid, buttons, 3);
            AddRow(grid, _tbResult, 4);
            AddRow(grid, _log, 5);
            Content = grid;
        }

        private static void AddRow(Grid grid, UIElement element, int row)
        {
            Grid.SetRow(element, row);
            grid.Children.Add(element);
        }

        public void Init(EcoSpace es, IDebuggerSeparator separator)
        {
            _es = es;
            _separator = separator;
            _reload.IsEnabled = separator.AllowReReadModelFromDebugger;
            _expressions.SetSP(es);
            _expressions.InstallVariableAccessMethod(() => GetVariables());
            // A saved setting may be null; empty text is used then.
            _expressions.SetTBExpressions(separator.GetSavedSetting_Expression() ?? "");
            _tbVars.Text = separator.GetSavedSetting_Variables() ?? "";
            _log.Init(es);
            var args = new GetResourceDictionaryForStyleInModelArgs();
            // Handlers run synchronously, so the dictionary a handler sets is merged before Init
            // returns. With no handler, or no dictionary, nothing is merged.
            OnVMUIGetResourceDictionaryForStyleInModel?.Invoke(this, args);
            if (args.CreatedResourceDictionary != null)
                Resources.MergedDictionaries.Add(args.CreatedResourceDictionary);
        }

        /// <summary>
        /// Looked up from the current space on each access, so the type properties below follow
        /// whatever space Init bound.
        /// </summary>
        private ITypeSystemService TypeSystemService { get { return EcoServiceHelper.GetTypeSystemService(_es); } }
        public IEcoTypeSystem TypeSystem { get { return TypeSystemService.TypeSystem; } }
        public IOclTypeService OclTypeService { get { return TypeSystemService.StaticEcoServices.GetEcoService<IOclTypeService>(); } }
        public IOclPsTypeService OclPsTypeService { get { return TypeSystemService.StaticEcoServices.GetEcoService<IOclPsTypeService>(); } }
        public IActionLanguageTypeService ActionLanguageTypeService { get { return TypeSystemService.StaticEcoServices.GetEcoService<IActionLanguageTypeService>(); } }
        /// <summary>
        /// Builds a new list on every read from the current variables text.
        /// </summary>
        public IExternalVariableList VariableList { get { return GetVariables(); } }

        /// <summary>The class of the current expression's self (null when it has none).</summary>
        public IClassifier StaticUmlType
        {
            get
            {
                // Only self is used; the expression, kind and max are discarded.
                _expressions.FindCurrentOCL(out string exp, out OclEditorKind kind, out IObject self, out int max);
                return self != null ? self.UmlClass : null;
            }
        }

        public string GetTBExpressions()
        {
            return _expressions.GetTBExpressions();
        }

        public string GetTBVars()
        {
            return _tbVars.Text;
        }

        public void ShowBusy(bool busy)
        {
            _busy.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
            // Disables the whole control while busy, the Reload button included.
            IsEnabled = !busy;
        }

        /// <summary>The host deactivated the space (model reload): results and objects of it are dropped.</summary>
        public void EcoSpaceWasDeactivated()
        {
            _tbResult.Text = "";
            // The log is detached before being set up again on the same space, and the expression
            // control is handed the space anew.
            _log.Remove();
            // Before Init there is no space, so only the clearing happens.
            if (_es != null)
            {
                _expressions.SetSP(_es);
                _log.Init(_es);
            }
        }

        public void Closing()
        {
            // Detaches the log from the space when the host closes.
            _log.Remove();
        }

        /// <summary>The variables of the text: "name: Type" per line, Type a class of the model or a .NET type name.</summary>
        private IModifiableVariableList GetVariables()
        {
            // Before Init the callers get null as their variable list.
            if (_es == null)
                return null;
            IModifiableVariableList vars = EcoServiceHelper.GetVariableFactoryService(_es).CreateVariableList();
            // Splits on '\n' only; Trim later drops a trailing '\r', so "p: Person\r\n" gives name
            // "p" and type "Person".
            foreach (string line in _tbVars.Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int ix = line.IndexOf(':');
                // A line with no colon, or one that starts with a colon, has no name and is
                // skipped.
                if (ix <= 0)
                    continue;
                string name = line.Substring(0, ix).Trim();
                string typeName = line.Substring(ix + 1).Trim();
                // A model class wins over a .NET type of the same name; a type that resolves as
                // neither is dropped silently.
                IClassifier c = EcoServiceHelper.GetTypeSystemService(_es).TypeSystem.GetClassifierByName(typeName);
                if (c != null)
                    vars.Add(name, c);
                else if (Type.GetType(typeName) != null)
                    vars.Add(name, Type.GetType(typeName));
            }
            return vars;
        }

        private void EditCurrent()
        {
            _expressions.FindCurrentOCL(out string exp, out OclEditorKind kind, out IObject self, out int max);
            IClassifier context = self != null ? self.UmlClass : null;
            // The callback keeps the kind read here, so the edited text replaces the active
            // expression under the same kind.
            _separator.BringUpEditorReturnUpdatesExpression(context, kind, exp, this, GetVariables(),
                updated => _expressions.UpdateTheActiveExpression(updated, kind));
        }

        private void ExecuteCurrent()
        {
            _expressions.FindCurrentOCL(out string exp, out OclEditorKind kind, out IObject self, out int max);
            // Nothing runs before Init or for a blank expression.
            if (_es == null || string.IsNullOrEmpty(exp.Trim()))
                return;
            try
            {
                IModifiableVariableList vars = GetVariables();
                IElement res = null;
                // Action language and plain OCL receive the variable list; OCL-PS runs without it.
                if (kind == OclEditorKind.action)
                    res = EcoServiceHelper.GetActionLanguageService(_es).Evaluate(self, exp, vars);
                else if (kind == OclEditorKind.ps)
                    res = EcoServiceHelper.GetOclPsService(_es).Execute(self, exp);
                else
                    res = EcoServiceHelper.GetOclService(_es).Evaluate(self, exp, vars);
                _tbResult.Text = Present(res);
            }
            catch (Exception ex)
            {
                // Any parse or evaluation failure shows only its message in the result box.
                _tbResult.Text = ex.Message;
            }
        }

        private static string Present(IElement res)
        {
            // A null result is shown as the text "null".
            if (res == null)
                return "null";
            object value = res.AsObject;
            // A collection is listed one item per line under a count, so three values give "3
            // items" followed by each value. Strings are enumerable but are shown whole.
            if (value is IEnumerable && !(value is string))
            {
                var sb = new StringBuilder();
                int count = 0;
                foreach (object o in (IEnumerable)value)
                {
                    // Items that are IElement show their AsObject value rather than the element
                    // itself.
                    sb.AppendLine(o is IElement ? Convert.ToString((o as IElement).AsObject) : Convert.ToString(o));
                    count++;
                }
                return count + " items\r\n" + sb.ToString();
            }
            return Convert.ToString(value);
        }
    }
}
