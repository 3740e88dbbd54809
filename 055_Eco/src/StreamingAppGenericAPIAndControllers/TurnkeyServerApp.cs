using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace StreamingAppGenericAPIAndControllers;

/// <summary>
/// The server side of one Turnkey client: its EcoSpace, the views it has open (each one a
/// TurnkeyServerView with its own VMId and update stream) and the reports waiting to be fetched.
/// Everything that touches the EcoSpace runs under Sync.
/// </summary>
public class TurnkeyServerApp
{
    static readonly ConcurrentDictionary<string, TurnkeyServerApp> _apps = new();
    static readonly ConcurrentDictionary<string, TurnkeyServerView> _views = new();
    static int _instanceCounter;

    public readonly string Id;
    public readonly DefaultEcoSpace EcoSpace;
    public readonly object Sync = new object();
    public readonly int InstanceId;
    public readonly List<TurnkeyServerView> Views = new();
    public readonly Dictionary<string, Tuple<string, byte[]>> PendingReports = new();

    /// <summary>Sends "pullNowWeGotNews" to a SignalR client id; set by the controller.</summary>
    public Action<string> PushToClient;

    TurnkeyServerApp(string id, DefaultEcoSpace es)
    {
        Id = id;
        EcoSpace = es;
        InstanceId = System.Threading.Interlocked.Increment(ref _instanceCounter);
        // reports made by OpenDocumentReportShow, and data an action hands to the user, wait here
        // until the client fetches them with GetPendingReport
        var docs = es.GetEcoService<IOpenDocumentService>();
        if (docs != null)
        {
            docs.OnOpenDocument += (s, e) =>
            {
                if (!e.Failed)
                    AddPendingReport(e.Reportname, e.OpenDocumentData);
                else
                    CurrentView?.ReportError(e.InfoOnFailed);
            };
            docs.OnInitiateUserDownloadOfData += (s, e) => AddPendingReport(e.Filename, e.Filedata);
        }
    }

    /// <summary>The view whose request is being handled (reports and errors go to it).</summary>
    public TurnkeyServerView CurrentView { get; set; }

    public static TurnkeyServerApp Find(string id)
    {
        return id != null && _apps.TryGetValue(id, out var app) ? app : null;
    }

    public static TurnkeyServerApp Create(DefaultEcoSpace es)
    {
        var app = new TurnkeyServerApp(Guid.NewGuid().ToString("N"), es);
        _apps[app.Id] = app;
        return app;
    }

    public static TurnkeyServerView FindView(string vmId)
    {
        return vmId != null && _views.TryGetValue(vmId, out var view) ? view : null;
    }

    internal void Register(TurnkeyServerView view)
    {
        Views.Add(view);
        _views[view.VMId] = view;
    }

    public void Close(TurnkeyServerView view)
    {
        Views.Remove(view);
        _views.TryRemove(view.VMId, out _);
    }

    public IEcoObject ObjectForId(string id)
    {
        if (string.IsNullOrEmpty(id) || id == "$null$")
            return null;
        try
        {
            return EcoSpace.ExternalIds.ObjectForId(id);
        }
        catch
        {
            return null;
        }
    }

    public string IdForObject(object o)
    {
        if (o is IElement e)
            o = e.AsObject;
        return o is IEcoObject eo ? EcoSpace.ExternalIds.IdForObject(eo) : "$null$";
    }

    /// <summary>The root object of the view an action brings up: its root expression on the target, or the target.</summary>
    public IElement TargetOf(AbstractActionRuntime aa, IEcoObject target, IExternalVariableList vars)
    {
        if (string.IsNullOrEmpty(aa.ViewModelRootObjectExpression))
            return target?.AsIObject();
        return EcoSpace.GetActionLanguageService().Evaluate(target?.AsIObject(), aa.ViewModelRootObjectExpression, vars);
    }

    void AddPendingReport(string fileName, byte[] data)
    {
        string id = Guid.NewGuid().ToString("N");
        PendingReports[id] = Tuple.Create(fileName, data);
        CurrentView?.ReportReady(id);
    }

    /// <summary>Saves what changed, when anything did.</summary>
    public void Save()
    {
        var dirty = EcoSpace.GetEcoService<IDirtyListService>().AllDirtyObjects();
        if (dirty.Count > 0)
            EcoSpace.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(dirty);
    }

    /// <summary>
    /// After a change by one view the others see it too: each view's stream is brought up to date,
    /// and the clients of the views that got news are told to poll.
    /// </summary>
    public void RefreshOthers(TurnkeyServerView except)
    {
        foreach (var view in Views.ToList())
        {
            if (view == except)
                continue;
            if (view.Refresh() && PushToClient != null)
                foreach (var clientId in view.ClientIds)
                    PushToClient(clientId);
        }
    }
}
