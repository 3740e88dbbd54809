using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;



namespace Eco.Handles.Design
{

	/// <summary>
	/// Project form validation information into a context agent node
	/// </summary>
    public class ErrorContextNode : ValidationContextNode
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorContextNode"/> class.
		/// </summary>
		/// <param name="description">Node description</param>
		/// <param name="bitmapHolder">Bitmap holder type.</param>
		public ErrorContextNode(String description, Type bitmapHolder)
            : base(description, bitmapHolder)
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorContextNode"/> class.
		/// </summary>
		/// <param name="owner">Component connected to this node.</param>
		/// <param name="description">Node description</param>
		/// <param name="tooltip">Tool tip.</param>
		public ErrorContextNode(Object owner, String description, String tooltip)
            : base(owner, description, tooltip)
        {
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorContextNode"/> class.
		/// Normal use.
		/// </summary>
		/// <param name="incident">Form validation incident message.</param>
		public ErrorContextNode(FormValidationIncident incident)
            : this(incident.Owner, incident.Message, incident.Message)
        {
            // The constructor chain set Text and ToolTip to the full message; both are replaced
            // with the short form.
            Text = incident.ToShortString();
            ToolTip = Text;
        }

        #region Implementation of the plumbing


		/// <summary>
		/// Ensures that the toolbox item really exists...
		/// </summary>
		protected override void EnsureToolboxItem()
        {
            // The bitmap comes from the owner's type.
            if (Owner!=null && m_ToolboxItem == null)
                m_ToolboxItem = new ToolboxItem(Owner.GetType());
        }


		/// <summary>
		/// The key whereby this node can be indexed in the total collection of bitmaps.
		/// </summary>
		/// <returns>a string unique enough to be a bitmap.</returns>
		protected override string BitmapKey()
        {
            // For a Type owner GetType returns the runtime type class, so the key is made distinct
            // by appending the description.
            if (Owner is Type)
            {
                return string.Format("{0}:{1}", Owner.GetType().ToString(), Description);
            }
            if (Owner != null)
            {
                return Owner.GetType().ToString();
            }

            return null;
        }


		/// <summary>
		/// Inokes a double-click.
		/// </summary>
		public override void Invoke()
        {
            if (CanInvoke())
            {
                List<IComponent> coll = new List<IComponent>();
                coll.Add(Component);
                // CanInvoke has ensured Component and its Site are non-null.
                ISelectionService selectionService = (ISelectionService)Component.Site.GetService(typeof(ISelectionService));
                if (selectionService != null)
                    selectionService.SetSelectedComponents(coll);
            }
        }

        /// <summary>
        /// Condition
        /// </summary>
        /// <returns>Is node able to invoke action.</returns>
        public override bool CanInvoke()
        {
            return (Component != null && Component.Site != null);
        }

        #endregion

    }
}
