#region

using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Eco.Ide;

#endregion

namespace Eco.Handles.Design
{
    /// <summary>
    /// The Eco creator management class. Picks up the context change events and
    /// displays the available creators for the current designer in the context form.
    /// </summary>
    public sealed class CreatorManager
    {
        /// <summary>
        /// The list of <see cref="CreatorHandler"/>s under consideration.
        /// </summary>
        /// <remarks>
        /// All handlers in this list will be populated and displayed whenever Eco
        /// has changed content on the current designer.  
        /// </remarks>
        public static List<CreatorHandler> CreatorHandlerList
        {
            // The list is static and shared by every CreatorManager instance; handlers added here
            // are refreshed on each relevant context event.
            get { return m_CreatorHandlerList; }
        }
    

        // The list of creators in use.
        private List<CreatorNodeDescriptor> m_CreatorNodeDescriptors = new List<CreatorNodeDescriptor>();
        private static List<CreatorHandler> m_CreatorHandlerList = new List<CreatorHandler>();



        #region Public methods.

        /// <summary>
        /// Initializes a newly created instance of the <see cref="CreatorManager"/> class.
        /// </summary>
        public CreatorManager()
        {
            // Enable Eco context awareness...
            ContextController.Instance.ContextEvent += OnChange;
            
            // Reset the TopLocation during all runs.
            TopLocation.Reset();
        }

        #endregion


        #region Utility method for handling the general tree structure.

