using System.Windows.Forms;
using Eco.Handles;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Creates Handles for attachment to Forms
    /// </summary>
    public class FormCreatorHandler : CreatorHandler
    {
        /// <summary>
        /// location of configuration file
        /// </summary>
        protected override string Filename
        {
            get { return BinDir + @"\ContextComponents.xml"; }
        }

        /// <summary>
        /// top in xml file to start from
        /// </summary>
        protected override string TopNodename
        {
            get { return "referenceHandles"; }
        }

        /// <summary>
        /// add a creator node for a ReferenceHandle
        /// </summary>
        /// <param name="designerData"></param>
        public override void RefreshCreatorTree(DesignerData designerData)
        {
            // ReferenceHandle creators are offered only on a Form.
            if (!(designerData.InvokingComponent is Form))
                return;
            // A single unnamed node offers the ReferenceHandle creator.
            MetaCreatorType creator = CreatorGroup.GetMetaCreatorTypeByFilter("ReferenceHandle");
            CreatorNodeDescriptor nodeDescriptor = new CreatorNodeDescriptor();
            nodeDescriptor.MetaCreatorTypeList.Add(creator);
            CreatorGroup.CreatorDescriptorList.Add(nodeDescriptor);
        }
    }
}
