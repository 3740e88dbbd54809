/*
 * Manipulators that each set one designer property through PropertyParams, either by writing a
 * value or by adding to a collection the property holds. Values come from parsed parameter text,
 * from the parameter's name or display name, from the invoking component, or from a previous
 * component that a filter accepts. The location manipulators place new controls next to the
 * previous control, at a drop point adjusted for snapping, or at the shared TopLocation row. The
 * column manipulators add an OCL column unless one with that name already exists, and log each
 * addition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
 
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using Eco.Handles;
using Eco.UmlCodeAttributes;

namespace Eco.Handles.Design
{	
	internal sealed class BooleanManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
			if(propertyParams == null)
                throw new ArgumentNullException("propertyParams");

			bool val = false;

			// Text that is missing or not a boolean leaves val false, because TryParse writes
			// false on failure.
			bool.TryParse(propertyParams.PropVal, out val);
			
			propertyParams.SetValue(val);
		}
	}

	internal sealed class IntegerManipulator : AbstractManipulator
	{
	    public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
	    {
	        if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

	        int val = -1;

	        // TryParse overwrites val in every case and gives 0 for text that is not an integer.
	        int.TryParse(propertyParams.PropVal, out val);

	        propertyParams.SetValue(val);
	    }
	}
	 
	internal sealed class EnumManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    // Enum.Parse here is case-sensitive and throws on text that names no member of the
		    // property's enum type.
		    Object val = Enum.Parse(propertyParams.Property.PropertyType, propertyParams.PropVal);
			propertyParams.SetValue(val);
		}
	} 

	internal sealed class TextManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    // The display name is written, not PropVal.
		    propertyParams.SetValue(propertyParams.DisplayName);
		}
	}


	internal sealed class LocationManipulator : AbstractManipulator
	{
		private class ControlFilter : IComponentFilter
		{
			public bool CheckFilter(System.ComponentModel.IComponent component)
			{
				return component is Control;
			}
		}

		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    // Placement is relative to the previous matching Control. With none, the current
		    // TopLocation row and the default left edge are used.
		    Control lastControl = PreviousComponent(propertyParams, new ControlFilter()) as Control;

			int top = TopLocation.NextVal;
			int left = TopLocation.DefaultX;

			if(lastControl != null)
			{
				top = lastControl.Top;
				left = lastControl.Left;
			}
			
			//set the left some time BEFORE the last control
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(propertyParams.OwningComponent);
			// The owning component's size is read so that it can be placed to the left of the
			// reference point.
			PropertyDescriptor sizeProp = props.Find("Size", true);
			Size size = (Size)sizeProp.GetValue(propertyParams.OwningComponent);

			// Example: a last control at left 200, top 40 and a new width of 75 give (123, 42),
			// which leaves a 2-pixel gap to the left and moves 2 pixels down.
			Point point = new Point(left - size.Width - 2, top + 2);

			propertyParams.SetValue(point);
		}
	}

	internal sealed class DefaultLocationManipulator : AbstractManipulator
	{
		// Bitmask type.
		[Flags]
		public enum SnapDirection
		{
			None = 0,	//Lacking bit, base type
			Top = 1,	//Bit mask Binary: 0001
			Bottom = 2,	//Bit mask Binary: 0010
			Right = 4,	//Bit mask Binary: 0100
			Left = 8,	//Bit mask Binary: 1000
		}

		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    // DefaultValues must contain CreateMode. Only Dragged uses the drop point; every other
		    // mode uses TopLocation.Location.
		    CreateMode cr = (CreateMode)propertyParams.DefaultValues["CreateMode"];
			if(cr == CreateMode.Dragged)
			{
				Point point = (System.Drawing.Point)propertyParams.DefaultValue;
				Control parent = (Control)propertyParams.DefaultValues["Parent"];
				// PointToClient converts the screen-based drop point into the parent's client
				// coordinates.
				if(parent != null)
					point = parent.PointToClient(point);

				if(propertyParams.DefaultValues.Contains("ToolboxSnapDragDropEventArgs"))
				{
					DragEventArgs e = (DragEventArgs)propertyParams.DefaultValues["ToolboxSnapDragDropEventArgs"];
					// Offset and SnapDirections are read by reflection from the supplied event
					// object. The snap value is cast to the local flag enum, so its bits must
					// match.
					System.Reflection.PropertyInfo offsetProperty = e.GetType().GetProperty("Offset");
					point.Offset((Point)offsetProperty.GetValue(e, null));

					offsetProperty = e.GetType().GetProperty("SnapDirections");
					SnapDirection sd = (SnapDirection)offsetProperty.GetValue(e, null);
					Control ctrl = propertyParams.OwningComponent as Control;
					int x = point.X;
					// Snapping right or bottom shifts the control so that its right or bottom edge
					// sits on the point. Example: x 300, width 100 and Right set give x 200.
					if(ctrl != null && (sd & SnapDirection.Right) == SnapDirection.Right)
						x -= ctrl.Width;

					int y = point.Y;
					if(ctrl != null && (sd & SnapDirection.Bottom) == SnapDirection.Bottom)
						y -= ctrl.Height;

					point = new Point(x, y);
				}

				propertyParams.SetValue(point);
			}
			else
				propertyParams.SetValue(TopLocation.Location);
		}
	}

	public class DataBindManipulator : AbstractManipulator
	{
		protected virtual string DataboundProperty(Eco.Handles.Design.PropertyParams propertyParams)
		{
			return propertyParams.Name;
		}
        protected virtual DataSourceUpdateMode GetUpdateMode()
        {
            return DataSourceUpdateMode.OnValidation;
        }

	    /// <summary>
	    /// Adds one binding from the property named by PropVal to a member of the invoking
	    /// component, with formatting off. Subclasses change the member name and the update mode.
	    /// </summary>
	    public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
	    {
	        if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

	        // The target property must hold a ControlBindingsCollection, and each call adds
	        // another binding.
	        ControlBindingsCollection bindings = (ControlBindingsCollection)propertyParams.GetValue();
	        Binding newBind = new Binding(propertyParams.PropVal, propertyParams.InvokingComponent, DataboundProperty(propertyParams), false, GetUpdateMode());
	        bindings.Add(newBind);
	    }
	}

	internal sealed class ExpressionManipulator : AbstractManipulator
	{
	    public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
	    {
	        if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

	        // Example: the name Age yields the expression self.Age.
	        propertyParams.SetValue("self." + propertyParams.Name);
	    }
	}

	internal sealed class CaptionTextForRoleManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    propertyParams.SetValue(propertyParams.Name);
		}
	}
	internal sealed class CaptionTextForAllInstancesManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    propertyParams.SetValue(propertyParams.Name);
		}
	}

	internal sealed class SetInvokingComponentManipulator : AbstractManipulator
	{
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    object val = propertyParams.GetValue();
			// This is a reference comparison, and the value is written only when it is a different
			// object.
			if(val != propertyParams.InvokingComponent)
				propertyParams.SetValue(propertyParams.InvokingComponent);
		}
	}
	internal sealed class SetInvokingControlClientIDManipulator : AbstractManipulator
	{
	    public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
	    {
	        if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

	        object val = propertyParams.GetValue();
			System.Web.UI.Control c = propertyParams.InvokingComponent as System.Web.UI.Control;
			// The invoking web control's ClientID is written when the property is null or holds
			// different text.
			if(val == null || val.ToString() != c.ClientID)
			    propertyParams.SetValue(c.ClientID);
	    }
	}

	internal sealed class DatasourceManipulator : AbstractManipulator
	{
		private class ControlFilter : IComponentFilter
		{
			public bool CheckFilter(System.ComponentModel.IComponent component)
			{
				return (component is System.Collections.IList || component is System.ComponentModel.IListSource);
			}
		}

		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    System.ComponentModel.IComponent c = PreviousComponent(propertyParams, new ControlFilter());
			propertyParams.SetValue(c);
		}
	}

	internal sealed class DatasourceIDManipulator : AbstractManipulator
	{
		private class ControlFilter : IComponentFilter
		{
			public bool CheckFilter(System.ComponentModel.IComponent component)
			{
				return component is System.Web.UI.DataSourceControl;
			}
		}

		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    System.Web.UI.DataSourceControl c = PreviousComponent(propertyParams, new ControlFilter()) as System.Web.UI.DataSourceControl;
			// Nothing is written when no data source control is found.
			if(c != null)
				propertyParams.SetValue(c.ClientID);
		}
	}

	public abstract class ColumnsManipulator : AbstractManipulator
	{
		protected abstract AbstractColumn CreateColumn(Eco.Handles.Design.PropertyParams propertyParams);
		protected abstract IComponent GetTargetComponent(Eco.Handles.Design.PropertyParams propertyParams);

		/// <summary>
		/// Names are compared exactly. A duplicate is skipped, and the false result tells the
		/// caller not to log.
		/// </summary>
		protected bool AddColumn(AbstractColumn column, ColumnCollection columns)
		{
			foreach(AbstractColumn ac in columns)
				if(ac.Name.Equals(column.Name))
					return false;

			columns.Add(column);
			return true;
		}

		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    IComponent c = GetTargetComponent(propertyParams);

			AbstractColumn column = CreateColumn(propertyParams);
			// The column list is read from the target component, which can differ from the owning
			// component.
			ColumnCollection columns = (ColumnCollection)propertyParams.Property.GetValue(c);
			if(AddColumn(column, columns))
				ContextAgentLogger.LogAction(DesignStringRes.ColumnAdded(column.Name, ContextAgentLogger.ComponentName(c), propertyParams.Property.DisplayName));
		}
	}

	internal sealed class AsStringColumnManipulator : ColumnsManipulator
	{
		protected override AbstractColumn CreateColumn(Eco.Handles.Design.PropertyParams propertyParams)
		{
			OclColumn col = new OclColumn();
			col.Expression = "self.asString";
			col.Name = "DefaultAsString";
			col.Nested = false;
			return col;
		}

		protected override IComponent GetTargetComponent(Eco.Handles.Design.PropertyParams propertyParams)
		{
			return propertyParams.OwningComponent;
		}

		/// <summary>
		/// This override reads the collection directly from the parameters instead of going through
		/// GetTargetComponent.
		/// </summary>
		public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
		{
		    if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

		    AbstractColumn column = CreateColumn(propertyParams);
			ColumnCollection columns = (ColumnCollection)propertyParams.GetValue();
			if(AddColumn(column, columns))
				ContextAgentLogger.LogAction(DesignStringRes.ColumnAdded(column.Name, ContextAgentLogger.ComponentName(propertyParams.OwningComponent), propertyParams.Property.DisplayName));}
	}

	internal abstract class InvokingComponentColumnsManipulator : ColumnsManipulator
	{
		protected override IComponent GetTargetComponent(Eco.Handles.Design.PropertyParams propertyParams)
		{
			return propertyParams.InvokingComponent;
		}
	}

	internal sealed class SourceLinkColumnManipulator : InvokingComponentColumnsManipulator
	{
		protected override AbstractColumn CreateColumn(Eco.Handles.Design.PropertyParams propertyParams)
		{
			OclColumn col = new OclColumn();
			col.Expression = "self." + propertyParams.Name;
			// Example: the name Customer gives the column CustomerLink with expression
			// self.Customer, so it can exist alongside the Customer column that
			// SourcePropColumnManipulator creates.
			col.Name = propertyParams.Name + "Link";
			col.Nested = false;
			return col;
		}
	}

	internal sealed class SourcePropColumnManipulator : InvokingComponentColumnsManipulator
	{
		protected override AbstractColumn CreateColumn(Eco.Handles.Design.PropertyParams propertyParams)
		{
			OclColumn col = new OclColumn();
			col.Expression = "self." + propertyParams.Name;
			col.Name = propertyParams.Name;
			col.Nested = false;
			return col;
		}
	}

	internal sealed class StringManipulator : AbstractManipulator
	{
	    public override void SetPropertyValue(Eco.Handles.Design.PropertyParams propertyParams)
	    {
	        if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

	        propertyParams.SetValue(propertyParams.PropVal);
	    }
	}

	internal sealed class DataBindSingleLinkSelectedValueManipulator : DataBindManipulator
	{
		protected override DataSourceUpdateMode GetUpdateMode()
		{
		    return DataSourceUpdateMode.OnPropertyChanged;
		}
		/// <summary>
		/// Binds to the Link column name that SourceLinkColumnManipulator creates, updating on each
		/// property change instead of on validation.
		/// </summary>
		protected override string DataboundProperty(Eco.Handles.Design.PropertyParams propertyParams)
		{
			return propertyParams.Name + "Link";
		}
	}

	internal sealed class DataBindEnumSelectedValueManipulator : DataBindManipulator
	{
		protected override DataSourceUpdateMode GetUpdateMode()
		{
		    return DataSourceUpdateMode.OnPropertyChanged;
		}
		protected override string DataboundProperty(Eco.Handles.Design.PropertyParams propertyParams)
		{
			return propertyParams.Name;
		}
	}
}
