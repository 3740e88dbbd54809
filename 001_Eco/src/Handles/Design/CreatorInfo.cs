/*
 * Models the context-creator tree built from XML: a CreatorGroup holds MetaCreatorTypes keyed by
 * filter text, each MetaCreatorType holds MetaCreators, and each MetaCreator holds the
 * ComponentDefinitions it creates. The shared base keeps a node's display data: a name template, a
 * description, and an icon taken from a type named by class and assembly. Subclasses fill {name}
 * and {descriptorname} placeholders in the template. MetaCreator.CreateComponents does the
 * creation inside a designer transaction, either through the root designer on a click or by
 * drag-and-drop through the active toolbox service.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Text;
using Eco.Support;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Holds data about how to create a node in the context creator tree
	/// </summary>
	public abstract class CreatorInfo
	{
		/// <summary>
		/// Name template; subclass constructors set a placeholder default that SetNodeInfo may
		/// replace.
		/// </summary>
		private string m_Nodename;        
		private string m_IconProviderType;
		private string m_IconProviderAssembly;
		private string m_Description;
		private ToolboxItem m_ToolboxItem;
		
		public string Nodename
		{
			get {return m_Nodename;}
			set {m_Nodename = value;}
		}
        		
		//Override to make nodenames dynamic, i.e. with "{}"
		public virtual string EffectiveNodeName(CreatorNodeDescriptor descriptor)
		{
			return Nodename;
		}
		
		/// <summary>
		/// Copies every field, nulls included: a Nodeinfo without a Nodename element replaces the
		/// constructor's default template with null, which EffectiveNodeName then renders as an
		/// empty string.
		/// </summary>
		public void SetNodeInfo(NodeInfo nodeInfo)
		{
			if(nodeInfo == null)
				return;
			m_IconProviderType = nodeInfo.IconProviderClass;
			m_IconProviderAssembly = nodeInfo.IconProviderClassAssembly;
			Nodename = nodeInfo.Nodename;
			m_Description = nodeInfo.Description;
		}
		
        
		public string Description
		{
			get
			{
				return m_Description;
			}
		}

		private Type BitmapHolderType()
		{
			return TypeResolver.GetType(m_IconProviderType, m_IconProviderAssembly);
		}
		
		//returns null if no icon provider is available
		public Bitmap Bitmap()
		{
			// The icon comes from a ToolboxItem built once for the provider type and cached. If
			// either name is empty or the type cannot be resolved, null is returned and resolution
			// is tried again on the next call.
			if(m_ToolboxItem == null && !String.IsNullOrEmpty(m_IconProviderAssembly) && !String.IsNullOrEmpty(m_IconProviderType))
			{
				Type t = BitmapHolderType();
				if(t != null)
					m_ToolboxItem = new ToolboxItem(t);
			}

			if(m_ToolboxItem != null)
				return m_ToolboxItem.Bitmap;
			else
				return null;
		}
		
		/// <summary>
		/// Joins assembly and type, e.g. assembly "Lib" and type "Lib.Icon" give "Lib:Lib.Icon".
		/// </summary>
		public string BitmapKey
		{
			get
			{
				return String.Format("{0}:{1}",m_IconProviderAssembly,m_IconProviderType);
			}
		}

	}//CreatorInfo

	/// <summary>
	/// Holds data for a group of Meta-creators
	/// </summary>
	public class CreatorGroup : CreatorInfo
	{
		private List<MetaCreatorType> m_MetaCreatorTypeList = new List<MetaCreatorType>();
	    private List<CreatorNodeDescriptor> m_CreatorDescriptorList = new List<CreatorNodeDescriptor>();

	    public CreatorGroup()
		{
		    Nodename = "{descriptorname}";
		}
		
		/// <summary>
		/// Only {descriptorname} is replaced, e.g. the default template with a descriptor named
		/// "Person" yields "Person"; a null descriptor leaves the placeholder text in place.
		/// </summary>
		public override string EffectiveNodeName(CreatorNodeDescriptor descriptor)
		{
			StringBuilder effectiveName = new StringBuilder(Nodename);
			if (descriptor != null)
				effectiveName.Replace("{descriptorname}", descriptor.Name);
			return effectiveName.ToString();
		}
		
		public List<MetaCreatorType> MetaCreatorTypeList
		{
			get
			{
				return m_MetaCreatorTypeList;
			}
		}
		
		/// <summary>
		/// Linear search with ordinal, case-sensitive equality; null when no type has that filter.
		/// </summary>
		public MetaCreatorType GetMetaCreatorTypeByFilter(string filter)
		{
			foreach(MetaCreatorType metaCreatorType in MetaCreatorTypeList)
				if(metaCreatorType.Filter == filter)
					return metaCreatorType;
			return null;
		}
		
		/// <summary>
		/// Get-or-add, so repeated filters share one MetaCreatorType and the list keeps first-seen
		/// order.
		/// </summary>
		public MetaCreatorType EnsuredMetaCreatorType(String filter)
		{
			MetaCreatorType mct = GetMetaCreatorTypeByFilter(filter);
			if(mct == null)
			{
				mct = new MetaCreatorType(filter);
				MetaCreatorTypeList.Add(mct);
			}
			return mct;
		}

	    public List<CreatorNodeDescriptor> CreatorDescriptorList
	    {
	        get
	        {
	            return m_CreatorDescriptorList;
	        }
	    }
	}//CreatorGroup

	/// <summary>
	/// Holds information about how to create a list of MetaCreators
	/// </summary>
	public class MetaCreatorType : CreatorInfo
	{
		private List<MetaCreator> m_MetaCreatorList = new List<MetaCreator>();
		private string m_Filter;
		
		/// <summary>
		/// {name} becomes the filter, then {descriptorname} the descriptor name; e.g. template
		/// "{name} of {descriptorname}", filter "Handles" and descriptor "Person" give "Handles of
		/// Person".
		/// </summary>
		public override string EffectiveNodeName(CreatorNodeDescriptor descriptor)
		{
			StringBuilder effectiveName = new StringBuilder(Nodename);
			effectiveName.Replace("{name}",Filter);
			if (descriptor != null)
				effectiveName.Replace("{descriptorname}", descriptor.Name);
			return effectiveName.ToString();
		}
		
		public MetaCreatorType(String filter)
		{
			m_Filter = filter;
		    Nodename = "{descriptorname}";
		}

		public string Filter
		{
			get
			{
				return m_Filter;
			}
		}

		/// <summary>
		/// The first MetaCreator flagged as default; otherwise the first one added; null when the
		/// list is empty.
		/// </summary>
		public MetaCreator DefaultMetaCreator
		{
			get
			{
				foreach(MetaCreator mc in m_MetaCreatorList)
					if(mc.IsDefault)
						return mc;
				if(m_MetaCreatorList.Count > 0)
					return m_MetaCreatorList[0];
				else
					return null;
			}
		}

		/// <summary>
		/// Null entries are dropped, so the indexer and DefaultMetaCreator never return them as
		/// list members.
		/// </summary>
		public void AddMetaCreator(MetaCreator metaCreator)
		{
			if(metaCreator == null)
				return;
		
			m_MetaCreatorList.Add(metaCreator);
		}
		
		public int Count
		{
			get
			{
				return m_MetaCreatorList.Count;
			}
		}
		
		public MetaCreator this[int index]
		{
			get
			{
				return m_MetaCreatorList[index];
			}
		}
	}
	
	/// <summary>
	/// Holds all the data to create a single meta component
	/// </summary>
	public class MetaCreator : CreatorInfo
	{
		private List<ComponentDefinition> m_ComponentDefinitions = new List<ComponentDefinition>();
		private string m_Name;
		private bool m_IsDefault;
		private string m_FilterType;
		private string m_FilterAssembly;
		
		public string FilterType
		{
			get {return m_FilterType;}
			set {m_FilterType = value;}
		}

		public string FilterAssembly
		{
			get {return m_FilterAssembly;}
			set {m_FilterAssembly = value;}
		}
		
		/// <summary>
		/// FilterType and FilterAssembly must both be non-empty or there is no filter. A new object
		/// is created on each call through TypeSupport with the given site, and anything that is
		/// not an IComponentSetFilter becomes null.
		/// </summary>
		IComponentSetFilter Filter(System.ComponentModel.ISite site)
		{
			if(String.IsNullOrEmpty(FilterType) || String.IsNullOrEmpty(FilterAssembly))
				return null;
			return TypeSupport.GetObjectFromType(GetType().Assembly,FilterAssembly, FilterType, site) as IComponentSetFilter;
		}
		
		/// <summary>
		/// Defaults to allowing. No filter, a failure to create it, an exception from Allow, or a
		/// null invokingComponent (whose Site access throws) all return true. Only a filter whose
		/// Allow returns false excludes the creator.
		/// </summary>
		public bool CheckFilter(System.ComponentModel.IComponent invokingComponent)
		{
			try
			{
				IComponentSetFilter f = Filter(invokingComponent.Site);
				if(f == null)
					return true;
				return f.Allow(invokingComponent);
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine(String.Format("Couldn't create (or maybe check) filter {0}: {1}", FilterType, e.Message));
				return true;
			}
		}

		/// <summary>
		/// Same substitution as MetaCreatorType, but {name} is this creator's Name; with the
		/// default template, a creator named "Grid" shows as "Grid".
		/// </summary>
		public override string EffectiveNodeName(CreatorNodeDescriptor descriptor)
		{
			StringBuilder effectiveName = new StringBuilder(Nodename);
			effectiveName.Replace("{name}",Name);
			if (descriptor != null)
				effectiveName.Replace("{descriptorname}", descriptor.Name);
			return effectiveName.ToString();
		}

		public MetaCreator(string name)
		{
			m_Name = name;
		    Nodename = "{name}";
		}
		
		public bool IsDefault
		{
			get
			{
				return m_IsDefault;
			}
			set
			{
				m_IsDefault = value;
			}
		}

		internal List<ComponentDefinition> ComponentDefinitions
		{
			get
			{
				return m_ComponentDefinitions;
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public void AddComponentDefinition(ComponentDefinition componentDefinition)
		{
			m_ComponentDefinitions.Add(componentDefinition);
		}
        
		/// <summary>
		/// Creates this creator's components for the requesting descriptor inside one designer
		/// transaction, with change notifications on the host container before and after. On a
		/// click, a web forms root designer builds the web components directly, an IToolboxUser
		/// gets a ContextAgentToolboxItem through ToolPicked, and other designers get nothing. On a
		/// drag, the same kind of item is serialized with the active designer's toolbox service and
		/// a copy drag-and-drop starts from a temporary Control.
		/// </summary>
		internal void CreateComponents(DesignerData designerData, CreatorNodeDescriptor requestingDescriptor, CreateMode createMode)
		{
			//Just in case
			if (designerData == null)
				throw new ArgumentNullException("designerData");
			if (requestingDescriptor == null)
				throw new ArgumentNullException("requestingDescriptor");

			System.ComponentModel.IContainer cont = designerData.Host.Container;
            // If an exception leaves the using block before Commit, disposing the transaction
            // cancels it.
            System.ComponentModel.Design.DesignerTransaction dt = designerData.Host.CreateTransaction(DesignStringRes.sElementHandleDesignerTransactionName);
			using(dt)
			{
				designerData.ChangeService.OnComponentChanging(cont, null);
				if(createMode == CreateMode.Clicked)
				{
					System.ComponentModel.Design.IDesigner des = designerData.Host.GetDesigner(designerData.Host.RootComponent);
					if(des is System.Web.UI.Design.WebFormsRootDesigner)
					{
						ContextAgentWebToolboxItem tb = new ContextAgentWebToolboxItem(m_ComponentDefinitions, designerData.InvokingComponent, 
							requestingDescriptor.Name, requestingDescriptor.DisplayName, createMode);
						System.Web.UI.Design.WebFormsRootDesigner root = des as System.Web.UI.Design.WebFormsRootDesigner;
						IDictionary compDefs = new Dictionary<string,object>();
						tb.CreateWebComponents(root, designerData.Host, compDefs);

					}
					else if(des is System.Drawing.Design.IToolboxUser)
					{
						ToolboxItem tb = new ContextAgentToolboxItem(m_ComponentDefinitions, designerData.InvokingComponent,
							requestingDescriptor.Name, requestingDescriptor.DisplayName, createMode);
						System.Drawing.Design.IToolboxUser tu = des as System.Drawing.Design.IToolboxUser;
						if(tu != null)
							tu.ToolPicked(tb);
					}
				}
				else
				{
					ToolboxItem tb = new ContextAgentToolboxItem(m_ComponentDefinitions, designerData.InvokingComponent,
						requestingDescriptor.Name, requestingDescriptor.DisplayName, createMode);


                    //Get Toolboxservice active for CurrentDesigner                
                    System.ComponentModel.Design.IDesignerEventService des = (System.ComponentModel.Design.IDesignerEventService) designerData.Host.GetService(typeof(System.ComponentModel.Design.IDesignerEventService));
                    System.ComponentModel.Design.IDesignerHost currentDesigner = null;
                    if (des != null)
                        currentDesigner = des.ActiveDesigner;
                    System.Drawing.Design.IToolboxService toolboxService = (System.Drawing.Design.IToolboxService) currentDesigner.GetService(typeof(System.Drawing.Design.IToolboxService));
                    
                    Control test = new Control();

                 
                    // DragDrop of item on currenttoolbox necessary for VS 2013 and later
                    try
                    { 
                        test.DoDragDrop(toolboxService.SerializeToolboxItem(tb), DragDropEffects.Copy);                
                    }
                    catch { }
				}
				designerData.ChangeService.OnComponentChanged(cont, null, null, null);
				
				dt.Commit();
			}
			// After the transaction, TopLocation grows by the root control's height, or by 130
			// when the root is not a Control, and the invoking component is selected again.
			int heightToAdd = 130;
			if(designerData.Host.RootComponent is Control)
				heightToAdd = ((Control)designerData.Host.RootComponent).Height;
			TopLocation.IncreaseVal(heightToAdd);
			designerData.SelectInvokingComponent();

		}
	}//MetaCreator
}//namespace
