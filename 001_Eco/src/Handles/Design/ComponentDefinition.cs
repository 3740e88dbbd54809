/*
 * Describes one component to create, by type and assembly name, with an ordered list of property
 * settings, and keeps the state of the last creation. Callers first call Initialize with the host,
 * then CreateComponent or CreateWebComponent, which store the new component in m_Component.
 * AddReference and SetProperties then act on that stored component and do nothing while it is
 * null. SetProperties hands one shared PropertyParams to each PropertyDefinition in list order,
 * and each one builds a manipulator that assigns its value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using Eco.Support;
using System.Web.UI;
using System.Windows.Forms;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Holds data defining a component in meta-creator
    /// </summary>
    [Serializable()]
    public class ComponentDefinition
    {
        private string m_AssemblyName; 
        private string m_TypeName; 
        /// <summary>
        /// Kept in the order definitions were added; SetProperties applies them in that order.
        /// </summary>
        private List<PropertyDefinition> m_PropertyList = new List<PropertyDefinition>();
        /// <summary>
        /// When false, PreExistingInstance always returns null.
        /// </summary>
        private bool m_Singleton;

        [NonSerialized()]
        private IComponent m_Component;

        [NonSerialized()]
        private IDesignerHost m_Host;

        /// <summary>
        /// Cache of the serialized toolbox item, valid only for the toolbox service held in
        /// lastToolboxService.
        /// </summary>
        private object serializedToolboxItem;
        private IToolboxService lastToolboxService;

        public bool Singleton
        {
            get
            {
                return m_Singleton;
            }
            set
            {
                m_Singleton = value;
            }
        }

        public ComponentDefinition(string typeName, string assemblyName)
        {
            m_TypeName = typeName;
            m_AssemblyName = assemblyName;
        }

        public ComponentDefinition()
        {
        }

        /// <summary>
        /// Clears the previous component so AddReference and SetProperties cannot act on a
        /// component from an earlier run, then records the host.
        /// </summary>
        internal void Initialize(IDesignerHost host)
        {
            m_Component = null;
            m_Host = host;
        }

        [NonSerialized()]
        private Type m_ComponentType;
        /// <summary>
        /// Returns the cached serialized item unless none exists yet or a different toolbox service
        /// is passed. In that case it builds a ToolboxItem for the resolved type and serializes it
        /// with that service. An unresolvable type yields null and nothing is cached, so the work
        /// repeats on the next call.
        /// </summary>
        internal object GetToolboxItem(System.Drawing.Design.IToolboxService toolboxService)
        {
            if (serializedToolboxItem == null || toolboxService != lastToolboxService)
            {
                Type componentType = ComponentType();
                if (componentType == null)
                    return null;
                ToolboxItem toolboxItem = new ToolboxItem(componentType);
                serializedToolboxItem = toolboxService.SerializeToolboxItem(toolboxItem);
                lastToolboxService = toolboxService;
            }

            return serializedToolboxItem;
        }

        /// <summary>
        /// Only for singleton definitions: returns the first component in the host's container
        /// whose full type name contains m_TypeName as a substring, and logs the reuse; otherwise
        /// null.
        /// </summary>
        internal IComponent PreExistingInstance(IDesignerHost host)
        {
            if (!Singleton) return null;
            foreach (IComponent componentExisting in host.Container.Components)
            {
                if (componentExisting.GetType().ToString().Contains(m_TypeName))
                {
                    ContextAgentLogger.LogAction(DesignStringRes.ComponentReused(componentExisting.ToString()));
                    return componentExisting;
                }
            }
            return null;
        }



        /// <summary>
        /// A null result is not cached, so a failed resolution is retried on each call.
        /// </summary>
        internal Type ComponentType()
        {
            if (m_ComponentType == null)
                m_ComponentType = TypeResolver.GetType(m_TypeName, m_AssemblyName);
            return m_ComponentType;
        }

        private ToolboxItem CreateToolboxItem(Type componentType)
        {
            if (componentType.IsSubclassOf(typeof(System.Web.UI.Control)))
                return new System.Web.UI.Design.WebControlToolboxItem(componentType);
            return new ToolboxItem(componentType);
        }

        /// <summary>
        /// The toolbox item's ComponentsCreated event runs OnComponentsCreated, which stores the
        /// new component in m_Component, and that field is returned after ToolPicked. The result
        /// depends on the event being raised during ToolPicked; if it is not, whatever m_Component
        /// held before is returned.
        /// </summary>
        public IComponent CreateComponent(IDesignerHost host)
        {
            IDesigner des = host.GetDesigner(host.RootComponent);
            IToolboxUser tu = (IToolboxUser)des;
            ToolboxItem tb = CreateToolboxItem(ComponentType());
            tb.ComponentsCreated += OnComponentsCreated;
            tu.ToolPicked(tb);
            ContextAgentLogger.LogAction(DesignStringRes.ComponentCreated(ComponentType().ToString()));
            return m_Component;
        }

        /// <summary>
        /// Skips toolbox items: creates the type with its parameterless constructor and appends it
        /// as the last control of the web form document.
        /// </summary>
        public IComponent CreateWebComponent(System.Web.UI.Design.WebFormsRootDesigner designer)
        {
            m_Component = Activator.CreateInstance(ComponentType()) as IComponent;
            designer.AddControlToDocument(m_Component as System.Web.UI.Control, null, System.Web.UI.Design.ControlLocation.Last);
            ContextAgentLogger.LogAction(DesignStringRes.ComponentCreated(ComponentType().ToString()));
            return m_Component;
        }

        /// <summary>
        /// Only the first created component is kept; any others in e.Components are ignored.
        /// </summary>
        void OnComponentsCreated(object sender, System.Drawing.Design.ToolboxComponentsCreatedEventArgs e)
        {
            m_Component = e.Components[0];
        }

        /// <summary>
        /// Adds a project reference to the component type's assembly through the type resolution
        /// service of the component's site; a missing or unsited component is skipped.
        /// </summary>
        internal void AddReference()
        {
            if (m_Component == null || m_Component.Site == null)
                return;

            ITypeResolutionService trs = (ITypeResolutionService)m_Component.Site.GetService(typeof(ITypeResolutionService));
            System.Diagnostics.Debug.Assert(trs != null, "No ITypeResolutionService registered");
            trs.ReferenceAssembly(ComponentType().Assembly.GetName());
        }

        /// <summary>
        /// One PropertyParams is built here and reused for every definition; each
        /// PropertyDefinition overwrites its Property and PropVal before calling its manipulator.
        /// </summary>
        internal void SetProperties(IComponent invokingComponent, string name, string displayName, IDictionary defaultValues)
        {
            if (m_Component == null)
                return;
            PropertyParams propertyParams = new PropertyParams(m_Component, invokingComponent, name, displayName, defaultValues);
            foreach (PropertyDefinition pd in m_PropertyList)
                pd.SetProperty(propertyParams);
        }

        public void AddPropertyDefinition(PropertyDefinition property)
        {
            m_PropertyList.Add(property);
        }
    }//ComponentDefinition
    
    /// <summary>
    /// Holds data needed when defining a new component in meta-creator
    /// </summary>
    [Serializable()]
    public class PropertyDefinition
    {
        private string m_Name;
        private string m_ManipulatorClass; 
        private string m_ManipulatorAssembly;
        private string m_propVal;

        public PropertyDefinition(string name, string propVal, string manipulatorClass, string manipulatorAssembly)
        {
            m_Name = name;
            m_ManipulatorClass = manipulatorClass;
            m_ManipulatorAssembly = manipulatorAssembly;
            m_propVal = propVal;
        }

        public PropertyDefinition()
        {
        }

        /// <summary>
        /// Creates the manipulator through TypeSupport, passing this assembly and the invoking
        /// component's site. Each failure shows a message box and returns null: an exception shows
        /// its message, while an empty class name or an object that is not an AbstractManipulator
        /// shows the not-found message.
        /// </summary>
        AbstractManipulator CreateManipulator(PropertyParams propertyParams)
        {
            AbstractManipulator result = null;
            if (!String.IsNullOrEmpty(m_ManipulatorClass))
            {
                try
                {
                    result = TypeSupport.GetObjectFromType(
                        GetType().Assembly,
                        m_ManipulatorAssembly,
                        m_ManipulatorClass,
                        propertyParams.InvokingComponent.Site) as AbstractManipulator;
                }
                catch (Exception x)
                {
                    MessageBox.Show(DesignStringRes.sErrorManipulatorNotFound(m_ManipulatorAssembly, m_ManipulatorClass, m_Name,x.Message));
                    return null;
                }

            }
            if (result == null)
                MessageBox.Show(DesignStringRes.sManipulatorNotFound(
                                    m_ManipulatorAssembly,
                                    m_ManipulatorClass,
                                    m_Name));
            return result;


        }

        /// <summary>
        /// Creates a new manipulator on each call. The property is found on the owning component by
        /// name, ignoring case; when no property matches, Property is null when the manipulator
        /// runs.
        /// </summary>
        internal void SetProperty(PropertyParams propertyParams)
        {
            AbstractManipulator manipulator = CreateManipulator(propertyParams);
            if (manipulator == null) return;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(propertyParams.OwningComponent);
            propertyParams.Property = properties.Find(m_Name, true);
            propertyParams.PropVal = m_propVal;
            manipulator.SetPropertyValue(propertyParams);
        }
    }//PropertyDefinition
}
