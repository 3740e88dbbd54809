/*
 * Holds what one open view has sent its client and works out what to send next. Refresh walks the
 * root VMClass and every row and target reached from it through WriteClass, then writes the
 * variables, status, errors and app info. Every write goes through Send, which keeps one signature
 * per key in _sent and appends a command only when that signature changes. Add then drops any
 * older command with the same IdKey. _byId is rebuilt on each Refresh, and client writes
 * (SetFromClient, SetBytes, GetBytes, RunAction) resolve ids through it, so they only reach
 * objects the last Refresh saw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using TurnkeyInterfaces;

namespace StreamingAppGenericAPIAndControllers;

/// <summary>
/// One open view of a Turnkey client: a view model (034) over a root object, and the stream of
/// ServerUpdateCommands the client reads with its cursor. Refresh compares the view model's
/// values with what was sent before and appends a command for each change (attributes, row
/// lists, actions, validation errors, app info); a later command with the same IdKey replaces
/// the earlier one. Objects are addressed as "externalid;VMClassName".
/// </summary>
public class TurnkeyServerView
{
    /// <summary>
    /// The owning app: its EcoSpace, id mapping and view registry are shared by all views of the
    /// same client.
    /// </summary>
    public readonly TurnkeyServerApp App;
    /// <summary>
    /// Key under which the app registers this view, also placed in every image URL this view
    /// builds.
    /// </summary>
    public readonly string VMId = Guid.NewGuid().ToString("N");
    /// <summary>The root's id as the client asked for it ("id;ViewName").</summary>
    public readonly string RootVMClassId;
    public readonly VMClass Root;
    /// <summary>
    /// A set, so a client id added twice gets one push when RefreshOthers finds news for this view.
    /// </summary>
    public readonly HashSet<string> ClientIds = new();
    /// <summary>
    /// Starts at the local time of construction.
    /// </summary>
    public DateTime LastPolled = DateTime.Now;

    /// <summary>
    /// The stream itself; because Add replaces by IdKey, it holds at most one command per IdKey.
    /// </summary>
    readonly List<ServerUpdateCommand> _commands = new();
    /// <summary>
    /// Last signature sent per key. Keys start with "A|" (attribute), "C|" (collection), "X|"
    /// (action), "E|" (error) or are "I" (app info).
    /// </summary>
    readonly Dictionary<string, string> _sent = new();
    /// <summary>
    /// Maps each id written by the last Refresh to its VMClass; cleared at the start of each
    /// Refresh, so rows that disappeared stop resolving.
    /// </summary>
    readonly Dictionary<string, VMClass> _byId = new();
    /// <summary>
    /// vSelected flags posted by the client, kept across refreshes since the view model does not
    /// hold them.
    /// </summary>
    readonly Dictionary<string, bool> _selected = new();
    /// <summary>
    /// A pending server message: set by ReportError, carried by the next app info, and cleared by
    /// CommandsAfter once that app info is handed out.
    /// </summary>
    string _error;

    public TurnkeyServerView(TurnkeyServerApp app, string rootVMClassId, VMClass root)
    {
        App = app;
        RootVMClassId = rootVMClassId;
        Root = root;
        // Registering here makes the view findable by VMId before its first Refresh, while its
        // stream is still empty.
        app.Register(this);
    }

    public Eco.ViewModel.Runtime.ViewModel ViewModel => Root.ViewModelClass.ViewModel;
    public string ViewName => Root.ViewModelClass.RuntimeName;

    #region the stream
    void Add(ServerUpdateCommand command)
    {
        string key = command.IdKey();
        // Removing the older command first keeps the stream from growing when one value changes
        // many times; a client whose cursor is past the removed command still gets the new one, as
        // it is appended at the end.
        _commands.RemoveAll(c => c.IdKey() == key);
        _commands.Add(command);
    }

    /// <summary>The commands after the client's cursor, in the order they were made.</summary>
    public List<ServerUpdateCommand> CommandsAfter(int cursor)
    {
        // The cursor is the MNo the client last read; commands with a higher MNo are the ones it
        // has not seen.
        var result = _commands.Where(c => c.MNo > cursor).ToList();
        // an error is told once: when the app info that carries it has gone out
        if (result.Any(c => c is ServerUpdateCommand_AppInfo info && info.Error))
            _error = null;
        return result;
    }

    public void ReportReady(string reportId)
    {
        // The id is the key the app stored the report under in PendingReports.
        Add(new ServerUpdateCommand_ReportReadyForDownload { ReportId = reportId });
    }

    public void ReportError(string message)
    {
        // Only stored: it goes out with the next WriteAppInfo, whose signature includes the
        // message text.
        _error = message;
    }

    public void Navigate(string view, string id, string clientId, bool isModal)
    {
        // The Url is the view and id joined under "appl/": view Person with id abc gives
        // "appl/Person/abc".
        Add(new ServerUpdateCommand_Navigate
        {
            TargetIsInAppAndAngular = true, View = view, Id = id, Url = "appl/" + view + "/" + id,
            ClientIdForNavigationVerification = clientId, IsModal = isModal, ActionName = ""
        });
    }

    public void Roundtrip(string key, string clientId)
    {
        Add(new ServerUpdateCommand_Roundtrip { Key = key, ClientIdForNavigationVerification = clientId });
    }

    public void CloseModalInCode(bool withOk)
    {
        Add(new ServerUpdateCommand_ModalCodeClose { IsCloseWithOk = withOk });
    }

    bool Send(string key, string signature, Func<ServerUpdateCommand> command)
    {
        // An unchanged signature sends nothing, and the command factory is not even called.
        if (_sent.TryGetValue(key, out var old) && old == signature)
            return false;
        _sent[key] = signature;
        Add(command());
        return true;
    }

    bool SendAttribute(string vmClassId, string attribute, string dataType, string value)
    {
        // The key is per object and attribute, e.g. "A|" + "x;PersonView" + "|Name", and the value
        // string itself is the signature.
        return Send("A|" + vmClassId + "|" + attribute, value, () => new ServerUpdateCommand_UpdateAttribute
        { VMClassId = vmClassId, Attribute = attribute, DataType = dataType, Value = value });
    }
    #endregion

    #region Refresh
    /// <summary>Appends commands for what changed since the last call; true when there were any.</summary>
    public bool Refresh()
    {
        // The MNo of the last command before this pass, or 0 for an empty stream; compared at the
        // end to tell whether anything was appended.
        int before = _commands.Count == 0 ? 0 : _commands[_commands.Count - 1].MNo;
        _byId.Clear();
        // May be null; WriteClass and WriteAppInfo then skip the action definitions.
        var ar = ViewModelDefinitionsInApplication.GetActionsRuntime(App.EcoSpace.GetType());
        WriteClass(RootVMClassId, Root, ar);
        WriteVariables();
        WriteStatus();
        WriteErrors();
        WriteAppInfo(ar);
        // True only when a new command now ends the stream, i.e. at least one Send appended
        // something.
        return _commands.Count > 0 && _commands[_commands.Count - 1].MNo != before;
    }

    string IdOf(VMClass vmc)
    {
        // The external id of the object, ";" and the view model class name; an element with no
        // object yields "$null$" before the ";".
        return App.IdForObject(vmc.Element) + ";" + vmc.ViewModelClass.RuntimeName;
    }

    public VMClass FindVMClass(string vmClassId)
    {
        // Checked before _byId so the root resolves under the id the client used even before the
        // first Refresh.
        if (vmClassId == RootVMClassId)
            return Root;
        return vmClassId != null && _byId.TryGetValue(vmClassId, out var vmc) ? vmc : null;
    }

    void WriteClass(string id, VMClass vmc, ActionsRuntime ar)
    {
        // Stored before the columns are walked; a row reached along two paths is stored under the
        // same id, the later one winning.
        _byId[id] = vmc;
        var vmClass = vmc.ViewModelClass;
        foreach (var col in vmClass.Columns)
        {
            if (col.IsAction)
            {
                bool can = vmc.CanExecuteNamedAction(col.RuntimeName, false);
                // Action keys are per class, not per row, so only the root or a nesting's current
                // row sends them; other rows would overwrite each other.
                if (vmc == Root || IsCurrent(vmc))
                    SendAction(vmClass, col.RuntimeName, col.PresentationString, can, false, null, vmc == Root);
                // the button placed in the view (058's MDCompButtonField) reads the column's _Enabled, and is
                // drawn again when the column itself changes (then it hooks onto _Enabled)
                SendAttribute(id, col.RuntimeName + "_Enabled", "System.Boolean", can ? "true" : "false");
                // The action column itself is sent as the same boolean as its _Enabled.
                SendAttribute(id, col.RuntimeName, "System.Boolean", can ? "true" : "false");
                continue;
            }
            var member = vmc[col.RuntimeName];
            if (member is VMManyAssociation many)
            {
                // Rows without an element or object are left out, both from the id list and from
                // the recursion.
                var rows = many.Cast<VMClass>().Where(r => r.Element != null && r.Element.AsObject != null).ToList();
                var ids = rows.Select(IdOf).ToList();
                // The signature is the ids joined by newlines, so any added, removed or reordered
                // row resends the whole list as a Reset.
                Send("C|" + id + "|" + col.RuntimeName, string.Join("\n", ids), () => new ServerUpdateCommand_UpdateCollection
                { VMClassId = id, Attribute = col.RuntimeName, UpdateType = "Reset", NewValues = ids });
                var current = many.vCurrent;
                for (int i = 0; i < rows.Count; i++)
                {
                    // Recurses into each row under its own id, so nested lists and targets are
                    // written too.
                    WriteClass(ids[i], rows[i], ar);
                    SendAttribute(ids[i], "vCurrent", "System.Boolean", rows[i] == current ? "true" : "false");
                    // A row the client never flagged reads as not selected.
                    _selected.TryGetValue(ids[i], out bool selected);
                    SendAttribute(ids[i], "vSelected", "System.Boolean", selected ? "true" : "false");
                }
            }
            else if (member is VMSingleAssociation single)
            {
                var target = single.Value;
                if (target != null && target.Element != null && target.Element.AsObject != null)
                {
                    string targetId = IdOf(target);
                    SendAttribute(id, col.RuntimeName, "SingleAssociation", targetId);
                    // The target is written under its own id, like a row.
                    WriteClass(targetId, target, ar);
                }
            }
            else if (member is VMNativeTypeAttribute attr)
            {
                var type = col.GetNonNullableResultType();
                SendAttribute(id, col.RuntimeName, DataTypeOf(type), ValueAsString(id, col.RuntimeName, attr.Value));
                // Enabled is the inverse of the column's read-only state.
                SendAttribute(id, col.RuntimeName + "_Enabled", "System.Boolean", vmc.GetReadOnly(col, false) ? "false" : "true");
                // Visibility is only sent for columns that have a visible expression.
                if (!string.IsNullOrEmpty(col.ExpressionForVisible))
                    SendAttribute(id, col.RuntimeName + "_Visible", "System.Boolean", vmc.GetVisible(col, false) ? "true" : "false");
            }
        }
        // the actions of the action definitions (034's ActionsRuntime) offered for this class
        if (ar != null && (vmc == Root || IsCurrent(vmc)))
        {
            // Null when the element holds no EcoObject; the definitions then get a null target.
            var target = vmc.Element?.AsObject as IEcoObject;
            foreach (var aa in ar.GetActionsBasedOnViewModelClass(vmClass, target, out _))
            {
                bool enabled = aa.Enable(App.EcoSpace, target, ViewModel, out bool visible);
                // Invisible actions send nothing at all; a hidden one keeps its last sent command
                // in the stream.
                if (visible)
                    SendAction(vmClass, aa.UniqifiedName, aa.GetPresentationWithTranslation(App.EcoSpace), enabled,
                        aa.ViewModelIsModal, aa.BringUpViewModel_RuntimeName, vmc == Root);
            }
        }
    }

    bool IsCurrent(VMClass vmc)
    {
        return Root.GetvCurrentVMClassFromViewModelClass(vmc.ViewModelClass) == vmc;
    }

    void SendAction(ViewModelClass vmClass, string action, string presentation, bool enabled, bool isModal, string view, bool onRoot)
    {
        string className = vmClass.RuntimeName;
        // The signature is enabled and presentation, e.g. "True|Save"; a change only to modality
        // or target view does not resend the action.
        Send("X|" + className + "|" + action, enabled + "|" + presentation, () => new ServerUpdateCommand_Action
        {
            VMClassName = className, Action = action, Enable = enabled, Presentation = presentation, PresentationOfTarget = "",
            SortKey = action, IsModal = isModal, View = string.IsNullOrEmpty(view) ? null : view, Class = "", Icon = "",
            GroupHeader = className, SubMenuGroup = "", SubMenuGroupSortKey = "", HintWhenDisabled = "",
            ActionRenderPosition = onRoot ? "ToolBarLeft" : "LeftSide"
        });
    }

    /// <summary>VM_Variables: the current row of each nesting (vCurrent_Nesting is its external id).</summary>
    void WriteVariables()
    {
        string varsId = Root.ThisAsExternalId;
        // The variables object id is the root's external id, or "$null$" without one, plus ";" and
        // the variables class name.
        if (string.IsNullOrEmpty(varsId))
            varsId = "$null$";
        varsId += ";" + Eco.ViewModel.Runtime.ViewModel.VariablesClassName;
        SendAttribute(RootVMClassId, Eco.ViewModel.Runtime.ViewModel.VariablesClassName, "SingleAssociation", varsId);
        foreach (var vmClass in ViewModel.AllViewModelClasses.Values)
        {
            // Neither the root nor the variables class has a current row of its own to report.
            if (vmClass == ViewModel.RootViewModelClass || vmClass == ViewModel.VariablesViewModelClass)
                continue;
            var current = Root.GetvCurrentVMClassFromViewModelClass(vmClass);
            string currentId = current != null && current.Element != null ? App.IdForObject(current.Element) : "$null$";
            // Each nesting X gets vCurrent_X: the external id of its current row, or "$null$" when
            // it has none.
            SendAttribute(varsId, "vCurrent_" + vmClass.RuntimeName, "System.String", currentId);
        }
    }

    /// <summary>VM_Status: ModalOk_Enable (the client's modal OK) is the view model's VM_ModalOkEnable.</summary>
    void WriteStatus()
    {
        // Built the same way as the variables id, with the status class name.
        string statusId = (string.IsNullOrEmpty(Root.ThisAsExternalId) ? "$null$" : Root.ThisAsExternalId) + ";" + Eco.ViewModel.Runtime.ViewModel.StatusClassName;
        SendAttribute(RootVMClassId, Eco.ViewModel.Runtime.ViewModel.StatusClassName, "SingleAssociation", statusId);
        var status = (Root[Eco.ViewModel.Runtime.ViewModel.StatusClassName] as VMSingleAssociation)?.Value;
        var okEnable = status?[ViewModel.NameOfModalOkEnableColumn] as VMNativeTypeAttribute;
        // A missing status object or column counts as enabled.
        SendAttribute(statusId, "ModalOk_Enable", "System.Boolean", okEnable == null || Equals(okEnable.Value, true) ? "true" : "false");
    }

    /// <summary>The view model's validations that fail: in the Errors list, and on the columns they validate.</summary>
    void WriteErrors()
    {
        var errors = new List<string>();
        // Keyed "Class.Column" and filled with empty lists for every column, so the later lookups
        // by key always find an entry.
        var perColumn = new Dictionary<string, List<string>>();
        foreach (var vmClass in ViewModel.AllViewModelClasses.Values)
            foreach (var col in vmClass.Columns)
                perColumn[vmClass.RuntimeName + "." + col.RuntimeName] = new List<string>();
        foreach (var validation in ViewModel.ViewModelValidations.Values)
        {
            bool broken;
            try
            {
                broken = validation.Check();
            }
            catch (Exception e)
            {
                // A validation that throws is not treated as broken: its exception message goes
                // into the Errors list and no column is marked.
                broken = false;
                errors.Add(e.Message);
            }
            if (!broken)
                continue;
            errors.Add(validation.Message);
            foreach (var vmClass in ViewModel.AllViewModelClasses.Values)
                foreach (var col in vmClass.Columns.Where(c => c.ViewModelValidations.Values.Contains(validation)))
                    perColumn[vmClass.RuntimeName + "." + col.RuntimeName].Add(validation.Message);
        }
        var modelErrors = new List<string>();
        // Only the first list is read back; the other lists and the null argument are left as they
        // are.
        ViewModel.UpdateErrorsFromConstraints(modelErrors, new List<string>(), new List<string>(), null);
        errors.AddRange(modelErrors);
        // A column goes out when it has messages now or had an error sent before, so a fixed error
        // is cleared by an empty message.
        foreach (var target in perColumn.Keys.Where(k => perColumn[k].Count > 0 || _sent.ContainsKey("E|" + k)))
            SendError(target, string.Join("\n", perColumn[target]));
        SendError("Errors", string.Join("\n", errors));
    }

    void SendError(string target, string message)
    {
        // An empty message for a target never sent is skipped; once sent, an empty message is how
        // the error is cleared.
        if (!_sent.ContainsKey("E|" + target) && message == "")
            return;
        Send("E|" + target, message, () => new ServerUpdateCommand_DataError { Target = target, Message = message });
    }

    void WriteAppInfo(ActionsRuntime ar)
    {
        var info = new ServerUpdateCommand_AppInfo
        {
            IsDirty = App.EcoSpace.GetEcoService<IDirtyListService>().HasDirtyObjects(),
            SuggestCallbackInSecs = 10, NumVmsInApp = App.Views.Count, InstanceId = App.InstanceId,
            WindowHeader = Root.ViewModelClass.ViewModel.Name, Error = _error != null, ServerInfoText = _error ?? "",
            ServerAliveAt = DateTime.UtcNow
        };
        if (ar != null)
            foreach (var ga in ar.GlobalActions)
            {
                info.GlobalActionEorVName.Add(ga.UniqifiedName);
                // Global actions are evaluated with no target and no view model.
                info.GlobalActionEorVEnable.Add(ga.Enable(App.EcoSpace, null, null, out bool visible) ? 1 : 0);
                info.GlobalActionEorVVisible.Add(visible ? 1 : 0);
            }
        // ServerAliveAt, WindowHeader and InstanceId are not in the signature, so the clock alone
        // never counts as news; action names are left out too, only their enable and visible
        // flags.
        string signature = info.IsDirty + "|" + info.NumVmsInApp + "|" + info.ServerInfoText + "|" + string.Join(",", info.GlobalActionEorVEnable.Concat(info.GlobalActionEorVVisible));
        Send("I", signature, () => info);
    }
    #endregion

    #region values
    public static string DataTypeOf(Type type)
    {
        // Enums and a missing type are reported as strings.
        if (type == null || type.IsEnum)
            return "System.String";
        return type.FullName;
    }

    /// <summary>
    /// A value as the client reads it: invariant numbers, dates in UTC ending in Z, "$null$" for
    /// null; bytes as the relative URL of GetVMImage with a generation that follows the content.
    /// </summary>
    string ValueAsString(string vmClassId, string column, object value)
    {
        switch (value)
        {
            case null:
                return "$null$";
            case string s:
                return s;
            case bool b:
                return b ? "true" : "false";
            case DateTime d:
                // Converted to UTC, to the millisecond, with a Z appended.
                return d.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "Z";
            case TimeSpan t:
                // A TimeSpan is sent as that offset from 1970-01-01: 1h30m gives
                // "1970-01-01T01:30:00.000Z".
                return new DateTime(1970, 1, 1).Add(t).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "Z";
            case byte[] bytes:
                // New content gives, in most cases, a new generation and so a new URL, which makes
                // the client fetch the image again.
                return "./api/GetVMImage?vmid=" + VMId + "&vmclassid=" + Uri.EscapeDataString(vmClassId) + "&col=" + column
                    + "&generation=" + Generation(bytes);
            case IFormattable f:
                return f.ToString(null, CultureInfo.InvariantCulture);
            default:
                return value.ToString();
        }
    }

    static string Generation(byte[] bytes)
    {
        unchecked
        {
            // Starts from the length, then h = h*31 + b per byte with wraparound: bytes {1,2} give
            // 2, 63, then 1955, printed as "1955".
            int h = bytes.Length;
            foreach (byte b in bytes)
                h = h * 31 + b;
            // Cast to uint so the text never has a minus sign.
            return ((uint)h).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A value the client posted, converted to the column's type and written through the view model.</summary>
    public void SetFromClient(string vmClassId, string attribute, string value)
    {
        // Looked up before the variables check, which does not need it, since variables ids are
        // not kept in _byId.
        var vmc = FindVMClass(vmClassId);
        if (vmClassId != null && vmClassId.EndsWith(";" + Eco.ViewModel.Runtime.ViewModel.VariablesClassName))
        {
            // "vCurrent_" has 9 characters, so "vCurrent_Person" names nesting Person; an unknown
            // nesting is ignored.
            if (attribute.StartsWith("vCurrent_") && ViewModel.AllViewModelClasses.TryGetValue(attribute.Substring(9), out var nesting))
                MakeCurrent(nesting, App.ObjectForId(value));
            return;
        }
        if (vmc == null)
            throw new InvalidOperationException("No object " + vmClassId + " in view " + ViewName);
        if (attribute == "vCurrent")
        {
            // Only "true" changes anything; "false" is ignored, as another row becoming current is
            // what clears it.
            if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                MakeCurrent(vmc.ViewModelClass, vmc.Element?.AsObject as IEcoObject);
            return;
        }
        if (attribute == "vSelected")
        {
            _selected[vmClassId] = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            // Storing the posted value as the sent signature keeps the next Refresh from echoing
            // it back.
            _sent["A|" + vmClassId + "|vSelected"] = value;
            return;
        }
        var col = vmc.ViewModelClass.ColumnFromName(attribute);
        if (col == null || !(vmc[attribute] is VMNativeTypeAttribute attr))
            throw new InvalidOperationException("No attribute " + attribute + " in " + vmClassId);
        if (vmc.GetReadOnly(col, true))
            throw new InvalidOperationException(attribute + " is read only");
        var type = col.GetNonNullableResultType();
        // "$null$" stands for null, the same marker ValueAsString sends.
        attr.Value = value == "$null$" ? null : ConvertFromClient(value, type);
    }

    static object ConvertFromClient(string value, Type type)
    {
        if (type == null || type == typeof(string))
            return value;
        // Enum.Parse is case sensitive here and throws on an unknown name.
        if (type.IsEnum)
            return Enum.Parse(type, value);
        if (type == typeof(bool))
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        if (type == typeof(DateTime))
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        // Any other type goes through Convert in the invariant culture, e.g. "3.5" to a double
        // 3.5; text that does not fit throws.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public void MakeCurrent(ViewModelClass vmClass, IEcoObject obj)
    {
        // Setting the nesting's current variable is what the next Refresh reads back as vCurrent
        // and vCurrent_ values.
        ViewModel.SetOclVariableValueFromName(vmClass.NameOfCurrentVariable_Runtime(), obj);
    }

    /// <summary>Bytes into a byte[] column (an upload).</summary>
    public void SetBytes(string vmClassId, string column, byte[] bytes)
    {
        var vmc = FindVMClass(vmClassId) ?? throw new InvalidOperationException("No object " + vmClassId + " in view " + ViewName);
        // The read-only check passes true, as SetFromClient does.
        if (!(vmc[column] is VMNativeTypeAttribute attr) || vmc.GetReadOnly(vmc.ViewModelClass.ColumnFromName(column), true))
            throw new InvalidOperationException(column + " can not take a file");
        attr.Value = bytes;
    }

    public byte[] GetBytes(string vmClassId, string column)
    {
        var vmc = FindVMClass(vmClassId);
        // Null when the id is unknown, the column is not a native attribute or its value is not a
        // byte array.
        return vmc != null && vmc[column] is VMNativeTypeAttribute attr ? attr.Value as byte[] : null;
    }
    #endregion

    #region actions
    /// <summary>
    /// Runs an action on the current object of the named class (the root, or a nesting's current
    /// row): a column action of the view model, or an action of the action definitions; an action
    /// that brings up a view navigates there.
    /// </summary>
    public void RunAction(string vmClassName, string action, string clientId)
    {
        if (action == "***ROUNDTRIPTHIS" || vmClassName == "***ROUNDTRIPTHIS")
        {
            // The marker may come in either argument; the other one becomes the roundtrip key.
            Roundtrip(vmClassName == "***ROUNDTRIPTHIS" ? action : vmClassName, clientId);
            return;
        }
        ViewModelClass vmClass;
        // An unknown class name falls back to the root class.
        if (!ViewModel.AllViewModelClasses.TryGetValue(vmClassName, out vmClass))
            vmClass = Root.ViewModelClass;
        // For a nesting this is its current row, which can be null when nothing is current.
        var vmc = vmClass == Root.ViewModelClass ? Root : Root.GetvCurrentVMClassFromViewModelClass(vmClass);
        var col = vmClass.ColumnFromName(action);
        if (col != null && col.IsAction && vmc != null)
        {
            // A column action that cannot run is silently skipped.
            if (vmc.CanExecuteNamedAction(action, true))
                vmc.ExecuteNamedAction(action);
            return;
        }
        var ar = ViewModelDefinitionsInApplication.GetActionsRuntime(App.EcoSpace.GetType());
        if (ar == null || !ar.AllActionsByUniqifiedName.TryGetValue(action, out var aa))
            throw new InvalidOperationException("No action " + action + " in view " + ViewName);
        // Global actions always run without a target; others use the current object, or null.
        var target = aa is GlobalActionRuntime ? null : vmc?.Element?.AsObject as IEcoObject;
        // An action that is not enabled throws rather than running.
        if (!aa.Enable(App.EcoSpace, target, ViewModel, out _))
            throw new InvalidOperationException(action + " is not enabled");
        if (!string.IsNullOrEmpty(aa.ExecuteExpression))
            App.EcoSpace.GetActionLanguageService().Execute(target?.AsIObject(), aa.ExecuteExpression, Root.Variables);
        if (!string.IsNullOrEmpty(aa.BringUpViewModel_RuntimeName))
            Navigate(aa.BringUpViewModel_RuntimeName, App.IdForObject(App.TargetOf(aa, target, Root.Variables)), clientId, aa.ViewModelIsModal);
    }

    /// <summary>The rows of the view's grids as tab separated text, one block per grid.</summary>
    public string GridsAsTabSeparated()
    {
        var sb = new StringBuilder();
        // Only the root's direct many-associations are written; nested grids are not included.
        foreach (var col in Root.ViewModelClass.Columns)
            if (Root[col.RuntimeName] is VMManyAssociation many)
                sb.Append(many.GetAsTabSeparatedData());
        return sb.ToString();
    }
    #endregion
}
