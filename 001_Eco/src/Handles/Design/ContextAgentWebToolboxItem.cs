/*
 * Web Forms toolbox item that places a group of components described by ComponentDefinition
 * objects. For each definition it reuses the instance that PreExistingInstance finds, or else
 * creates one, and collects the results in createdComponents. It then passes the invoking
 * component, name, display name and default values to each definition's SetProperties, and calls
 * AddReference on each. The designer enters through CreateComponentsCore(host, defaultValues),
 * which adds Location and CreateMode before calling the base. CreateWebComponents runs the same
 * steps but creates components through a WebFormsRootDesigner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.Design;

namespace Eco.Handles.Design
{
  public class ContextAgentWebToolboxItem : WebControlToolboxItem
  {
    private string m_Name;
    private string m_DisplayName;
    private CreateMode m_CreateMode;
    private IComponent m_InvokingComponent;
    private List<ComponentDefinition> m_ComponentDefinitions = new List<ComponentDefinition>();

    private List<IComponent> createdComponents = new List<IComponent>();

    #region Constructor

    /// <summary>
    /// Creates a new instance of <see cref="ContextAgentWebToolboxItem"/>.
    /// </summary>
    public ContextAgentWebToolboxItem(List<ComponentDefinition> components, IComponent invokingComponent, string name, string displayName, CreateMode createMode)
    {
      m_ComponentDefinitions = components;
      m_InvokingComponent = invokingComponent;
      m_Name = name;
      m_DisplayName = displayName;
      m_CreateMode = createMode;
      
      // An Allow filter on the System.Web.UI namespace, so the item is offered in designers that
      // accept Web UI items.
      List<ToolboxItemFilterAttribute> l = new List<ToolboxItemFilterAttribute>();
      l.Add(new ToolboxItemFilterAttribute(
              "System.Web.UI", ToolboxItemFilterType.Allow));
      this.Filter = l;
    }

    public override void Initialize(Type type)
    {
      base.Initialize(type);
    }

    protected override Type GetType(
      IDesignerHost host, 
      AssemblyName assemblyName, 
      string typeName, 
      bool reference)
    {
      Type type = base.GetType(host, assemblyName, typeName, reference);

      // Uses the first definition's component type only when the base lookup returns null. With no
      // definitions, the null is returned unchanged.
      if (type == null && m_ComponentDefinitions.Count > 0)
        type = m_ComponentDefinitions[0].ComponentType();
      return type;
    }

    /// <summary>
    /// Deserialization constructor for the <see cref="ToolboxItem"/> class. A
    /// toolbox item implementation is responsible for providing its own serialization
    /// support. The base <see cref="ToolboxItem"/> supports copy paste and drag and drop via
    /// serialization. To implement a serialization constructor for your derived
    /// implementation, call the base class constructor
    /// <see cref="ToolboxItem(SerializationInfo, StreamingContext)"/>
    /// </summary>
    protected ContextAgentWebToolboxItem(SerializationInfo info, StreamingContext context)
    {
      // Only the base state is restored here. The m_ fields keep their defaults, so
      // m_ComponentDefinitions stays the empty list from its initializer and the GetType fallback
      // is never used.
      this.Deserialize(info, context);
    }

    #endregion
    
    private void DoCreateComponents(IDesignerHost host)
    {
      foreach (ComponentDefinition compDef in m_ComponentDefinitions)
      {
        IComponent component = compDef.PreExistingInstance(host);
        if (component == null)
          component = compDef.CreateComponent(host);
        if(component != null)
          createdComponents.Add(component);
      }
    }
    
    /// <summary>
    /// Unlike CreateComponentsCore(host), this neither calls InitializeDefinitions nor clears
    /// createdComponents, so new instances are appended to whatever the list already holds.
    /// </summary>
    public void CreateWebComponents(WebFormsRootDesigner designer, IDesignerHost host, IDictionary defaultValues)
    {
      foreach (ComponentDefinition compDef in m_ComponentDefinitions)
      {
        IComponent component = compDef.PreExistingInstance(host);
        if (component == null)
          component = compDef.CreateWebComponent(designer);
        if (component != null)
          createdComponents.Add(component);
      }
      SetProperties(defaultValues);
      
      AddReferences();
    }

    private void SetProperties(IDictionary defaultValues)
    {
      foreach (ComponentDefinition compDef in m_ComponentDefinitions)
      {
        compDef.SetProperties(m_InvokingComponent, m_Name, m_DisplayName, defaultValues);
      }
    }

    private void InitializeDefinitions(IDesignerHost host)
    {
      foreach (ComponentDefinition compDef in m_ComponentDefinitions)
      {
        compDef.Initialize(host);
      }
    }
    
    #region ToolboxItem Specifics

    /// <summary>
    /// Creates a new component of the type represented by this toolbox item.
    /// </summary>
    protected override IComponent[] CreateComponentsCore(IDesignerHost host)
    {
      InitializeDefinitions(host);
      // Cleared after the definitions are initialized, so the returned array holds only the
      // components from this call.
      createdComponents.Clear();
      DoCreateComponents(host);
      return createdComponents.ToArray();
    }

    protected override IComponent[] CreateComponentsCore(
      IDesignerHost host, IDictionary defaultValues)
    {
      // A Location supplied by the caller is kept; TopLocation.Location is used only when none was
      // given.
      if (!defaultValues.Contains("Location"))
        defaultValues.Add("Location", 
          TopLocation.Location);

      // Uses a plain Add, so if defaultValues already holds a CreateMode key, the standard
      // dictionaries throw here.
      defaultValues.Add("CreateMode", m_CreateMode);

      IComponent[] returnBase = base.CreateComponentsCore(host,defaultValues);

      // Runs after the base call, so each definition sees the components just created and a
      // dictionary that includes the Location and CreateMode entries.
      SetProperties(defaultValues);
      
      AddReferences();

      return returnBase;
    }
    private void AddReferences()
    {
      foreach (ComponentDefinition compDef in m_ComponentDefinitions)
      {
        compDef.AddReference();
      }
    }
    #endregion
  }
}
