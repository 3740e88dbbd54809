#region Using

using System;
using System.Drawing;

#endregion


namespace Eco.Handles.Design
{
    /// <summary>
    /// This class projects Creator functionality into an Eco context aware node.
    /// </summary>
    public class CreatorContextNode : ContextAgentTreeNode
    {
        private CreatorNodeDescriptor m_Descriptor;
        private CreatorInfo m_CreatorInfo;
		/// <summary>
		/// Node descriptor
		/// </summary>
		protected CreatorNodeDescriptor Descriptor
        {
            get { return m_Descriptor; }
        }

        /// <summary>
        /// Creator info node
        /// </summary>
		protected CreatorInfo CreatorInfo
        {
            get { return m_CreatorInfo; }
        }
        /// <summary>
        /// Initializes a new <see cref="CreatorContextNode"/>.
        /// </summary>
        /// <param name="node">Creator info.</param>
        /// <param name="descriptor">Node descriptor.</param>
        public CreatorContextNode(CreatorInfo node, CreatorNodeDescriptor descriptor)
        {
            // 20 is the default; CreatorManager overwrites it for group roots.
            SortOrder = 20;
            m_CreatorInfo = node;
            m_Descriptor = descriptor;
			// With a null node the Text is left unset, as for the invisible root CreatorManager
			// builds.
			if (node!= null)
                Text = node.EffectiveNodeName(m_Descriptor);
        }


		/// <summary>
		/// ToolTip.
		/// </summary>
		public override string ToolTip
        {
            get { return Descriptor != null ? Descriptor.ToolTip : string.Empty; }
        }


		/// <summary>
		/// Description.
		/// </summary>
		public override string Description
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // CreatorInfo's description takes precedence over the descriptor's; the descriptor
                // is used only when there is no CreatorInfo.
                if(CreatorInfo!=null)
                    sb.Append(CreatorInfo.Description);
				else if( Descriptor != null )
					sb.Append(Descriptor.Description);
                // The {descriptor} placeholder is filled even when the text came from the
                // descriptor itself.
                if(Descriptor!=null)
                    sb.Replace("{descriptor}", Descriptor.DisplayName);
                return sb.ToString();
            }
        }


		/// <summary>
		/// Gets the bitmap for this node.
		/// </summary>
		/// <returns>The tool bitmap.</returns>
		protected override Bitmap Bitmap()
        {
            if( CreatorInfo != null )
            {
                return CreatorInfo.Bitmap();
            }

            return null;
        }


		/// <summary>
		/// Gets the bitmap key.
		/// </summary>
		/// <returns>The tool key.</returns>
		protected override string BitmapKey()
        {
            return CreatorInfo != null ? CreatorInfo.BitmapKey : null;
        }


		/// <summary>
		/// Invokes the action of the descriptor based on what kind of a node it is.
		/// </summary>
		public override void Invoke()
        {

            // Nodes without a descriptor, such as group roots, do nothing when invoked.
            if( CanInvoke() )
            {
                Descriptor.Invoke( this.CreatorInfo, this.DesignerData );
            }
        }


		/// <summary>
		/// Drag invokes the action of the descriptor based on what kind of a node it is.
		/// </summary>
		public override void DragInvoke()
        {
            if( CanDragInvoke() )
            {
                Descriptor.DragInvoke( this.CreatorInfo, this.DesignerData );
            }
        }


		/// <summary>
		/// This node can drag-invoke.
		/// </summary>
		public override bool CanDragInvoke()
        {
            // Drag-invoking is allowed exactly when invoking is.
            return CanInvoke();
        }


		/// <summary>
		/// This node can invoke.
		/// </summary>
		public override bool CanInvoke()
        {
            return Descriptor != null;
        }
    }
}
