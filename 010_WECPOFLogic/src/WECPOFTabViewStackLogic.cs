using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace WECPOFLogic
{
  /// <summary>
  /// The screens of a WECPOF window environment: each tab shows one screen and keeps the screens
  /// it replaced in a stack (back brings the one below up again, forward the one backed out of);
  /// a pop-up screen floats over the tabs, and a modal environment shows its screen in its first
  /// tab. The default background screen stands in when no tab shows anything.
  /// </summary>
  public class WECPOFTabViewStackLogic
  {
    private readonly TabControl _tabControl;
    private readonly ObservableCollection<TabItem> _tabs;
    private readonly Dictionary<TabItem, Stack<IWECPOFWin>> _backStacks = new Dictionary<TabItem, Stack<IWECPOFWin>>();
    private readonly Dictionary<TabItem, Stack<IWECPOFWin>> _forwardStacks = new Dictionary<TabItem, Stack<IWECPOFWin>>();
    private Popup _popup;

    /// <summary>The two panels are where the owner shows a screen's command buttons; the tabs are the tab control's items.</summary>
    public WECPOFTabViewStackLogic(TabControl tabControl, object unused1, object unused2, ObservableCollection<TabItem> tabs, StackPanel stackPanelForButtonsHolder, StackPanel stackPanelForTopButtons)
    {
      _tabControl = tabControl;
      _tabs = tabs;
    }

    /// <summary>Raised when what a tab (or the pop-up) shows changes.</summary>
    public event EventHandler<OnContentSwitchEventArgs> OnContentSwitch;

    /// <summary>The screen shown when no tab shows one.</summary>
    public WECPOFTabBasedScreen InstalledDefaultBackgroundWin { get; set; }

    /// <summary>While set, a screen that is added opens in a new tab instead of stacking on the current one.</summary>
    public bool BringUpNewTabOverride { get; set; }

    private TabItem CurrentTab
    {
      get { return _tabControl.SelectedItem as TabItem ?? _tabs.LastOrDefault(); }
    }

    private Stack<IWECPOFWin> StackOf(Dictionary<TabItem, Stack<IWECPOFWin>> stacks, TabItem tab)
    {
      Stack<IWECPOFWin> res;
      if (!stacks.TryGetValue(tab, out res))
        stacks[tab] = res = new Stack<IWECPOFWin>();
      return res;
    }

    private TabItem TabOf(IWECPOFWin win)
    {
      return _tabs.FirstOrDefault(t => t.Content == win);
    }

    private void ContentSwitched(IWECPOFWin newContent)
    {
      if (OnContentSwitch != null)
        OnContentSwitch(this, new OnContentSwitchEventArgs() { NewContent = newContent });
    }

    /// <summary>The screen in visual focus: the pop-up, else the current tab's screen, else the background screen.</summary>
    public IWECPOFWin CurrentWindow()
    {
      if (_popup != null && _popup.IsOpen && _popup.Child is IWECPOFWin)
        return _popup.Child as IWECPOFWin;
      return CurrentWindowAvoidPopup();
    }

    public IWECPOFWin CurrentWindowAvoidPopup()
    {
      TabItem tab = CurrentTab;
      if (tab != null && tab.Content is IWECPOFWin)
        return tab.Content as IWECPOFWin;
      return InstalledDefaultBackgroundWin;
    }

    public TabItem AddTab(bool select)
    {
      TabItem tab = new TabItem();
      _tabs.Add(tab);
      if (select)
        _tabControl.SelectedItem = tab;
      return tab;
    }

    /// <summary>
    /// A screen added to the environment: a modal one becomes the content of its own modal
    /// environment's dialog, a pop-up one floats over the tabs, the others go to the current
    /// tab (stacking on what it shows) or to a new tab.
    /// </summary>
    public void DoWhenOnAddWindow(IWECPOFWin win)
    {
      WECPOFTabBasedScreen screen = win as WECPOFTabBasedScreen;
      if (screen == null || screen == InstalledDefaultBackgroundWin)
        return;
      WECPOFTabBased env = screen.WinEnv as WECPOFTabBased;
      if (screen.WillbeShownAsModal && env != null && env.ViewThatStartedModality != null && screen.ModalDialogToShow == null)
        env.SetUpAndShowModal(screen);
      else if (screen.IsPopUpShow)
      {
        ClosePopUp();
        _popup = new Popup() { Child = screen, PlacementTarget = _tabControl, Placement = PlacementMode.Center, StaysOpen = true, IsOpen = true };
        screen.IsInPopUpMode = true;
        ContentSwitched(screen);
      }
      else if (BringUpNewTabOverride || _tabs.Count == 0)
        MountWinInNewTab(screen);
      else
        MountWinInActiveTabPossiblyStack(screen);
    }

    private void MountWinInNewTab(IWECPOFWin win)
    {
      TabItem tab = AddTab(true);
      tab.Content = win;
      ContentSwitched(win);
    }

    /// <summary>The screen is shown in the current tab; what the tab showed goes on its back stack and the forward screens are let go.</summary>
    public void MountWinInActiveTabPossiblyStack(IWECPOFWin win)
    {
      TabItem tab = CurrentTab ?? AddTab(true);
      if (tab.Content == win)
        return;
      if (tab.Content is IWECPOFWin)
        StackOf(_backStacks, tab).Push(tab.Content as IWECPOFWin);
      foreach (IWECPOFWin forward in StackOf(_forwardStacks, tab))
        ReturnScreen(forward);
      StackOf(_forwardStacks, tab).Clear();
      tab.Content = win;
      ContentSwitched(win);
    }

    /// <summary>The modal environment shows its screen in its first tab.</summary>
    public void SetContentInModalDialog(WECPOFTabBasedScreen content)
    {
      TabItem tab = _tabs.Count > 0 ? _tabs[0] : AddTab(true);
      tab.Content = content;
      _tabControl.SelectedItem = tab;
      ContentSwitched(content);
    }

    /// <summary>The tab header of the screen shows the name (the view and its root).</summary>
    public void ScreenRequestHeaderUpdate(WECPOFTabBasedScreen screen, string name)
    {
      TabItem tab = TabOf(screen);
      if (tab != null)
        tab.Header = name;
    }

    public void Close(WECPOFTabBasedScreen screen, bool changesHandledAlready)
    {
      bool cancel;
      Close(screen, changesHandledAlready, out cancel);
    }

    /// <summary>
    /// Closes the screen: unless its changes are handled already (a modal Ok) the user is asked
    /// about them (which may cancel); a modal screen closes its dialog, a pop-up its pop-up, a
    /// tab's screen gives way to the one below it; a screen further down a stack just leaves it.
    /// </summary>
    public void Close(WECPOFTabBasedScreen screen, bool changesHandledAlready, out bool cancel)
    {
      cancel = false;
      if (screen == null || screen.IsClosing())
        return;
      if (!changesHandledAlready && screen.WinEnv != null)
      {
        screen.WinEnv.WindowIsClosing(screen, out cancel);
        if (cancel)
          return;
      }
      if (screen.WinEnv != null)
        screen.WinEnv.WorkTrailInfo_Close(screen.ViewModelUC.ViewModelName);
      if (screen.IsInPopUpMode)
      {
        ClosePopUp();
        return;
      }
      TabItem tab = TabOf(screen);
      if (tab != null)
        ShowBelow(tab);
      else
        foreach (var stack in _backStacks.Values.Concat(_forwardStacks.Values))
          if (stack.Contains(screen))
          {
            var rest = stack.Where(w => w != screen).Reverse().ToList();
            stack.Clear();
            rest.ForEach(stack.Push);
          }
      screen.SetIsClosing();
      if (screen.ModalDialogToShow != null && screen.WinEnv is WECPOFTabBased)
        (screen.WinEnv as WECPOFTabBased).CloseModalWindowEnv(screen);
      ReturnScreen(screen);
    }

    /// <summary>The tab shows the screen below its current one; a tab with nothing below goes.</summary>
    private void ShowBelow(TabItem tab)
    {
      Stack<IWECPOFWin> back = StackOf(_backStacks, tab);
      if (back.Count > 0)
      {
        tab.Content = back.Pop();
        ContentSwitched(tab.Content as IWECPOFWin);
      }
      else
      {
        tab.Content = null;
        foreach (IWECPOFWin forward in StackOf(_forwardStacks, tab))
          ReturnScreen(forward);
        _backStacks.Remove(tab);
        _forwardStacks.Remove(tab);
        _tabs.Remove(tab);
        ContentSwitched(CurrentWindow());
      }
    }

    /// <summary>Closes the tab's current screen (asking about its changes); cancel tells that the user kept it.</summary>
    public void UnstackPanelContent(TabItem tab, bool changesHandledAlready, out bool cancel)
    {
      cancel = false;
      if (tab.Content is WECPOFTabBasedScreen)
        Close(tab.Content as WECPOFTabBasedScreen, changesHandledAlready, out cancel);
      else
        ShowBelow(tab);
    }

    /// <summary>Closes every screen of the screen's tab, top first; stops when the user keeps one.</summary>
    public void CloseTab(WECPOFTabBasedScreen screen)
    {
      TabItem tab = TabOf(screen);
      bool cancel = false;
      while (tab != null && !cancel && _tabs.Contains(tab))
        UnstackPanelContent(tab, false, out cancel);
    }

    /// <summary>Back: the screen below comes up again and the current one waits for forward; with nothing below the tab closes when closeTabIfLast.</summary>
    public void NavigateBackUserAction(bool closeTabIfLast)
    {
      TabItem tab = CurrentTab;
      if (tab == null || !(tab.Content is IWECPOFWin))
        return;
      Stack<IWECPOFWin> back = StackOf(_backStacks, tab);
      if (back.Count > 0)
      {
        StackOf(_forwardStacks, tab).Push(tab.Content as IWECPOFWin);
        tab.Content = back.Pop();
        ContentSwitched(tab.Content as IWECPOFWin);
      }
      else if (closeTabIfLast)
        CloseTab(tab.Content as WECPOFTabBasedScreen);
    }

    public void NavigateForwardUserAction()
    {
      TabItem tab = CurrentTab;
      if (tab == null || StackOf(_forwardStacks, tab).Count == 0)
        return;
      if (tab.Content is IWECPOFWin)
        StackOf(_backStacks, tab).Push(tab.Content as IWECPOFWin);
      tab.Content = StackOf(_forwardStacks, tab).Pop();
      ContentSwitched(tab.Content as IWECPOFWin);
    }

    /// <summary>Where the current tab's screen is in its stack (0 at the bottom) and how many screens the stack holds, forward ones included.</summary>
    public void NavigateGetSuggestedButtonState(out int currentposition, out int currentstackdepth)
    {
      TabItem tab = CurrentTab;
      currentposition = tab == null ? 0 : StackOf(_backStacks, tab).Count;
      currentstackdepth = tab == null ? 0 : currentposition + (tab.Content == null ? 0 : 1) + StackOf(_forwardStacks, tab).Count;
    }

    public void ClosePopUp()
    {
      if (_popup == null)
        return;
      Popup popup = _popup;
      _popup = null;
      popup.IsOpen = false;
      WECPOFTabBasedScreen screen = popup.Child as WECPOFTabBasedScreen;
      popup.Child = null;
      if (screen != null)
      {
        screen.IsInPopUpMode = false;
        screen.SetIsClosing();
        ReturnScreen(screen);
      }
      ContentSwitched(CurrentWindow());
    }

    /// <summary>The dragged objects, when the drag carries an ExternalIdRefList.</summary>
    public ExternalIdRefList GetDDExternalIdRefList(DragEventArgs e)
    {
      return e.Data != null && e.Data.GetDataPresent(typeof(ExternalIdRefList)) ? e.Data.GetData(typeof(ExternalIdRefList)) as ExternalIdRefList : null;
    }

    /// <summary>
    /// A modal screen's Ok: what is changed from now on belongs to the screen that opened the
    /// modal (its dirty-list context is entered); tabitem is the tab the modal screen is in.
    /// </summary>
    public void HandOverDirtyObjectsFromAndSwitchContextToOpeningViewOfModal(WECPOFTabBasedScreen screen, out TabItem tabitem)
    {
      tabitem = TabOf(screen);
      WECPOFTabBasedScreen opener = (screen.WinEnv as WECPOFTabBased)?.ViewThatStartedModality;
      IDirtyListForContextService contexts = screen.GetEcoSpace() == null ? null : EcoServiceHelper.GetDirtyListForContextService(screen.GetEcoSpace());
      if (contexts != null && opener != null)
      {
        contexts.LeaveContext(screen.Identity);
        contexts.EnterContext(opener.Identity);
      }
    }

    private static void ReturnScreen(IWECPOFWin win)
    {
      WECPOFTabBasedScreen screen = win as WECPOFTabBasedScreen;
      if (screen != null && screen.WinEnv is WECPOFTabBased)
        (screen.WinEnv as WECPOFTabBased).ReturnScreen(screen);
    }
  }
}
