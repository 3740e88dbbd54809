/*
 * Routed UI command that binds an action runtime and a view-model class to a menu entry and caches
 * whether that action is enabled. The cache starts out invalidated. Setting KnownEnable internally
 * marks it current. Any event on the lazily created subscriber marks it stale again, cancels that
 * subscriber's subscriptions and notifies the owning MenuHandling once per stale period.
 * SuggestedVisible raises its change event on each real change and on its first assignment, and
 * TearDown detaches the subscriber and drops every reference.
 */
using System;
using System.Windows.Input;
using Eco.Subscription;
using Eco.Services;
using Eco.Actions.Runtime;
using Eco.ViewModel.Runtime;

namespace WECPOFLogic
{
  public class WecpofCommand : RoutedUICommand
  {
    public ViewModelClass ViewModelClass;                // Fyll vid skapande
    public AbstractActionRuntime AbstractAction;         // Fyll vid skapande
    public string HintText;                              // Fyll vid skapande
    private MenuHandling _menuHandlingOwner;        // Fyll vid skapande

    private void _MQSubscriber_Receive(object sender, EventArgs e)
    {
      // Subscriptions are cancelled first, so further changes do not fire again before the enable
      // state is recomputed.
      _SingleActionEnableSubscriber.CancelAllSubscriptions();
      // Only the first event after KnownEnable was set notifies the owner.
      if (!_invalidated)
      {
        _invalidated = true;
        if (_menuHandlingOwner != null) // om null lär vi koppla in mot owner då owner suggesterats igen
          _menuHandlingOwner.AtLeastOneActionWasInvalidated();
      }
    }

    public WecpofCommand(String pres, String name, Type t, AbstractActionRuntime aa, ViewModelClass vc, MenuHandling menuHandlingOwner)
      : base(pres, name, t)
    {
      ViewModelClass = vc;
      AbstractAction = aa;
      _menuHandlingOwner = menuHandlingOwner;
    }

    public void TearDown()
    {
      // The handler is unhooked before release, so a late event no longer calls back into this
      // command.
      if (_SingleActionEnableSubscriber != null)
      {
        _SingleActionEnableSubscriber.Receive -= _MQSubscriber_Receive;
        _SingleActionEnableSubscriber.CleanForFree();
        _SingleActionEnableSubscriber = null;
      }
      ViewModelClass = null;
      AbstractAction = null;
      OnSuggestedVisibleChanged = null;
      BagageForVisible = null;
      _menuHandlingOwner = null;
    }

    EventSubscriber _SingleActionEnableSubscriber;

    public ISubscriber GetSingleActionEnableSubscriber()
    {
      // The subscriber is created once and later calls return the same one, so the handler is
      // attached only once.
      if (_SingleActionEnableSubscriber == null)
      {
        _SingleActionEnableSubscriber = new EventSubscriber();
        _SingleActionEnableSubscriber.Receive += new EventHandler(_MQSubscriber_Receive);
      }
      return _SingleActionEnableSubscriber.AsISubscriber;
    }

    public Object GetHintText(Boolean enable)
    {
      String ht = null;
      // Without an action there is no hint, and null is returned rather than Text.
      if (AbstractAction == null)
        return ht;
      if (enable)
        ht = Text + " " + AbstractAction.HintWhenEnabled;
      else
        ht = Text + " " + AbstractAction.HintWhenDisabled;
      if (ht == "")
        return Text;
      else
        return ht;
    }


    Boolean _suggestedVisible = true;
    Boolean _suggestedVisibleSetAtleastOnce = false;
    public Boolean SuggestedVisible
    {
      get
      {
        return _suggestedVisible;
      }
      set
      {
        // The first assignment always raises the event, even when it equals the default true.
        if (_suggestedVisible != value || !_suggestedVisibleSetAtleastOnce)
        {
          _suggestedVisible = value;
          _suggestedVisibleSetAtleastOnce = true;
          if (OnSuggestedVisibleChanged != null)
            OnSuggestedVisibleChanged(this, EventArgs.Empty);
        }
      }
    }
    public event EventHandler<EventArgs> OnSuggestedVisibleChanged;

    /**
     * Ej rörd av programmeraren mer än i skapande
     * */
    public Object BagageForVisible { get; set; }

    Boolean _KnownEnable = false;
    public Boolean KnownEnable
    {
      get
      {
        return _KnownEnable;
      }
      internal set // Vi kräver ärligt slut på invalideringen
      {
        // Setting the value also clears the invalidated flag, so IsUpToDate returns true until the
        // next subscriber event.
        _KnownEnable = value;
        _invalidated = false;
      }
    }

    Boolean _invalidated = true; // alltid invaliderat från början
    internal Boolean IsUpToDate()
    {
      return !_invalidated;
    }

  }
}
