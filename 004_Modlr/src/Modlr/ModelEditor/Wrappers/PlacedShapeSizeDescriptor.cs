/*
 * Shows the integer Size of a placed diagram shape as a PlacedShapeSize row under "Diagram",
 * editable and never reset. Reads cast the stored integer to PlacedShapeSize, and writes cast the
 * chosen value back to an integer before calling the change callback.
 */
using System;
using System.ComponentModel;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// A property-grid row over the Size of a placed shape, edited as a PlacedShapeSize.
	/// </summary>
	public class PlacedShapeSizeDescriptor : PropertyDescriptor
	{
		private readonly DiagramPlaced _placed;
		private readonly NotifyChanged _notifyChanged;

		public PlacedShapeSizeDescriptor(DiagramPlaced placed, NotifyChanged notifyChanged)
			: base("Size", null)
		{
			_placed = placed;
			_notifyChanged = notifyChanged;
		}

		public override string Category { get { return "Diagram"; } }
		public override Type ComponentType { get { return typeof(EcoObjectWrapper); } }
		public override bool IsReadOnly { get { return false; } }
		public override Type PropertyType { get { return typeof(PlacedShapeSize); } }

		public override object GetValue(object component)
		{
			// The component argument is ignored, because the shape is fixed when the row is made.
			return (PlacedShapeSize)_placed.Size;
		}

		public override void SetValue(object component, object value)
		{
			// Values of any other type are not stored, but the change callback still runs.
			if (value is PlacedShapeSize)
				_placed.Size = (int)(PlacedShapeSize)value;
			_notifyChanged?.Invoke();
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
	}
}
