using System;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Windows.Forms; 
using Eco.Ide;  


namespace Eco.Handles.Design
{
	/// <summary>
	/// Abstract class for a Creator Handler. See the top node of the XML file
	/// </summary>
	public abstract class CreatorHandler
	{
        //List of nodedescriptors and metacreators
		private CreatorGroup m_CreatorGroup;

		//Nodename of the top node defining all creators
		protected abstract String TopNodename
		{
			get;
		}
		
		protected abstract String Filename
		{
			get;
		}
		
		public abstract void RefreshCreatorTree(DesignerData designerData);
        
		public CreatorGroup CreatorGroup
		{
			get
			{
				return m_CreatorGroup;
			}
		}

		protected string BinDir
		{
			get
			{
                IIdeService ideService = EcoIdeIntegration.GetService(typeof(IIdeService)) as IIdeService;
                // Empty when the IDE service is unavailable.
                if (ideService != null)
                    return ideService.GetEcoConfigDir();
                else
                    return "";
      		}
		}

		/// <summary>	/// Creates a new CreatorHandler and immediately reads data from XML file	/// </summary>
		public CreatorHandler()
		{
			// Calls abstract members from the constructor, so subclasses must supply TopNodename
			// and Filename without relying on their own constructor having run.
			ReadFromXml();
		}

		/// <summary>		/// Reads data from xml file and builds a 'tree' of creator instances [CreatorGroup to MetaCreator to ComponentDefinition]		/// </summary>
		public void ReadFromXml()
		{
            // A fresh group replaces the old one, so a reread drops earlier creators. A missing
            // file leaves the group empty.
            m_CreatorGroup = new CreatorGroup();
			// The top node name becomes the group's node name unless a Nodeinfo element in the XML
			// overrides it.
			this.CreatorGroup.Nodename = TopNodename;
            //Read from the XML file
			if(File.Exists(Filename))
                ContextComponentReader.ReadFromFile(Filename, this.CreatorGroup, TopNodename);
		}

		/// <summary>
		/// Clears all collections in the CreatorGroup
		/// </summary>
		public void Clear()
		{
			// Only the descriptors are cleared, and the meta-creator types stay.
			this.CreatorGroup.CreatorDescriptorList.Clear();
		}
	}	
}
