using System.ComponentModel;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Creates Widgets for datagrid columns
    /// </summary>
    public class ColumnWidgetsCreatorHandler : CreatorHandler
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
            get { return "ContextComponents"; }
        }
        /// <summary>
        /// for each property in the grids datasource we post this as a widget creator category
        /// </summary>
        /// <param name="designerData"></param>
        public override void RefreshCreatorTree(DesignerData designerData)
        {
            ITypedList tList = designerData.InvokingComponent as ITypedList;
            if (tList == null) return;
            // Passing null asks for the properties of the list's top-level items.
            PropertyDescriptorCollection properties = tList.GetItemProperties(null);
            foreach (PropertyDescriptor propDescriptor in properties)
            {
                // use a generic widget
                MetaCreatorType creator = CreatorGroup.GetMetaCreatorTypeByFilter("stringrepresentation");
                CreatorNodeDescriptor descriptor = new ColumnCreatorNodeDescriptor(propDescriptor);
                descriptor.MetaCreatorTypeList.Add(creator);
                // Only columns typed exactly as bool also get a checkbox creator; a nullable bool
                // does not.
                if (propDescriptor.PropertyType == typeof(bool))
                    descriptor.MetaCreatorTypeList.Add(CreatorGroup.GetMetaCreatorTypeByFilter("Checkbox"));
                descriptor.ToolTip = propDescriptor.PropertyType.ToString();
                CreatorGroup.CreatorDescriptorList.Add(descriptor);
            }
        }
    }
}
