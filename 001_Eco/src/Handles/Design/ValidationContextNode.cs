using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;




namespace Eco.Handles.Design
{
	/// <summary>
	/// Abstract superclass for validation nodes
	/// </summary>
	public abstract class ValidationContextNode : ContextAgentTreeNode
    {
        private Object m_Owner;
        private String m_Description;

        /// <summary>
        /// Helper variable to quickly test compatibility with designer and grab Icons for the XML structure.
        /// </summary>
        protected ToolboxItem m_ToolboxItem;


        /// <summary>
        /// Abstract method that takes care of defining and setting up this node (protected).
        /// </summary>
        protected abstract void EnsureToolboxItem();
        #region "Nested constructors".


        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationContextNode"/> class.
        /// </summary>
        /// <param name="description">Text that will be displayed in the node.</param>
        /// <param name="bitmapHolder">Type that could be a descendant of any toolboxItem (ToolboxItem or exetended with .ComponentCreator).</param>
        public ValidationContextNode(String description, Type bitmapHolder)
            : this(bitmapHolder, description)
        {
            // The base constructor runs first with the type as owner, so Component is null and
            // Text falls back to the description.
            m_ToolboxItem = new ToolboxItem( bitmapHolder );
        }

        /// <summary>
        /// Empty rather than null so ToolTip has a value when no tooltip constructor is used.
        /// </summary>
        private String m_Tooltip = String.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationContextNode"/> class.
        /// </summary>
        /// <param name="owner">A component that somehow means something to this node.</param>
        /// <param name="description">Text that will be displayed in the node.</param>
        public ValidationContextNode(Object owner, String description)
        {
            // 5 places validation nodes before creator nodes, whose default is 20, if lower orders
            // sort first.
            SortOrder = 5;
            m_Owner = owner;
            m_Description = description;

            // Sited components are shown by their component name instead of the description.
            if (Component != null && Component.Site != null)
            {
                Text = ContextAgentLogger.ComponentName(Component);
            }
            else
            {
                Text = description;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationContextNode"/> class.
        /// </summary>
        /// <param name="owner">A component that somehow means something to this node.</param>
        /// <param name="description">Text that will be displayed in the node.</param>
        /// <param name="tooltip">The tooltip that will be displayed when hovering over the node.</param>
        public ValidationContextNode(Object owner, String description, String tooltip)
            : this(owner, description)
        {
            m_Tooltip = tooltip;
        }
        #endregion



        #region Exposures...
		
		/// <summary>
		/// The "owner" attribute set during construction. If it implements 
		/// System.ComponentModel.IComponent this is returned by <see cref="Component"/>.
		/// </summary>
		protected object Owner
        {
            get { return m_Owner; }
        }


		/// <summary>
		/// The Component "owning" this node in the designer, if there is one.
		/// </summary>
		public IComponent Component
        {
            get
            {

                // Null when the owner is a Type or any other non-component object.
                return Owner as IComponent;
            }
        }


		/// <summary>
		/// The Node's descriptive text (exposed as a scriptable property).
		/// Not to be confused with Text, since that exposes the node's text property.
		/// </summary>
		public override string Description
        {
            get { return m_Description; }
        }


		/// <summary>
		/// The node's designtime tooltip.
		/// </summary>
		public override string ToolTip
        {
            get { return m_Tooltip; }

            set { m_Tooltip = value; }
        }


		/// <summary>
		/// Get the bitmap that will appear in the designtime viewer.
		/// </summary>
		/// <returns>Bitmap representation of the validation.</returns>
		protected override System.Drawing.Bitmap Bitmap()
        {
            // Subclasses may create the toolbox item lazily here, so it is ensured before every
            // bitmap read.
            EnsureToolboxItem();
            if (m_ToolboxItem != null)
            {
                return m_ToolboxItem.Bitmap;
            }
            return null;
        }
        #endregion

    }
}
