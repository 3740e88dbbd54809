/*
 * Turns controls into drag sources and drop targets for ECO elements. A source starts a drag on
 * left-button mouse moves, packing the current element of its bound list into a DataObject keyed
 * by the IElement type's full name. A target accepts only data under that same key and adds the
 * dropped element to the collection of the handle it is bound to. Each control's flag lives in one
 * of two dictionaries, and event handlers are attached only on the first set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.WinForm
{
  /// <summary>
  /// Lets a bound control drag its current element (EcoDragSource) and take elements dropped on
  /// it into the list of the handle it is bound to (EcoDropTarget).
  /// </summary>
  [ProvideProperty("EcoDragSource", typeof(Control))]
  [ProvideProperty("EcoDropTarget", typeof(Control))]
  [ToolboxItemFilter("System.Windows.Forms")]
  public class EcoDragDropExtender : Component, IExtenderProvider
  {
    /// <summary>
    /// Per-control flags. A control stored with false keeps its handlers, but the getters report it
    /// as off.
    /// </summary>
    private readonly Dictionary<Control, bool> m_Sources = new Dictionary<Control, bool>();
    private readonly Dictionary<Control, bool> m_Targets = new Dictionary<Control, bool>();

    public bool CanExtend(object extendee)
    {
      return extendee is Control;
    }

    [DefaultValue(false)]
    public bool GetEcoDragSource(Control control)
    {
      bool b;
      return m_Sources.TryGetValue(control, out b) && b;
    }

    public void SetEcoDragSource(Control control, bool value)
    {
      if (!m_Sources.ContainsKey(control))
        control.MouseMove += Source_MouseMove;
      m_Sources[control] = value;
    }

    [DefaultValue(false)]
    public bool GetEcoDropTarget(Control control)
    {
      bool b;
      return m_Targets.TryGetValue(control, out b) && b;
    }

    public void SetEcoDropTarget(Control control, bool value)
    {
      if (!m_Targets.ContainsKey(control))
      {
        control.DragEnter += Target_DragEnter;
        control.DragDrop += Target_DragDrop;
      }
      m_Targets[control] = value;
      // AllowDrop follows the flag, because Windows Forms raises drag events only on controls that
      // allow dropping.
      control.AllowDrop = value;
    }

    private void Source_MouseMove(object sender, MouseEventArgs e)
    {
      Control c = (Control)sender;
      if (e.Button != MouseButtons.Left || !GetEcoDragSource(c))
        return;
      object source = EcoWinFormHelper.ConnectedDataSource(c);
      if (!(source is ITypedList))
        return;
      // The current element comes from the control's position in its bound list; with no current
      // row nothing is dragged.
      IElement element = Eco.Handles.CurrencyManagerHandle.CurrentElement((ITypedList)source, c);
      if (element != null)
        c.DoDragDrop(new DataObject(typeof(IElement).FullName, element), DragDropEffects.Link | DragDropEffects.Copy);
    }

    private void Target_DragEnter(object sender, DragEventArgs e)
    {
      if (GetEcoDropTarget((Control)sender) && e.Data.GetDataPresent(typeof(IElement).FullName))
        e.Effect = DragDropEffects.Link;
      else
        e.Effect = DragDropEffects.None;
    }

    private void Target_DragDrop(object sender, DragEventArgs e)
    {
      IElement element = e.Data.GetData(typeof(IElement).FullName) as IElement;
      ElementHandle handle = EcoWinFormHelper.ConnectedHandle((Control)sender);
      if (element == null || handle == null)
        return;
      // Dropping onto a handle whose element is not a collection does nothing.
      IElementCollection list = handle.Element as IElementCollection;
      if (list != null)
        list.Add(element);
    }
  }
}
