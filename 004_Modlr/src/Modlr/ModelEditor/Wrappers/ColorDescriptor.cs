/*
 * Shows one integer member of a diagram object as a Color row in the property grid, under
 * "Diagram", always editable and never reset. Each read and write looks the member up again by
 * name through the object's IObject, so no value is kept in the row. Reads turn the stored ARGB
 * integer into a Color. Writes store Color.ToArgb() and then call the change callback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Eco.ObjectRepresentation;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// A property-grid row over an integer colour member (ARGB) of a diagram object, edited as a
	/// Color; "Color" unless another member is named.
	/// </summary>
	public class ColorDescriptor : PropertyDescriptor
	{
		private readonly IEcoObject _obj;
		private readonly string _member;
		private readonly NotifyChanged _notifyChanged;

		public ColorDescriptor(IEcoObject obj, NotifyChanged notifyChanged)
			: this("Color", obj, notifyChanged)
		{
		}

		public ColorDescriptor(string member, IEcoObject obj, NotifyChanged notifyChanged)
			: base(member, null)
		{
			_member = member;
			_obj = obj;
			_notifyChanged = notifyChanged;
		}

		private IProperty Property()
		{
			// Null when the object gives no IObject; GetValue and SetValue then treat the member
			// as absent.
			return (_obj as IObjectProvider)?.AsIObject()?.Properties[_member];
		}

		public override string Category { get { return "Diagram"; } }
		public override Type ComponentType { get { return typeof(EcoObjectWrapper); } }
		public override bool IsReadOnly { get { return false; } }
		public override Type PropertyType { get { return typeof(Color); } }

		public override object GetValue(object component)
		{
			var p = Property();
			// A missing member or a value that is not an int shows as Color.Empty; e.g. the int
			// -65536 (0xFFFF0000) reads back as opaque red.
			return p == null || !(p.AsObject is int) ? Color.Empty : Color.FromArgb((int)p.AsObject);
		}

		public override void SetValue(object component, object value)
		{
			var p = Property();
			if (p != null && value is Color)
				p.AsObject = ((Color)value).ToArgb();
			// The callback runs even when nothing was written, for a missing member or a value
			// that is not a Color.
			_notifyChanged?.Invoke();
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
	}
}
