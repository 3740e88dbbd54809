/*
 * Runs list operations from buttons and menu items: add, delete, unlink, moving the current row,
 * or running an action-language expression on it. Each extended component gets a Settings record,
 * created on demand by Ensure, which also subscribes Execute to the component's Click the first
 * time. At click time Execute takes the root handle's list and finds the current row through the
 * CurrencyManager that the BindingContext control keeps for that handle. It then applies the
 * chosen ListAction. StaticContextForObject gives the root handle as the context the expressions
 * are checked in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Windows.Forms;

namespace Eco.WinForm
{
  /// <summary>
  /// Gives buttons and menu items a ListAction on the list of a root handle. The current row is
  /// the position of the root handle's list in the BindingContext control (a grid); clicking
  /// the control runs the action on that row. EnabledOcl and VisibleOcl are OCL on the current
  /// row; ActionExpression is action language run on it for ListAction.Action.
  /// </summary>
  [ProvideProperty("EcoListAction", typeof(Component))]
  [ProvideProperty("RootHandle", typeof(Component))]
  [ProvideProperty("BindingContext", typeof(Component))]
  [ProvideProperty("ActionExpression", typeof(Component))]
  [ProvideProperty("EnabledOcl", typeof(Component))]
  [ProvideProperty("VisibleOcl", typeof(Component))]
  [ToolboxItemFilter("System.Windows.Forms")]
  public class EcoListActionExtender : Component, IExtenderProvider
  {
    /// <summary>
    /// Holds every extender property of one component. The strings start empty so the getters agree
    /// with their DefaultValue of "".
    /// </summary>
    private sealed class Settings
    {
      public ListAction ListAction;
      public ElementHandle RootHandle;
      public Control BindingContext;
      public string ActionExpression = "";
      public string EnabledOcl = "";
      public string VisibleOcl = "";
    }

    private readonly Dictionary<Component, Settings> m_Settings = new Dictionary<Component, Settings>();

    public bool CanExtend(object extendee)
    {
      // Forms are excluded, and old-style MenuItem is accepted alongside ToolStripItem.
      return (extendee is Control && !(extendee is Form)) || extendee is ToolStripItem || extendee is MenuItem;
    }

    private Settings Ensure(Component component)
    {
      Settings s;
      // Every getter and setter goes through here, so even reading a property creates the record
      // and attaches the Click handler.
      if (!m_Settings.TryGetValue(component, out s))
      {
        s = new Settings();
        m_Settings[component] = s;
        // Click is hooked exactly once, when the record is made. A component of any other kind
        // keeps its record but never gets a handler.
        if (component is Control)
          (component as Control).Click += Execute;
        else if (component is ToolStripItem)
          (component as ToolStripItem).Click += Execute;
        else if (component is MenuItem)
          (component as MenuItem).Click += Execute;
      }
      return s;
    }

    [DefaultValue(ListAction.None)]
    public ListAction GetEcoListAction(Component component) { return Ensure(component).ListAction; }
    /// <summary>A control with no text takes the action's name as its text.</summary>
    public void SetEcoListAction(Component component, ListAction value)
    {
      Ensure(component).ListAction = value;
      Control c = component as Control;
      // Example: a new button with empty Text that is set to ListAction.Next shows "Next". An
      // existing caption is kept, and None never renames the control.
      if (c != null && string.IsNullOrEmpty(c.Text) && value != ListAction.None)
        c.Text = value.ToString();
    }

    [DefaultValue(null)]
    public ElementHandle GetRootHandle(Component component) { return Ensure(component).RootHandle; }
    public void SetRootHandle(Component component, ElementHandle value) { Ensure(component).RootHandle = value; }

    [DefaultValue(null)]
    public Control GetBindingContext(Component component) { return Ensure(component).BindingContext; }
    public void SetBindingContext(Component component, Control value) { Ensure(component).BindingContext = value; }

    [DefaultValue("")]
    public string GetActionExpression(Component component) { return Ensure(component).ActionExpression; }
    public void SetActionExpression(Component component, string value) { Ensure(component).ActionExpression = value; }

    [DefaultValue("")]
    public string GetEnabledOcl(Component component) { return Ensure(component).EnabledOcl; }
    public void SetEnabledOcl(Component component, string value) { Ensure(component).EnabledOcl = value; }

    [DefaultValue("")]
    public string GetVisibleOcl(Component component) { return Ensure(component).VisibleOcl; }
    public void SetVisibleOcl(Component component, string value) { Ensure(component).VisibleOcl = value; }

    /// <summary>The static context the expressions of the component are checked in: its root handle.</summary>
    public IStaticContext StaticContextForObject(object component)
    {
      Component c = component as Component;
      // An object that is not a Component has no settings and so no context.
      if (c == null)
        return null;
      return GetRootHandle(c);
    }

    private CurrencyManager CurrencyManagerFor(Settings s)
    {
      // If any link in the chain is missing, there is no currency manager, and the navigation
      // cases below do nothing.
      if (s.BindingContext == null || s.RootHandle == null || s.BindingContext.BindingContext == null)
        return null;
      // Indexing the BindingContext by the root handle gives the manager that a grid bound to that
      // handle uses, so its Position is the grid's current row.
      return s.BindingContext.BindingContext[s.RootHandle] as CurrencyManager;
    }

    /// <summary>
    /// Runs the list action of the clicked component on the list of its root handle.
    /// </summary>
    public void Execute(object sender, EventArgs e)
    {
      Settings s = Ensure((Component)sender);
      if (s.RootHandle == null)
        return;
      IElementCollection list = s.RootHandle.Element as IElementCollection;
      CurrencyManager cm = CurrencyManagerFor(s);
      IElement current = null;
      // Position is checked against Count, so an empty list or no selection leaves current null.
      // Only rows that wrap an element are used.
      if (cm != null && cm.Position >= 0 && cm.Position < cm.Count && cm.Current is IElementProvider)
        current = (cm.Current as IElementProvider).Element;
      switch (s.ListAction)
      {
        case ListAction.Add:
          if (list != null)
            list.AddNew();
          break;
        case ListAction.Delete:
          // Delete acts on the object itself, whereas Unlink below only takes it out of this list.
          if (current is IObject)
            (current as IObject).Delete();
          break;
        case ListAction.Unlink:
          // The row must still be in the list; otherwise nothing is removed.
          if (list != null && current != null && list.IndexOf(current) >= 0)
            list.RemoveAt(list.IndexOf(current));
          break;
        case ListAction.First:
          if (cm != null) cm.Position = 0;
          break;
        case ListAction.Prior:
          // Prior and Next step Position by one from the current row, and the currency manager
          // decides what happens at either end.
          if (cm != null) cm.Position = cm.Position - 1;
          break;
        case ListAction.Next:
          if (cm != null) cm.Position = cm.Position + 1;
          break;
        case ListAction.Last:
          if (cm != null) cm.Position = cm.Count - 1;
          break;
        case ListAction.Action:
          // Needs a current row and a non-empty expression. The expression runs with that row as
          // its context, through the action language service of the root handle's space.
          if (current != null && !string.IsNullOrEmpty(s.ActionExpression))
          {
            IEcoServiceProvider sp = s.RootHandle;
            sp.GetEcoService<IActionLanguageService>().Execute(current, s.ActionExpression);
          }
          break;
      }
    }
  }
}
