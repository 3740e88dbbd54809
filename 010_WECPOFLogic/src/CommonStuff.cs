/*
 * Handles closing or cancelling a window that may hold unsaved changes. It reads the window's
 * dirty list from its ecospace's context dirty-list service, asks the user with a message box, and
 * then discards, saves, or reports back through an out flag that the caller should stop.
 * Discarding is shared through CloseDiscard: it records a cancel in the work trail, then discards
 * each dirty object through the async support service.
 */
using System;
using System.Linq;
using System.Windows;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace WECPOFLogic
{
  public static class CommonStuff
  {
    public static void CheckThenCancel(IWECPOFWindowEnvironment winEnv, IWECPOFWin wECPOFWin, out bool canceledTheCancel)
    {
      canceledTheCancel = false;
      if (wECPOFWin != null && wECPOFWin.GetEcoSpace() != null)
      {
        var list = WECPOFWindowEnvironment.Text_DiscardChanges_Message;
        // A null dirty list ends the check before any prompt, with canceledTheCancel still false.
        var dirtyList = EcoServiceHelper.GetDirtyListForContextService(wECPOFWin.GetEcoSpace()).GetContextDirtyList(wECPOFWin.Identity);
        if (dirtyList == null)
          // fix the situation on EcoQue when the ecospace is destroyed
          return;
        var result = System.Windows.MessageBox.Show(list, "", MessageBoxButton.YesNoCancel);
        // Only Cancel sets the flag. No leaves the changes in place and does nothing else.
        canceledTheCancel = result == MessageBoxResult.Cancel;
        if (canceledTheCancel)
          return;
        if (result == MessageBoxResult.Yes)
        {
          winEnv.WorkTrailInfo_Cancel(wECPOFWin.ViewModelName);
          // The discard loop and the switch to read-only mode run inside
          // PerformTaskNowIfInAsyncThread, so the whole batch goes through the async support
          // service as one task.
          wECPOFWin.GetEcoSpace().GetAsyncSupportService().PerformTaskNowIfInAsyncThread(() =>
          {
            // ToArray snapshots the list before the loop discards its objects, and the loop walks
            // from the last entry to the first.
            foreach (var ecoObject in dirtyList.ToArray().Reverse().ToArray())
            {
              wECPOFWin.GetEcoSpace().GetPersistenceService().DiscardChanges(ecoObject);
            }
            (wECPOFWin as WECPOFTabBasedScreen)?.ViewModelUC?.ViewModel?.SetReadOnlyModeIfExists(true);
          });
        }
      }
    }

    public static void CheckAskSave(IWECPOFWindowEnvironment winEnv, IWECPOFWin wECPOFWin, out bool cancel)
    {
      cancel = false;
      if (wECPOFWin.GetEcoSpace() != null)
      {
        var dirtyList2 = EcoServiceHelper.GetDirtyListForContextService(wECPOFWin.GetEcoSpace()).GetContextDirtyList(wECPOFWin.Identity);
        // An empty or missing dirty list means no prompt, and cancel stays false.
        if (dirtyList2 != null && dirtyList2.Count > 0)
        {
          string s = "";
          foreach (var oi in dirtyList2.ToArray())
          {
            // A single deleted object is enough to add the warning, so the loop stops at the first
            // one.
            if (oi.Deleted)
            {
              s = "\r\n" + WECPOFWindowEnvironment.Text_DeleteOfObjectInDatabase_Warning;
              break;
            }
          }
          // Modal windows get a discard-or-stay choice with no save option. In that case No sets
          // cancel.
          if ((wECPOFWin as WECPOFTabBasedScreen).WillbeShownAsModal)
          {
            var x = System.Windows.MessageBox.Show(WECPOFWindowEnvironment.Text_DiscardChanges_Message + s, "",
              MessageBoxButton.YesNo);
            if (x==MessageBoxResult.No)
            {
              cancel = true;
              return;
            }
            if (x == MessageBoxResult.Yes)
            {
              CloseDiscard(winEnv, wECPOFWin, dirtyList2);
            }
          }
          else
          {
            var result = System.Windows.MessageBox.Show(WECPOFWindowEnvironment.Text_SaveBeforeClose_Question + s, "",
              MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Cancel)
            {
              cancel = true;
              return;
            }
            // Here No means close without saving, so the changes are discarded. Yes saves the
            // context.
            if (result == MessageBoxResult.No)
            {
              CloseDiscard(winEnv, wECPOFWin, dirtyList2);
            }
            else
            {
              wECPOFWin.SaveContext();
              cancel = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// This is the same discard as the Yes branch of CheckThenCancel, except that it does not
    /// switch the view model to read-only mode.
    /// </summary>
    private static void CloseDiscard(IWECPOFWindowEnvironment winEnv, IWECPOFWin wECPOFWin, IObjectList list)
    {
      winEnv.WorkTrailInfo_Cancel(wECPOFWin.ViewModelName);
      wECPOFWin.GetEcoSpace().GetAsyncSupportService().PerformTaskNowIfInAsyncThread(() =>
      {
        foreach (var ecoObject in list.ToArray().Reverse().ToArray())
        {
          wECPOFWin.GetEcoSpace().GetPersistenceService().DiscardChanges(ecoObject);
        }
      });
    }

  }
}