        /// <summary>
        /// Returns true for a meta creator with no component definitions, since the loop then never
        /// runs.
        /// </summary>
        private bool AllComponentsSupported(IToolboxService toolboxService, IDesignerHost host, MetaCreator metaCreator)
        {
            // null in = false out.
            if (toolboxService == null || host == null)
            {
                return false;
            }

            // At least for now, all components in the list must be supported.
            foreach (ComponentDefinition definition in metaCreator.ComponentDefinitions)
            {
                // Good enough when non-null and supported in the current context.
                object toolboxItem = definition.GetToolboxItem(toolboxService);
                // A single unsupported or missing toolbox item rejects the whole creator, so
                // partial creators never appear in the tree.
                if (toolboxItem == null || !toolboxService.IsSupported(toolboxItem, host))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Returns null when no groups are given; otherwise a root whose children are only the
        /// groups that kept at least one supported creator.
        /// </summary>
        private ContextAgentTreeNode CreateNodeStructure(List<CreatorGroup> rootNodes, DesignerData designerData)
        {
            // No point in creating a truckload of empty nodes...
            if (rootNodes.Count == 0)
            {
                return null;
            }

            // Create a standard root node for this toolbox item option.
            ContextAgentTreeNode root = new CreatorContextNode(null, null);

            // Root nodes get consecutive sort orders, starting at 20.
            int iRootNodeCount = 20;

            // Groups are numbered in list order, so three groups get sort orders 20, 21 and 22,
            // even when an earlier one is later removed as empty.
            foreach (CreatorGroup rootNode in rootNodes)
            {
                // Empty node - no purpose.
                if (rootNode.CreatorDescriptorList.Count == 0)
                {
                    continue;
                }

                // Every descriptor must support the current host and toolboxService.
                IDesignerHost host = designerData.Host;
                // Host is dereferenced here, so designerData must carry a non-null host whenever
                // rootNodes holds a non-empty group.
                IToolboxService toolboxService = (IToolboxService)host.GetService(typeof(IToolboxService));


                // Fold the root items in order of SortOrder/Text.
                CreatorContextNode creatorContextRoot = new CreatorContextNode(rootNode, null);
                creatorContextRoot.SortOrder = iRootNodeCount++;
                root.Nodes.Add(creatorContextRoot);

                foreach (CreatorNodeDescriptor descriptor in rootNode.CreatorDescriptorList)
                {
                    // Not supported - skip it...
                    if (!AllComponentsSupported(toolboxService, host, descriptor.MetaCreatorType.DefaultMetaCreator))
                    {
                        continue;
                    }
                    // Exclude from designer 
                    if (!descriptor.MetaCreatorType.DefaultMetaCreator.CheckFilter(designerData.InvokingComponent))
                    {
                        continue;
                    }

                    // Add this item in order to display the default type.
                    CreatorContextNode creatorContextNode = new CreatorContextNode(descriptor.MetaCreatorType, descriptor);
                    creatorContextRoot.Nodes.Add(creatorContextNode);


                    // Add all secondary types hanging of this node.
                    List<MetaCreator> metaCreatorList = descriptor.MetaCreatorList();
                    // Secondary nodes are added only when there are at least two meta creators; a
                    // single entry is already shown by the default node.
                    if (metaCreatorList.Count > 1)
                    {
                        // This loop may include the default meta creator again as a child if it
                        // appears in the list.
                        foreach (MetaCreator metaCreatorType in metaCreatorList)
                        {
                            // Not supported - skip it...
                            if (!AllComponentsSupported(toolboxService, host, metaCreatorType))
                            {
                                continue;
                            }
                            // Exclude from designer 
                            if (!metaCreatorType.CheckFilter(designerData.InvokingComponent))
                            {
                                continue;
                            }
                            CreatorContextNode creatorContextNodeCasted = new CreatorContextNode(metaCreatorType, descriptor);
                            creatorContextNode.Nodes.Add(creatorContextNodeCasted);
                        }
                    }
                }

                // Remove empty roots from the tree.
                if (creatorContextRoot.Nodes.Count == 0)
                {
                    // Removal happens after the children are built, because support and filter
                    // checks can reject every descriptor in a group.
                    root.Nodes.Remove(creatorContextRoot);
                }
            }

            // Tie this together...
            root.DesignerData = designerData;

            return root;
        }

        #endregion


        


        #region Events...

        /// <summary>
        /// Handle the OnContextEvent event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Change event arguments.</param>
        private void OnChange(object sender, ChangeEventArgs e)
        {
			// The reset runs before the relevance check below, so a designer change always resets
			// TopLocation even though the same event is also processed further.
			if ( (e.DispatchedEvents & DispatchEvent.DesignerChanged) == DispatchEvent.DesignerChanged)
			{
				TopLocation.Reset();
			}
            // If an unimplemented, or irrelevant event, skip it.
            if ((e.DispatchedEvents & ( DispatchEvent.SelectionChanged | DispatchEvent.ComponentChanged | DispatchEvent.DesignerChanged | DispatchEvent.ProjectRecompiled ) ) == 0)
            {
                return;
            }

            // If no host - no root node is provided...
            if (e.Host == null)
            {
                // Clearing the descriptors and the selection context keeps stale creators from a
                // closed designer out of view.
                PopulateCreators(null);
                e.Form.ClearInfo(Context.Selection, typeof(CreatorContextNode));
            }

            else
            {
                DesignerData data = new DesignerData(e.Host);
                // Handlers must refresh their creator trees before their CreatorGroup is read
                // below, or the groups would describe the previous designer.
                PopulateCreators(data);

                List<CreatorGroup> creatorGroupList = new List<CreatorGroup>();

                foreach (CreatorHandler creatorHandler in CreatorHandlerList)
                    creatorGroupList.Add(creatorHandler.CreatorGroup);

                // The root may be null when CreatorHandlerList is empty.
                e.Form.AddRootNodes(Context.Selection,CreateNodeStructure(creatorGroupList, data));
            }
        }


        /// <summary>
        /// Re-read all creators from XML files.
        /// </summary>
        public static void RereadXml()
        {
            // Only rereads the handlers; the displayed tree is rebuilt on the next context event.
            foreach (CreatorHandler creatorHandler in CreatorHandlerList)
            {
                creatorHandler.ReadFromXml();
            }
        }
        #endregion


        // Be nice and populate currents.
        private void PopulateCreators(DesignerData designerData)
        {
            // Clean up...
            m_CreatorNodeDescriptors.Clear();

            // Without designer data there is no need to go any further...
            if (designerData == null)
            {
                return;
            }

            // Refresh the creator tree of every handler.
            foreach( CreatorHandler creatorHandler in CreatorHandlerList )
            {
                // Clear runs before RefreshCreatorTree so each refresh starts from an empty tree.
                creatorHandler.Clear();
				creatorHandler.RefreshCreatorTree(designerData);
            }
        }
    }

}
