/*
 * Maps each extended button or menu item to one EcoAction and runs that action against the
 * services of RootHandle when the item is clicked. SetEcoAction stores the action and hooks Click
 * the first time it sees a component. Execute looks the action up again at click time, so changing
 * the property later needs no rewiring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.WinForm
{
  /// <summary>
  /// Gives buttons and menu items an EcoAction on the EcoSpace of its RootHandle (update the
  /// database, undo, redo ...), run when the control is clicked.
  /// </summary>
  [ProvideProperty("EcoAction", typeof(Component))]
  [ToolboxItemFilter("System.Windows.Forms")]
  public class EcoActionExtender : Component, IExtenderProvider
  {
    /// <summary>
    /// One entry per component whose EcoAction was ever set, including ones set back to None. The
    /// key's presence keeps a component's Click subscription from being added twice.
    /// </summary>
    private readonly Dictionary<Component, EcoAction> m_Actions = new Dictionary<Component, EcoAction>();

    /// <summary>The handle whose EcoSpace the actions work on.</summary>
    [DefaultValue(null)]
    public ElementHandle RootHandle { get; set; }

    public bool CanExtend(object extendee)
    {
      return extendee is Control || extendee is ToolStripItem;
    }

    [DefaultValue(EcoAction.None)]
    public EcoAction GetEcoAction(Component component)
    {
      EcoAction a;
      return m_Actions.TryGetValue(component, out a) ? a : EcoAction.None;
    }

    public void SetEcoAction(Component component, EcoAction action)
    {
      // Click is hooked only on the first set, and later sets just replace the value. A component
      // reset to None stays subscribed, but its clicks match no case in Execute and do nothing.
      if (!m_Actions.ContainsKey(component))
      {
        if (component is Control)
          (component as Control).Click += Execute;
        else if (component is ToolStripItem)
          (component as ToolStripItem).Click += Execute;
      }
      m_Actions[component] = action;
    }

    private void Execute(object sender, EventArgs e)
    {
      // Without a root handle there are no services to call, so the click is ignored.
      if (RootHandle == null)
        return;
      IEcoServiceProvider sp = RootHandle;
      switch (GetEcoAction((Component)sender))
      {
        case EcoAction.UpdateDatabase:
          // Saves every object the dirty list reports, not only the ones shown on this form;
          // DiscardChanges below works on the same set.
          sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(sp.GetEcoService<IDirtyListService>().AllDirtyObjects());
          break;
        case EcoAction.Undo:
          sp.GetEcoService<IUndoService>().UndoLatest();
          break;
        case EcoAction.Redo:
          sp.GetEcoService<IUndoService>().RedoLatest();
          break;
        case EcoAction.SetCheckPoint:
          sp.GetEcoService<IUndoService>().StartUndoBlock();
          break;
        case EcoAction.DiscardChanges:
          sp.GetEcoService<IPersistenceService>().DiscardChanges(sp.GetEcoService<IDirtyListService>().AllDirtyObjects());
          break;
      }
    }
  }
}
