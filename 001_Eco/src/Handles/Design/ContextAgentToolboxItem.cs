using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Toolbox item that creates a group of components from definitions, reusing ones already on
	/// the design surface, then sets their properties and wires references.
	/// </summary>
	public class ContextAgentToolboxItem : ToolboxItem
	{
		private string m_Name;
		private string m_DisplayName;
		private CreateMode m_CreateMode;
		private IComponent m_InvokingComponent;
		private List<ComponentDefinition> m_ComponentDefinitions = new List<ComponentDefinition>();

		/// <summary>
		/// Accumulates across calls and is never cleared, so using the same item again returns
		/// earlier components as well.
		/// </summary>
		private List<IComponent> createdComponents = new List<IComponent>();

		#region Constructor

		/// <summary>
		/// Creates a new instance of <see cref="ContextAgentToolboxItem"/>.
		/// </summary>
		public ContextAgentToolboxItem(List<ComponentDefinition> components, IComponent invokingComponent, string name, string displayName, CreateMode createMode)
		{
			m_ComponentDefinitions = components;
			m_InvokingComponent = invokingComponent;
			m_Name = name;
			m_DisplayName = displayName;
			m_CreateMode = createMode;
		}

		/// <summary>
		/// Deserialization constructor for the <see cref="ToolboxItem"/> class. A
		/// toolbox item implementation is responsible for providing its own serialization
		/// support. The base <see cref="ToolboxItem"/> supports copy paste and drag and drop via
		/// serialization. To implement a serialization constructor for your derived
		/// implementation, call the base class constructor
		/// <see cref="ToolboxItem(SerializationInfo, StreamingContext)"/>
		/// </summary>
		protected ContextAgentToolboxItem(SerializationInfo info, StreamingContext context)
		{
			Deserialize(info, context);
		}

		#endregion

		private void DoCreateComponents(IDesignerHost host)
		{
			foreach (ComponentDefinition compDef in m_ComponentDefinitions)
			{
				// An existing matching instance is reused instead of creating a duplicate;
				// definitions yielding null are skipped.
				IComponent component = compDef.PreExistingInstance(host);
				if (component == null)
					component = compDef.CreateComponent(host);
				if(component != null)
					createdComponents.Add(component);
			}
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
			// Definitions must be initialised with the host before any instance is looked up or
			// created.
			InitializeDefinitions(host);
			createdComponents.Clear();
			DoCreateComponents(host);
			return createdComponents.ToArray();
		}

		protected override IComponent[] CreateComponentsCore(
			IDesignerHost host, IDictionary defaultValues)
		{
			// The caller's dictionary is changed in place; Location is only filled in when the
			// drop did not supply one.
			if (!defaultValues.Contains("Location"))
				defaultValues.Add("Location", 
					TopLocation.Location);

			// Add throws if "CreateMode" is already present, so the dictionary passed in must not
			// contain that key.
			defaultValues.Add("CreateMode", m_CreateMode);

			// The base call reaches the single-argument overload, so components are created before
			// their properties are set.
			IComponent[] returnBase = base.CreateComponentsCore(host,defaultValues);

			SetProperties(defaultValues);
			
			// References are added last, after every component exists and has its properties set.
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
