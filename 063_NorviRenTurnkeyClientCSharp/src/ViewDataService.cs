/*
 * Keeps one ViewData for each root view model, keyed by class name and object id. A new one is
 * created on first request, given its meta from ViewMetaService and opened through
 * StreamingAppClient; a reused one triggers a prompt server poll instead. Entries the UI no longer
 * uses are dropped once they have been idle longer than the keep time, and ClearCache drops all of
 * them and restarts the client. Lookup and cleanup lock on this instance while they touch the
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorviRen.Turnkey.ClientCSharp;

public class ViewDataService
{
    public const string ViewDataService_IID = "ViewDataService";
    List<ViewData> _ViewModelDataStore;
    private StreamingAppClient _streamingAppClient;
    private ViewMetaService _viewMetaService;
    /// <summary>
    /// Age limit in minutes, measured from LastUsedByScope.
    /// </summary>
    int MinutesToKeepViewData = 8;

    public ViewDataService(StreamingAppClient streamingAppClient, ViewMetaService viewMetaService)
    {
        Console.WriteLine(ViewDataService_IID);
        _streamingAppClient = streamingAppClient;
        _ViewModelDataStore = new List<ViewData>();
        _viewMetaService = viewMetaService;
    }

    private StreamingAppClient GetStreamingAppClient()
    {
        return _streamingAppClient;
    }

    public List<ViewData> GetAllViews()
    {
        return _ViewModelDataStore;
    }

    public List<ViewData> GetActiveViews()
    {
        return _ViewModelDataStore.Where(vmd => vmd.CurrentlyShowing()).ToList();
    }

    public void CleanOutOldViewData()
    {
        lock (this)
        {
            // Only views not in use by the UI are checked, and ToList takes a snapshot so entries
            // can be removed during the loop. With the 8-minute limit, a view last used 10 minutes
            // ago is freed and one used 5 minutes ago is kept.
            foreach (var vmd in _ViewModelDataStore.Where(vmd => !vmd.CurrentlyUsedByUI).ToList())
            {
                if (DateTime.UtcNow - vmd.LastUsedByScope > TimeSpan.FromMinutes(MinutesToKeepViewData))
                {
                    Console.WriteLine("Removing ViewData for " + vmd.ViewModelName + ": " + vmd.RootId);
                    vmd.CleanForFree();
                    _ViewModelDataStore.Remove(vmd);
                }
            }
        }
    }

    public async Task<XDocument> GetMainMenuMeta()
    {
        var result = await _viewMetaService.GlobalActionsMeta();
        return result;
    }

    public async Task<XDocument> GetMetaInfoForViewModel(string name)
    {
        var result = await _viewMetaService.GetViewMetaForNamedView(name);
        return result.Doc;
    }


    public async Task<ViewData> GetViewDataFor(VMClassId rootVMClassId)
    {
        bool needsinit = true;
        ViewData vmd;

        lock (this)
        {
            var matchingVMD = _ViewModelDataStore.Where(a => a.ViewModelName == rootVMClassId.VMClassName
                                                             && a.RootId == rootVMClassId.VMObjectId).ToList();

            // Two entries for the same class name and object id are treated as an error.
            if (matchingVMD.Count > 1)
                throw new Exception("Multiple viewmodeldata objects for viewmodel " + rootVMClassId.asPrettyString());

            if (matchingVMD.Count == 1)
            {
                vmd = matchingVMD[0];
                needsinit = false;
            }
            else
            {
                needsinit = true;
                Console.WriteLine("ViewDataService creating new viewdata for " + rootVMClassId.asPrettyString());
                vmd = new ViewData(_streamingAppClient, rootVMClassId);
                _ViewModelDataStore.Add(vmd);
            }

            // Runs inside the lock for both new and reused entries.
            vmd.PublishOnScope();
        } // end lock

        // Setup happens outside the lock because it awaits. The new entry is already in the store,
        // so a call for the same id in the meantime finds it and skips setup.
        if (needsinit)
        {
            try
            {
                var result = await _viewMetaService.GetViewMetaForNamedView(rootVMClassId.VMClassName);
                vmd.ViewMeta = result;
                await _streamingAppClient.OpenView(vmd, false);
            }
            catch
            {
                // If setup fails, the entry is removed and freed so the next request builds a
                // fresh one, and the exception is thrown again.
                lock (this)
                {
                    _ViewModelDataStore.Remove(vmd);
                }
                vmd.CleanForFree();
                throw;
            }
        }
        else
        {
            Console.WriteLine("ViewDataService serving existing viewdata for " + rootVMClassId.asPrettyString());
            // A reused view asks the streaming client to poll the server soon.
            _streamingAppClient.PollServerAsSoonAsPossible();
        }

        return vmd;
    }

    public async Task<ViewClient> GetViewClientFor(VMClassId VMClassId)
    {
        var viewData = await GetViewDataFor(VMClassId);
        // Each call builds a new ViewClient, while views with the same root share one ViewData.
        var viewClient = new ViewClient(_streamingAppClient, viewData);
        return viewClient;
    }

    public void IdChange(ServerUpdateCommand_IdChange serverUpdateCommand)
    {
        foreach (var vmd in GetAllViews())
        {
            vmd.ServerUpdateCommand_IdChange(serverUpdateCommand);
        }
    }

    public void ClearCache()
    {
        // Frees every view, empties the store, clears the meta and restarts the client singleton.
        foreach (var vmd in _ViewModelDataStore)
            vmd.CleanForFree();

        _ViewModelDataStore.Clear();
        _viewMetaService.ClearAllForReload();
        TheClientSingleton.GetClientSingleton().ClearAndRestart();
    }

    public ViewData FindViewDataForVmId(string VmId)
    {
        // Returns the first view whose VMId matches, or null when none does.
        var result = _ViewModelDataStore.Where(vmd => vmd.VMId == VmId).ToList();
        if (result.Count == 0) return null;
        return result[0];
    }
}
