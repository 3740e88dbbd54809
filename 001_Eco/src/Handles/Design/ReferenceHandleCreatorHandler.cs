using Eco.Handles;
using System.ComponentModel.Design;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Offers creators for Widgets in a ReferenceHandle
    /// </summary>
    public class ReferenceHandleCreatorHandler : CreatorHandler
    {
        /// <summary>
        /// location of configuration file
        /// </summary>
        protected override string Filename
        {
            // All creator handlers read the same file and differ only by their top node.
            get { return BinDir + @"\ContextComponents.xml"; }
        }

        /// <summary>
        /// top in xml file to start from
        /// </summary>
        protected override string TopNodename
        {
            get { return "ActionExtenders"; }
        }

        /// <summary>
        /// add extender creator nodes for ReferenceHandles
        /// </summary>
        /// <param name="designerData"></param>
        public override void RefreshCreatorTree(DesignerData designerData)
        {
            // Creators are offered only when the invoking component is a ReferenceHandle; for
            // anything else the tree is left as it is.
            if (designerData.InvokingComponent is ReferenceHandle)
            {
                foreach (MetaCreatorType creator in CreatorGroup.MetaCreatorTypeList)
                {
                    // Each creator gets its own node, so every creator type shows up as a separate
                    // menu entry.
                    CreatorNodeDescriptor descriptor = new CreatorNodeDescriptor();
                    descriptor.MetaCreatorTypeList.Add(creator);
                    CreatorGroup.CreatorDescriptorList.Add(descriptor);
                }
            }
        }
    }
}
