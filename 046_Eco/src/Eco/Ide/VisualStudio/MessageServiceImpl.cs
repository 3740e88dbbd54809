using System;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;

namespace Eco.Ide.VisualStudio
{
  /// <summary>
  /// Writes to a dedicated "ECO" output pane and to the error list.
  /// </summary>
  public sealed class MessageServiceImpl : IMessageService
  {
    private Package package;
    private ErrorListProvider errorListProvider;
    private const string EcoTabHeader = "ECO";

    public MessageServiceImpl(Package package)
    {
      this.package = package;
    }

    /// <summary>
    /// Creates the pane on first use, so callers always receive a pane under Guids.ecoTab.
    /// </summary>
    private IVsOutputWindowPane GetEcoPane()
    {
      IVsOutputWindowPane pane;
      IVsOutputWindow outWindow = Package.GetGlobalService(typeof(SVsOutputWindow)) as IVsOutputWindow;
      outWindow.GetPane(ref Guids.ecoTab, out pane);
      if (pane == null)
      {
        // The arguments 1, 1 make the pane visible and clear it when the solution closes.
        outWindow.CreatePane(ref Guids.ecoTab, EcoTabHeader, 1, 1);
        outWindow.GetPane(ref Guids.ecoTab, out pane);

      }


      return pane;
    }



    private void EnsureOutputWindow()
    {
      // Get the UI Shell service and use it to force the visibility of the output pane.
      IVsUIShell uiShell = Package.GetGlobalService(typeof(SVsUIShell)) as IVsUIShell;

      IVsWindowFrame windowFrame;
      Guid outputWindow = new Guid(ToolWindowGuids80.Outputwindow);

      // Before suing EnsureVisible we need to find the guid of the containing toolwindow, use GetToolWindow
      ErrorHandler.ThrowOnFailure(uiShell.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fFindFirst, ref outputWindow, out windowFrame));

      // The user may have closed the tool window.
      if (windowFrame == null)
        return;

      // Has the window already been loaded?
      int visible;
      // When the window is already on screen, Show is skipped.
      windowFrame.IsOnScreen(out visible);
      if (visible == 1)
        return;

      ErrorHandler.ThrowOnFailure(windowFrame.Show());
    }

    public void AddErrorMessage(string message)
    {
      IServiceProvider sp = package;
      if (sp != null)
      {
        // One ErrorListProvider is created on first use and reused for every error.
        if (errorListProvider == null)
          errorListProvider = new ErrorListProvider(sp);
        ErrorListProvider provider = errorListProvider;
        ErrorTask task = new ErrorTask();
        task.Text = message;
        task.ErrorCategory = TaskErrorCategory.Error;
        provider.Tasks.Add(task);
        provider.BringToFront();
        provider.Show();
      }
      // Errors also go to the output pane, whether or not the error list was reached.
      AddMessage(message);
    }
    public void AddMessage(string message)
    {
      EnsureOutputWindow();
      IVsOutputWindowPane pane = GetEcoPane();
      // The thread-safe variant allows callers from background build threads.
      pane.OutputStringThreadSafe(message + "\r\n");
      pane.Activate(); // Brings this pane into view
    }

    #region IMessageServiceImpl Members

    public void ClearEcoTab()
    {
      IVsOutputWindowPane pane = GetEcoPane();
      pane.Clear();
    }

    public void CloseEcoTab()
    {
      IVsOutputWindowPane pane;
      IVsOutputWindow outWindow = Package.GetGlobalService(typeof(SVsOutputWindow)) as IVsOutputWindow;
      outWindow.GetPane(ref Guids.ecoTab, out pane);
      if (pane != null)
      {
        pane.Clear();
        pane.Hide();
        // The pane is cleared and hidden before deletion; a later AddMessage creates it again.
        outWindow.DeletePane(ref Guids.ecoTab);
      }
    }

    #endregion
  }
}
