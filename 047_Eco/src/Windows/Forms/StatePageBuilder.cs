/*
 * Builds trigger buttons for an object's state machine, nested to follow its regions and states.
 * BuildControls shows a label when the object has no state machine or no states; otherwise it lays
 * out the machine through BuildRegionContainer, then returns the given refresher or creates one.
 * BuildRegionContainer and BuildRegion call each other: a container stacks one bordered panel per
 * region, and a region shows its current state's name and then either recurses into that state's
 * regions or lists the region's method triggers. Each level returns the height it used so its
 * parent can size its panel, and method panels come from MethodCallBuilder.BuildControlsForMethod.
 */
using System;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using System.Drawing;
using Eco.UmlRt;
using Eco.WinForm;
using System.Globalization;
using System.Collections.Generic;
using Eco.Services;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// This class takes the state machine of an object in the EcoSpace and produces WinForm controls for its triggers
  /// </summary>
  public sealed class StatePageBuilder
  {
    private StatePageBuilder()
    {
    }

    public static TriggerControlsRefresher BuildControls(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, TriggerControlsRefresher triggerControlsRefresher)
    {
      if (handle == null)
        throw new ArgumentNullException("handle");
      if (handle == null)
        throw new ArgumentNullException("hostControl");
      if (ecoSpace == null)
        throw new ArgumentNullException("ecoSpace");
      // When the element is not an object no controls are built, but a refresher is still returned
      // so a later element change can trigger a rebuild.
      IObject obj=handle.Element as IObject;
      if (obj != null)
      {
        // Layout is suspended while many controls are added, and finally resumes it even if
        // building throws.
        hostControl.SuspendLayout();
        try
        {
          if (obj.ObjectInstance.StateMachine == null || obj.ObjectInstance.StateMachine.GetStates(StateFilter.All).Length == 0)
          {
            Label label = new Label();
            label.AutoSize = true;
            label.Top = 10;
            label.Left = 10;
            label.Text = "Object is in an undefined state";
            hostControl.Controls.Add(label);
          }
          else
            BuildRegionContainer(hostControl, new Point(0, 0), obj.ObjectInstance.StateMachine.StateMachine, ecoSpace, handle);
        }
        finally
        {
          hostControl.ResumeLayout();
        }
      }
      // A refresher that is passed in is reused; TriggerControlsRefresher passes itself here when
      // it rebuilds, so no second refresher is created.
      if (triggerControlsRefresher==null)
        triggerControlsRefresher = new TriggerControlsRefresher(hostControl, ecoSpace, handle);
      return triggerControlsRefresher;
    }

    public static Size BuildRegionContainer(Control hostControl, Point location, IRegionContainer regionContainer, EcoSpace ecoSpace, ElementHandle handle)
    {
      if (handle == null)
        throw new ArgumentNullException("handle");
      if (hostControl == null)
        throw new ArgumentNullException("hostControl");
      if (regionContainer == null)
        throw new ArgumentNullException("regionContainer");
      Point initial = location;
      IState state = regionContainer as IState;
      if (state != null)
      {
        // When the container is a state, triggers on its outgoing transitions are listed first.
        // The dictionary serves as a set, so a trigger shared by several transitions gets only one
        // panel.
        Dictionary<IMethodTrigger, IMethodTrigger> dict = new Dictionary<IMethodTrigger, IMethodTrigger>();
        foreach (ITransition transition in state.Outgoing)
        {
          IMethodTrigger trigger = transition.Trigger as IMethodTrigger;
          if (trigger != null && !dict.ContainsKey(trigger))
          {
            dict[trigger] = trigger;
            bool hasParams = trigger.Method.Parameters.Count > 0;
            Panel methodPanel = new Panel();
            methodPanel.Top = location.Y;
            // Panels are 50 high when the method has parameters and 30 otherwise, and location.Y
            // moves to each panel's bottom.
            methodPanel.Height = hasParams ? 50 : 30;
            location.Y = methodPanel.Bottom;
            MethodCallBuilder.BuildControlsForMethod(methodPanel, ecoSpace, handle, trigger.Method);
            hostControl.Controls.Add(methodPanel);
          }
        }
      }
      foreach (IRegion region in regionContainer.Regions)
      {
        Panel regionPanel = new Panel();
        regionPanel.Top = location.Y;
        regionPanel.Left = location.X;
        regionPanel.Width = hostControl.Width;
        regionPanel.BorderStyle = BorderStyle.Fixed3D;
        hostControl.Controls.Add(regionPanel);
        Size size = BuildRegion(regionPanel, new Point(0, 0), region, ecoSpace, handle);
        // Adds 4 for the Fixed3D border.
        regionPanel.Height = size.Height+4;
        regionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        // A gap of 4 separates regions. Example: regions using 40 and 60 give panels of 44 and 64
        // and a returned height of 44 + 4 + 64 + 4 = 116.
        location.Y += regionPanel.Height + 4;
      }
      // The width is always 0; callers use only the height.
      return new Size(0, location.Y - initial.Y);
    }

    public static Size BuildRegion(Control hostControl, Point location, IRegion region, EcoSpace ecoSpace, ElementHandle handle)
    {
      Point initial = location;
      if (handle == null)
        throw new ArgumentNullException("handle");
      if (hostControl == null)
        throw new ArgumentNullException("hostControl");
      IObject obj = handle.Element as IObject;
      if (obj==null)
        return new Size(0,0);
      IObjectStateMachine machine = obj.ObjectInstance.StateMachine;
      // A region the object is not in returns a zero size, so its bordered panel ends up only 4
      // high.
      if (machine == null || !machine.IsInRegion(region))
        return new Size(0,0);
      // The first state returned for the region is taken as the current state, which assumes at
      // least one is returned.
      IState state=machine.GetStates(region,StateFilter.StateMachineOrSubMachine)[0];
      Label regionLabel = new Label();
      regionLabel.Top = location.Y;
      regionLabel.Left = location.X;
      regionLabel.AutoSize = true;
      hostControl.Controls.Add(regionLabel);
      string regionOrSubmachineName = region.Name;
      // A state's only region takes the state's name. An unnamed region becomes "subregion_"
      // plus its index, so the third is "subregion_2" (as 008's StateBuilder does).
      if (region.Container.Regions.Count == 1 && (region.Container is IState))
        regionOrSubmachineName = ((IState)region.Container).Name;
      else if (regionOrSubmachineName.Length == 0)
      {
        for (int i = 0; i < region.Container.Regions.Count; i++)
          if (region.Container.Regions[i] == region)
            regionOrSubmachineName = "subregion_" + i.ToString(CultureInfo.InvariantCulture);
      }
      // The label reads region or state name, a dot, then the current state's name, for example
      // "Main.Idle".
      regionLabel.Text = regionOrSubmachineName + "." + state.Name;
      location.Y = regionLabel.Bottom+4;
      if (state.Regions.Count>0)
      {
        Panel statePanel = new Panel();
        statePanel.BorderStyle = BorderStyle.None;
        statePanel.Top = location.Y;
        // The nested panel is indented by 8 and is 16 narrower than the host, which leaves an 8
        // margin on the right when location.X is 0.
        statePanel.Left = location.X + 8;
        hostControl.Controls.Add(statePanel);
        statePanel.Width = hostControl.Width-16;
        Size size = BuildRegionContainer(statePanel, new Point(0, 0), state, ecoSpace, handle);
        statePanel.Height = size.Height+4;
        statePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        location.Y += statePanel.Height;
      }
      else
      {
        // A state with no regions is a leaf, so the triggers the machine reports for this region
        // are listed.
        foreach (IMethodTrigger trigger in machine.GetTriggers(region))
        {
          bool hasParams = trigger.Method.Parameters.Count > 0;
          Panel methodPanel = new Panel();
          methodPanel.Top = location.Y;
          methodPanel.Height = hasParams ? 50 : 30;
          location.Y = methodPanel.Bottom;
          MethodCallBuilder.BuildControlsForMethod(methodPanel, ecoSpace, handle, trigger.Method);
          hostControl.Controls.Add(methodPanel);
        }
      }
      return new Size(0, location.Y - initial.Y);
    }
  }
}
