/*
 * Gives UI code one handle on a single view: it reads the root view-model object, its status
 * attributes and its VM_Variables, and subscribes the caller's callback so later changes reach the
 * UI. Commands such as server actions, roundtrips, uploads and exports go to the
 * StreamingAppClient, tagged with this view's VMId. The save helpers find a state action by name,
 * run it, and then queue the follow-up to run after a full server roundtrip. The class also keeps
 * per-view UI state: the error-list flag, the screen size, XML nodes kept for recursion and named
 * references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Turnkey.ClientCSharp;

public class ViewClient : IViewClient
{
    public StreamingAppClient StreamingAppClient;
    public ViewData ViewData;
    public const string ExternalIdNullString = "$null$";

    public ViewClient(StreamingAppClient appClient, ViewData viewData)
    {
        StreamingAppClient = appClient;
        ViewData = viewData;
    }

    public IVMClassObject Root()
    {
        return ViewData.RootVMClassObject;
    }

    public string VMId()
    {
        return ViewData.VMId;
    }

    string IViewClient.VMId => VMId();
    /// <summary>
    /// True when ViewData reports at least one action visible in the left side.
    /// </summary>
    public bool ActionsNotEmpty => ViewData.AnyActionsVisibleInLeftSide();

    public string GetFullUrlToThis()
    {
        // The URL is the server URL, then "/appl/", then the root's class name and object id; for
        // example, class "Order" with object id "17" gives ".../appl/Order/17".
        var id = ViewData.RootVMClassObject.VMClassId;

        return $"{TheClientSingleton.GetClientSingleton().GetServerUrl()}/appl/{id.VMClassName}/{id.VMObjectId}";
    }

    public string GetVMStatusValue(string nesting, string name, string kind, System.Action callback)
    {
        var status = ViewData.GetVMStatus();
        // The status key joins nesting, name and kind with underscores, so "Root", "Title" and
        // "Caption" give "Root_Title_Caption". A missing status map or key returns an empty string
        // and subscribes nothing.
        var id = $"{nesting}_{name}_{kind}";
        if (status != null && status.ContainsKey(id))
        {
            VMAttribute attr = status[id];
            // Subscribing before returning means later changes to this attribute call the
            // callback.
            attr.SubscribeTo(callback);
            return attr.ValueAsString;
        }

        return "";
    }

    public string GetVMVariableValue(string nameOfVar, System.Action callback)
    {
        VMAttribute attr;
        if (ViewData.RootVMClassObject != null && ViewData.RootVMClassObject.TryGetValue("VM_Variables", out attr))
        {
            if ((attr.Value as VMClassObject).TryGetValue(nameOfVar, out var theAttr))
            {
                theAttr.SubscribeTo(callback);
                return theAttr.ValueAsString;
            }
        }
        else
        {
            // If the root or VM_Variables is not there yet, the callback is registered with
            // ViewData so it fires once loading is done, and an empty string is returned in the
            // meantime.
            ViewData.SignalOnLoad("VM_Variables", nameOfVar, callback);
        }

        return "";
    }

    public string GetVMVariableValue(string nameOfVar)
    {
        VMAttribute attr;
        // This overload does not subscribe, and it checks that VM_Variables holds a VMClassObject
        // before the lookup; if any step fails it returns an empty string.
        if (ViewData.RootVMClassObject != null && ViewData.RootVMClassObject.TryGetValue("VM_Variables", out attr)
            && (attr.Value as VMClassObject) != null && (attr.Value as VMClassObject).TryGetValue(nameOfVar, out var theAttr))
            return theAttr.ValueAsString;
        return "";
    }

    public void SetVMVariableValue(string nameOfVar, object value)
    {
        VMAttribute attr;
        if (ViewData.RootVMClassObject != null && ViewData.RootVMClassObject.TryGetValue("VM_Variables", out attr))
        {
            if ((attr.Value as VMClassObject).TryGetValue(nameOfVar, out var theAttr))
            {
                // Only variables that already exist are written; unknown names or a missing
                // VM_Variables are ignored without notice.
                theAttr.Value = value;
            }
        }
    }

    public bool GetUsesTheToolbar()
    {
        return ViewData.GetUsesTheToolbar();
    }

    public bool IsSidebarVisible
    {
        get
        {
            // Reading also subscribes SignalSideBarVisibleChanged, so a later change to the stored
            // variable reaches the left-side-action subscribers. "True" or "true" parses to true,
            // while an empty or unparseable value gives false.
            var r = GetVMVariableValue("__UserSidebarShowMemory", SignalSideBarVisibleChanged);
            if (bool.TryParse(r, out var result))
            {
                return result;
            }

            return false;
        }
        set
        {
            SetVMVariableValue("__UserSidebarShowMemory", value);

            // The notification comes after the write, so subscribers that read IsSidebarVisible
            // again see the new value.
            SignalSideBarVisibleChanged();
        }
    }

    /// <summary>
    /// Backs ShowErrorsAndWarningsList; it is held only in this object and is not stored among the
    /// VM variables.
    /// </summary>
    bool _ShowErrorsAndWarningsList;

    void SignalSideBarVisibleChanged()
    {
        ViewData.NotifyAllLeftSideActionSubscribers();
    }

    public ICollection<IVMLeftSideActionGroup> GetSortedActionGroups()
    {
        return ViewData.ActionGroupsSorted();
    }

    public void SaveAndThen(System.Action andThenDoAction)
    {
        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (var action in ViewData.StateActions())
            if (action.ActionName == "Save")
            {
                // Only the first state action named "Save" runs, with false as its argument, and
                // the follow-up waits for a full roundtrip. If no such action exists, the
                // follow-up never runs.
                action.Execute(false);
                EmptyQueueAndThen(andThenDoAction);
                break;
            }
    }

    internal void SaveAndKeepOpenAndThen(System.Action value)
    {
        // The extra action saves without closing. When it is found, the normal save is skipped so
        // that only one save goes to the server; otherwise the method falls back to SaveAndThen.
        bool SkipNormalSaveWithClose = false;
        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (var action in ViewData.StateActions())
            if (action.ActionName == "**EXTRASAVEANDKEEPOPEN")
            {
                SkipNormalSaveWithClose = true;
                action.Execute(false);
                EmptyQueueAndThen(value);
                break;
            }

        if (!SkipNormalSaveWithClose) // no need to fire save twice
            SaveAndThen(value);
    }


    public void EmptyQueueAndThen(System.Action andThenDoAction)
    {
        // The roundtrip is keyed "Working" with empty data. The callback ignores its argument,
        // runs the follow-up if there is one, and returns null.
        ExecuteAfterFullRoundtrip("Working", "",
            p =>
            {
                andThenDoAction?.Invoke();
                return null;
            });
    }

    public void SubscribeToLeftSideActions(string typeofcontrol, System.Action callbackOnNotify)
    {
        ViewData.SubscribeToLeftSideActions(typeofcontrol, callbackOnNotify);
    }

    public ICollection<IVMLeftSideAction> StateActions()
    {
        return Adapt(ViewData.StateActions());
    }

    ICollection<IVMLeftSideAction> Adapt(List<Action> actions)
    {
        // Copies the actions under a lock on the list itself, so the caller gets its own list that
        // later changes to the view's actions don't touch.
        lock (actions)
        {
            var result = new List<IVMLeftSideAction>();
            result.AddRange(actions);
            return result;
        }
    }

    public void Closed()
    {
        ReleaseFromScope();
    }

    public void ReleaseFromScope()
    {
        // The id is read before the release, so the log line still names the view.
        var vm = VMClassId;
        ViewData.ReleaseFromScope();
        Console.WriteLine($"{vm} scope released");
    }

    /// <summary>
    /// The multi-view class id as a string, or "unknown" when there is no ViewData.
    /// </summary>
    public string VMClassId =>
        ViewData != null
            ? ViewData.VMClassIdMultiView.asString
            : "unknown";


    public bool GetIsDirty()
    {
        return ViewData.GetIsDirty();
    }

    public bool GetIsModalOkEnabled()
    {
        // Enabled only when the root's VM_Status column holds a VMClassObject whose ModalOk_Enable
        // column is true; any other case gives false.
        var VM_Status = ViewData.RootVMClassObject.Column("VM_Status").Value;
        if (VM_Status is VMClassObject status)
        {
            var enabled = status.Column("ModalOk_Enable");            
            return enabled.ValueAsBool;
        }
        return false;
    }

    public bool RenderModeIsFlexbox
    {
        get;
        set;
    }

    void CallServerActionRowClick(VMClassId vmClassId, string actionName)
    {
        StreamingAppClient.CallServerActionRowClick(ViewData.VMId, vmClassId, actionName);
    }

    public void CallServerAction(string vmClassName, string actionName, bool wasctrlheld)
    {
        // Every server call carries this view's VMId, so the streaming client can tie it to the
        // matching server-side view model.
        StreamingAppClient.CallServerAction(ViewData.VMId, vmClassName, actionName, wasctrlheld);
    }

    public void ExecuteAfterFullRoundtrip(string key, object data, Func<object, object> callback)
    {
        StreamingAppClient.ExecuteAfterFullRoundtrip(ViewData.VMId, key, data, callback);
    }

    public string GetVMImageUrl(VMClassObject theobject, string propertyWithImage)
    {
        // The current value of the image column is sent as "generation", so a changed value gives
        // a new URL. A null object gives an empty string.
        if (this != null)
            if (theobject != null)
                return StreamingAppClient.ServerApiPath
                       + "GetVMImage?vmid=" + VMId()
                       + "&vmclassid=" + theobject.VMClassId.asString
                       + "&col=" + propertyWithImage
                       + "&generation=" + theobject[propertyWithImage]; // add image version to prevent cashe
        return "";
    }

    public string GetExpectedImageUrl(VMClassObject theobject, string propertyWithImage)
    {
        if (this != null)
            if (theobject != null)
                return theobject[propertyWithImage].Value as string;
        return "";
    }

    public string GetIFrameUserControlUrl(VMClassObject theobject, string view)
    {
        if (this != null)
            if (theobject != null)
                return
                    $"./Turnkey/AngularAppUC#/{view}/{theobject.VMClassId.VMObjectId}/{VMId()}";
                
        return "";
    }

    public async Task UploadFile(string target, string vmclassid, Stream data, long size, string filename)
    {
        await StreamingAppClient.UploadFile(ViewData, target, vmclassid, data, size, filename);
    }

    public async Task ExcelPluginDataSend(string data)
    {
        await StreamingAppClient.ExcelPluginDataSend(ViewData, data);
    }

#pragma warning disable CS1998
    public async Task ExportTabSep(bool allOrJustCurrentPage)
    {
        await StreamingAppClient.ExportTabSep(allOrJustCurrentPage, ViewData);
    }
#pragma warning restore CS1998

    public IComponentDataHolder GetComponentDataHolderCursored(string nesting, string column)
    {
        // Looks up the nesting's current row; with no current row this returns null, and
        // GetNestingList returns an empty list.
        var vmCO = ViewData.GetCurrentForVMClass(nesting);
        if (vmCO != null)
            return vmCO.GetComponentDataHolderForColumn(column);
        return null;
    }

    public ICollection<IVMClassObject> GetNestingList(string nesting, string column)
    {
        var vmCO = ViewData.GetCurrentForVMClass(nesting);
        if (vmCO != null)
        {
            return vmCO.GetNestingList(column);
        }
        return new List<IVMClassObject>();
    }

    public void SubscribeToCursored(string nesting, string column, System.Action callbackOnNotify)
    {
        ViewData.SubscribeToCursored(nesting, column, callbackOnNotify);
    }

    public IEnumerable<IDataError> GetErrorsAndWarnings()
    {
        return ViewData.DataErrors.GetErrorsAndWarnings();
    }

    public bool ShowErrorsAndWarningsList
    {
        get
        {
            return _ShowErrorsAndWarningsList;
        }
        set
        {
            if (_ShowErrorsAndWarningsList != value)
            {
                _ShowErrorsAndWarningsList = value;
                // ViewData is signalled only on a real change, so setting the same value again
                // notifies no one.
                ViewData.SignalChangeConstraintsAndWarnings();
            }
        }
    }

    double _screenW;
    double _screenH;
    System.Action _callbackOnViewDimensionChange;    

    internal void SetScreenDimensions(double w, double h)
    {
        // Nothing happens unless width or height differs. When they differ, the new values are
        // written into vClientScreenWidth and vClientScreenHeight if those variables exist, and
        // then the one subscriber is called.
        if(_screenW != w || _screenH != h)
        {

        _screenH = h;
        _screenW = w;

        VMAttribute variables;
        if (ViewData.RootVMClassObject.TryGetValue("VM_Variables", out variables))
        {
            if (variables.Value is VMClassObject)
            {
                var vars = variables.Value as VMClassObject;

                VMAttribute attr;
                if (vars.TryGetValue("vClientScreenWidth", out attr))
                    attr.Value = w;

                if (vars.TryGetValue("vClientScreenHeight", out attr))
                    attr.Value = h;
            }
        }

        _callbackOnViewDimensionChange?.Invoke();
        }
    }

    public double ScreenW => _screenW;
    public double ScreenH => _screenH;

    public void SubscribeToScreenDimensions(System.Action callback)
    {
        // Only one callback is kept; subscribing again replaces the one before.
        _callbackOnViewDimensionChange = callback;
    }

    public IEnumerable<IVMLeftSideActionGroup> ActionSubMenuGroupsToolbar()
    {
        return ViewData.ActionSubMenuGroupsToolbar();
    }

    public IEnumerable<IVMLeftSideAction> ActionListTopLevelToolbar() => ViewData.ActionListTopLevelToolbar();
    /// <summary>
    /// A missing ViewData or ViewMeta counts as not hidden.
    /// </summary>
    public bool HideSidebar => ViewData?.ViewMeta?.HideSidebar??false;
    public bool HideMenubar => ViewData?.ViewMeta?.HideMenubar??false;

    /// <summary>
    /// A context object binds to its own column; without one the column of the nesting's current
    /// row is used, and a change of current row calls the callback too.
    /// </summary>
    public IComponentDataHolder GetComponentDataHolderContextOrCursored(string nesting, string column, IVMClassObject context, System.Action invalidateCallBack)
    {
        IComponentDataHolder holder;
        if (context != null)
            holder = context.Column(column);
        else
        {
            holder = GetComponentDataHolderCursored(nesting, column);
            SubscribeToCursored(nesting, column, invalidateCallBack);
        }
        // In both branches the callback is also attached to the holder itself, so value changes
        // notify too; a null holder or null callback skips this.
        if (holder != null && invalidateCallBack != null)
            holder.SubscribeTo(invalidateCallBack);
        return holder;
    }

    /// <summary>
    /// Per-view lookups keyed by name: writing an existing name overwrites it, and an unknown name
    /// returns null.
    /// </summary>
    readonly Dictionary<string, System.Xml.Linq.XElement> _nodesForRecurse = new Dictionary<string, System.Xml.Linq.XElement>();
    readonly Dictionary<string, object> _namedReferences = new Dictionary<string, object>();

    public void RememberForFutureRecurse(string nameOfNesting, System.Xml.Linq.XElement xElement)
    {
        _nodesForRecurse[nameOfNesting] = xElement;
    }

    public System.Xml.Linq.XElement FindNodeForRecurse(string nameOfNesting)
    {
        return _nodesForRecurse.TryGetValue(nameOfNesting, out var node) ? node : null;
    }

    public void SetNamedReference(string name, object value)
    {
        _namedReferences[name] = value;
    }

    public object GetNamedReference(string name)
    {
        return _namedReferences.TryGetValue(name, out var value) ? value : null;
    }

    public INorviRenBlazorApp GetNorviRenBlazorApp()
    {
        return TheClientSingleton.GetClientSingleton();
    }

    public bool IsSkipWhenBacking
    {
        // Kept in ViewData, so every ViewClient built over the same ViewData sees the same flag.
        get => ViewData.IsSkipWhenBacking;
        set => ViewData.IsSkipWhenBacking = value;
    }
}
