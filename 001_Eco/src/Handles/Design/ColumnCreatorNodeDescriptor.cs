using System.ComponentModel;

namespace Eco.Handles.Design
{
    /// <summary>
    /// descibes a menunode to create widget columns for a databound grid
    /// </summary>
    public class ColumnCreatorNodeDescriptor : CreatorNodeDescriptor
    {
        /// <summary>
        /// the property we want to widgetize
        /// </summary>
        private PropertyDescriptor m_Property;
        /// <summary>
        /// make a node for a PropertyDescriptor
        /// </summary>
        /// <param name="property"></param>
        public ColumnCreatorNodeDescriptor(PropertyDescriptor property)
        {
            m_Property = property;
        }

        /// <summary>
        /// name of node
        /// </summary>
        public override string Name
        {
            get
            {
                // The node name and display name come straight from the wrapped property.
                return m_Property.Name;
            }
        }
        public override string DisplayName
        {
            get { return m_Property.DisplayName; }
        }
    }
}
