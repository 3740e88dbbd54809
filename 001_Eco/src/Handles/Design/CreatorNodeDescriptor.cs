/*
 * Represents one entry in the creator tree, tied to one or more MetaCreatorTypes, and takes its
 * name and description from the first of them. Invoke and DragInvoke map a clicked or dragged tree
 * item to a MetaCreator and run its CreateComponents with the ContextController disabled.
 */
using System;
using System.Collections.Generic;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Represent a node in the context creator dialog (tree)
	/// </summary>
	public class CreatorNodeDescriptor
	{
		private List<MetaCreatorType> m_MetaCreatorTypeList = new List<MetaCreatorType>();
		private string m_ToolTip;

		/// <summary>
		/// Flattens the MetaCreators of every type, in type order and then creator order.
		/// </summary>
		public List<MetaCreator> MetaCreatorList()
		{
			List<MetaCreator> list = new List<MetaCreator>();
			
			foreach(MetaCreatorType mct in this.MetaCreatorTypeList)
			{
				for(int i=0; i < mct.Count; i++)
				{
					list.Add(mct[i]);
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// A MetaCreatorType maps to its default creator. Any other CreatorInfo is matched with
		/// Equals against this descriptor's creators, so a CreatorGroup or a creator not held here
		/// yields null and the invoke does nothing.
		/// </summary>
		private MetaCreator GetMetaCreator(CreatorInfo creatorInfo)
		{
			if(creatorInfo is MetaCreatorType)
				return ((MetaCreatorType)creatorInfo).DefaultMetaCreator;
			else
			{
				foreach(MetaCreatorType mct in this.MetaCreatorTypeList)
				{
					for(int i=0; i < mct.Count; i++)
					{
						if(creatorInfo.Equals(mct[i]))
						{							
							return mct[i];
						}
					}
				}
				return null;
			}
		}
		
		public void Invoke(CreatorInfo creatorInfo, DesignerData designerData)
		{
            MetaCreator mi = GetMetaCreator(creatorInfo);

			if(mi != null)
			{
                // prevent other context menu's to be invoked as long as this menu still is in action
                ContextController.Instance.Enabled = false;
                try
                {
				    mi.CreateComponents(designerData, this, CreateMode.Clicked);
                }
                finally
                {
                    // Re-enabled in finally so a failed creation does not leave context menus
                    // disabled.
                    ContextController.Instance.Enabled = true;
                }
			}
		}


		public void DragInvoke(CreatorInfo creatorInfo, DesignerData designerData)
		{
			MetaCreator mi = GetMetaCreator(creatorInfo);

			if(mi != null)
			{
                // prevent other context menu's to be invoked as long as this menu still is in action
                ContextController.Instance.Enabled = false;
                try
                {
                    mi.CreateComponents(designerData, this, CreateMode.Dragged);
                }
                finally
                {
                    ContextController.Instance.Enabled = true;
                }
			}
		}

		public List<MetaCreatorType> MetaCreatorTypeList
		{
			get
			{
				return m_MetaCreatorTypeList;
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}

		public virtual string Name
		{
			get
			{
				return this.MetaCreatorType.Filter;
			}
		}

		public virtual string DisplayName
		{
			get
			{
				return Name;
			}
		}

		public virtual string Description
		{
			get
			{
				return this.MetaCreatorType.Description;
			}
		}

		public string ToolTip
		{
			get
			{
				return m_ToolTip;
			}
			set
			{
				m_ToolTip = value;
			}
		}

		/// <summary>
		/// Needs at least one entry; an empty list makes this, and Name and Description with it,
		/// throw ArgumentOutOfRangeException.
		/// </summary>
		public MetaCreatorType MetaCreatorType
		{
			get {return MetaCreatorTypeList[0];}
		}

	}
}
