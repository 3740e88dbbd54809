/*
 * Loads a context-creator XML file and fills a CreatorGroup with the tree it describes. Element
 * names are checked level by level: Descriptions, then the element named topnodeName, then
 * MetaCreatorFilter, MetaCreator and Component. A Component's Property and Singleton children fill
 * its ComponentDefinition. Each level reads its display data from a Nodeinfo element after its
 * children are added, and elements with other names are skipped.
 */
using System;
using System.Xml;

namespace Eco.Handles.Design
{
	public sealed class ContextComponentReader
	{
		#region ReadXml

		ContextComponentReader()
		{
		}
		
		/// <summary>
		/// Case-sensitive attribute lookup; a missing attribute gives an empty string, never null.
		/// </summary>
		private static string GetValue(XmlNode node, string attributeName)
		{
			foreach(XmlAttribute attr in node.Attributes)
				if (attr.Name == attributeName)
					return attr.Value;
			return string.Empty;
		}
		
		/// <summary>
		/// A null or empty name throws before any file access. The reader is closed in finally even
		/// when Load throws, and the tree is built only after a successful load.
		/// </summary>
		public static void ReadFromFile(string fileName, CreatorGroup creatorGroup, String topnodeName)
		{
			if(fileName == null || fileName.Length == 0)
                throw new ArgumentNullException("fileName","Filename is empty");
			XmlDocument doc = new XmlDocument();
			XmlTextReader xmlreader = new XmlTextReader(fileName);
			xmlreader.WhitespaceHandling = WhitespaceHandling.None;
			// With no resolver, external resources such as DTDs that the file references are not
			// fetched.
			xmlreader.XmlResolver = null;
            
			try
			{
				doc.Load(xmlreader);
			}
			finally
			{
				xmlreader.Close();
			}
			ReadXml(doc, creatorGroup, topnodeName);
		}

		private static void ReadXml(XmlDocument doc, CreatorGroup creatorGroup, String topnodeName)
		{
			foreach(XmlNode nodesNode in doc.ChildNodes)
				if(nodesNode.Name == "Descriptions")
				{
					foreach(XmlNode nodeNode in nodesNode.ChildNodes)
						if(nodeNode.Name == topnodeName)
							ReadTopNode(nodeNode, creatorGroup);
				}
		}
		
		/// <summary>
		/// The descendant axis searches the whole subtree, so the first Nodeinfo in document order
		/// is used, even one inside a nested child. Returns null when there is none, and
		/// SetNodeInfo ignores null.
		/// </summary>
		private static NodeInfo GetNodeInfo(XmlNode node)
		{
			if(node == null)
				throw new ArgumentNullException("node");
			XmlNode nodeInfo = node.SelectSingleNode("descendant::Nodeinfo");
			if(nodeInfo == null)
				return null;
			NodeInfo ni = new NodeInfo();
			XmlNode iconInfo = nodeInfo.SelectSingleNode("descendant::Icon");
			if(iconInfo != null)
			{
				ni.IconProviderClass = GetValue(iconInfo, "Class");
				ni.IconProviderClassAssembly = GetValue(iconInfo, "Assembly");
				
			}
			XmlNode nameNode = nodeInfo.SelectSingleNode("descendant::Nodename");
			if(nameNode != null)
			{
				ni.Nodename = nameNode.InnerText;
			}
			XmlNode descNode = nodeInfo.SelectSingleNode("descendant::Description");
			if(descNode != null)
			{
				ni.Description = descNode.InnerText;
			}
			return ni;

		}
		
		private static void ReadTopNode(XmlNode node, CreatorGroup creatorGroup)
		{
			foreach(XmlNode setNode in node.ChildNodes)
				if(setNode.Name == "MetaCreatorFilter")
					ReadMetaCreatorType(setNode, creatorGroup);
			creatorGroup.SetNodeInfo(GetNodeInfo(node));
		}
		
		private static void ReadMetaCreatorType(XmlNode node, CreatorGroup creatorGroup)
		{
			// The value attribute is required; elements with the same value merge into one
			// MetaCreatorType.
			string filter = GetValue(node, "value");
			if(filter == null || filter.Length == 0)
                throw new System.ArgumentException(DesignStringRes.sSetsMustHaveNames);
			MetaCreatorType mct = creatorGroup.EnsuredMetaCreatorType(filter);
			ReadMetaCreators(node, mct);
		}

		private static void ReadMetaCreators(XmlNode node, MetaCreatorType metaCreatorType)
		{
			foreach(XmlNode miNode in node.ChildNodes)
			{
				if(miNode.Name == "MetaCreator")
				{
					MetaCreator mi = new MetaCreator(GetValue(miNode, "name"));
					// Only the exact text "true" marks a default; "True" or "1" do not.
					mi.IsDefault= (GetValue(miNode, "default") == "true");
					mi.FilterType = GetValue(miNode, "filtertype");
					mi.FilterAssembly = GetValue(miNode, "filterassembly");
					metaCreatorType.AddMetaCreator(mi);
					ReadMetaCreator(miNode, mi);
				}
			}
			metaCreatorType.SetNodeInfo(GetNodeInfo(node));
		}
		
		private static void ReadMetaCreator(XmlNode node, MetaCreator metaCreator)
		{
			foreach(XmlNode subNode in node.ChildNodes)
			{
				if(subNode.Name == "Component")
				{
					ComponentDefinition cd = new ComponentDefinition(GetValue(subNode, "TypeName"), GetValue(subNode, "AssemblyName"));
					metaCreator.AddComponentDefinition(cd);
					ReadComponent(subNode, cd);		
				}
			}
			metaCreator.SetNodeInfo(GetNodeInfo(node));
		}

		private static void ReadComponent(XmlNode node, ComponentDefinition component)
		{
			foreach(XmlNode subNode in node.ChildNodes)
			{
				if(subNode.Name == "Property")
				{
					String name = GetValue(subNode, "name");
					String manipulatorClass = GetValue(subNode, "manipulatorclass");
					String manipulatorAssembly = GetValue(subNode, "manipulatorassembly");
					String propVal = GetValue(subNode, "propval");
					PropertyDefinition pd = new PropertyDefinition(name, propVal, manipulatorClass, manipulatorAssembly);
					component.AddPropertyDefinition(pd);
				}
                // The mere presence of a Singleton element sets the flag; its content is not read.
                if (subNode.Name == "Singleton")
                    component.Singleton = true;
			}
		}

		#endregion ReadXml

	}
}
