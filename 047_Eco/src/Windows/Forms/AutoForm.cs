using System;
using System.Drawing;
using System.Windows.Forms;
using Eco.AutoContainers;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// The WinForms auto container of an object: a window with a tab of its attributes (ControlBuilder),
  /// a tab per multilink (MultilinkBuilder), a tab of its methods (MethodCallBuilder) and, for a class with
  /// a state machine, a tab of its triggers (StatePageBuilder), all over a handle of the object.
  /// </summary>
  public class AutoForm : Form, IAutoContainer
  {
    private readonly ReferenceHandle m_Handle = new ReferenceHandle();
    private readonly TabControl m_Tabs = new TabControl();
    private TriggerControlsRefresher m_TriggerControlsRefresher;

    public AutoForm()
    {
      ClientSize = new Size(480, 360);
      m_Tabs.Dock = DockStyle.Fill;
      Controls.Add(m_Tabs);
      FormClosed += delegate { AutoContainerService.Instance.UnregisterContainer(this); };
    }

    public TabControl Tabs
    {
      get { return m_Tabs; }
    }

    public EcoSpace EcoSpace
    {
      set { m_Handle.EcoSpace = value; }
    }

    public void BuildControls(IElement element, AutoContainerArgs autoContainerArgs)
    {
      IClass umlClass = (IClass)element.UmlType;
      EcoSpace = autoContainerArgs.EcoSpace;
      m_Handle.StaticValueTypeName = umlClass.Name;
      Text = umlClass.Name;

      TabPage attributes = new TabPage(umlClass.Name) { AutoScroll = true };
      m_Tabs.TabPages.Add(attributes);
      int top = 4;
      foreach (IStructuralFeature feature in umlClass.AllStructuralFeatures)
      {
        if (feature is IAttribute)
        {
          bool readOnly = autoContainerArgs.ForceReadOnly || feature.IsDerived || feature.Changeability != ChangeableKind.Changeable;
          top += ControlBuilder.BuildControl(attributes, m_Handle, feature.Name, feature.Type_, new Point(4, top), readOnly, true, autoContainerArgs).Height + 6;
        }
        else if (feature is IAssociationEnd && ((IAssociationEnd)feature).IsNavigable && !feature.Multiplicity.IsSingle)
        {
          MultilinkBuilder.MultilinkTabPage page = new MultilinkBuilder.MultilinkTabPage { Width = ClientSize.Width - 8, Height = ClientSize.Height - 30 };
          m_Tabs.TabPages.Add(page);
          m_Tabs.SelectedIndexChanged += page.SelectedIndexChanged;
          MultilinkBuilder.BuildControls(page, m_Handle, feature, autoContainerArgs);
        }
      }
      if (umlClass.AllMethods.Count > 0)
      {
        TabPage methods = new TabPage("Methods");
        m_Tabs.TabPages.Add(methods);
        MethodCallBuilder.BuildControls(methods, autoContainerArgs.EcoSpace, m_Handle, umlClass, autoContainerArgs);
      }
      if (umlClass.StateMachine != null)
      {
        TabPage states = new TabPage("States");
        m_Tabs.TabPages.Add(states);
        m_Handle.SetElement(element);
        // the form keeps the refresher that rebuilds the page when the state changes
        m_TriggerControlsRefresher = StatePageBuilder.BuildControls(states, autoContainerArgs.EcoSpace, m_Handle, m_TriggerControlsRefresher);
      }
      HookUpGUI(autoContainerArgs.EcoSpace, element);
    }

    public void HookUpGUI(EcoSpace ecoSpace, IElement element)
    {
      EcoSpace = ecoSpace;
      m_Handle.SetElement(element);
    }

    public void Show(AutoContainerArgs autoContainerArgs)
    {
      Show();
      BringToFront();
    }
  }

  /// <summary>Gives an AutoForm for an object of any class; AutoContainerService has it from the start.</summary>
  public class AutoFormFactory : IAutoContainerFactory
  {
    public IAutoContainer AutoContainer
    {
      get { return new AutoForm(); }
    }

    public bool Matches(IModelElement modelElement)
    {
      return modelElement is IClass;
    }
  }
}
