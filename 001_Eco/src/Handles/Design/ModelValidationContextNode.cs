/*
 * Tree nodes for the model validation view. Each node wraps an owner object and is labelled with
 * the model element's name or a description. Its toolbox icon comes from the component's type or
 * from the kind of model element it holds. Incident nodes show the incident text as both label and
 * tooltip, and no node can be invoked.
 */
using System;
using System.Windows.Forms;
using System.Web.UI;
using System.Drawing.Design;

using Eco.Handles;

using Eco.UmlRt;

namespace Eco.Handles.Design
{
    public class ModelValidationContextNode:ValidationContextNode
	{
		public IModelElement ModelElement
		{
			get
			{
				return Owner as IModelElement;
			}
		}

		public ModelValidationContextNode(string description, Type bitmapHolder) : base(description, bitmapHolder){}
		/// <summary>
		/// The label is the model element's name when the owner is an IModelElement, and the
		/// description otherwise.
		/// </summary>
		public ModelValidationContextNode(object owner, string description) : base(owner, description)
		{
			SortOrder = 3;

			if(ModelElement != null)
				Text = ModelElement.Name;
			else
				Text = description;
		}
		public ModelValidationContextNode(object owner, string description, string tooltip) : base(owner, description, tooltip)
		{
			ToolTip = tooltip;
		}
		/// <summary>
		/// This chains to the three-argument constructor, which calls base(owner, description,
		/// tooltip), so SortOrder 3 and the name label are not applied here. Text is then replaced
		/// by incident.ToString().
		/// </summary>
		public ModelValidationContextNode(ModelValidationIncident incident) : this(incident.Owner, incident.Message, incident.Message) 
		{ 
			Text = incident.ToString();
			ToolTip = Text;
		}

		/// <summary>
		/// The checks run in order, so an element that implements several of these interfaces gets
		/// the first matching bitmap. The result is null when there is no model element or no
		/// match.
		/// </summary>
		private System.Drawing.Design.ToolboxItem ToolboxItemForModelElement()
		{
			if(ModelElement == null)
				return null;
			else if(ModelElement is IAssociation)
				return new System.Drawing.Design.ToolboxItem(typeof(AssociationBitmap));
			else if(ModelElement is IAttribute)
				return new System.Drawing.Design.ToolboxItem(typeof(AttributeBitmap));
			else if(ModelElement is IClassifier)
				return new System.Drawing.Design.ToolboxItem(typeof(ClassBitmap));
			else if(ModelElement is IAssociationEnd)
				return new System.Drawing.Design.ToolboxItem(typeof(RoleBitmap));
			else
				return null;
		}

		/// <summary>
		/// The toolbox item is built once and then reused. A component's own type takes precedence
		/// over the model element kind.
		/// </summary>
		protected override void EnsureToolboxItem()
		{
			if(m_ToolboxItem == null)
			{
				if(Component != null)
					m_ToolboxItem = new System.Drawing.Design.ToolboxItem(Component.GetType());
				else
					m_ToolboxItem = ToolboxItemForModelElement();
			}
		}

		protected override string BitmapKey()
		{
			// For any owner that is a Type, Owner.GetType() gives the same runtime class, so
			// Description is appended to keep those keys apart.
			if(Owner is System.Type)
				return string.Format("{0}:{1}", Owner.GetType().ToString(), Description);
			else if(Owner != null)
				return Owner.GetType().ToString();
			else
				return null;
		}

		public override void Invoke()
		{
		}
		public override bool CanInvoke()
		{
			return false;
		}
	}
}
