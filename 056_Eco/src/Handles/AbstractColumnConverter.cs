using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Eco.Handles
{
	/// <summary>
	/// Lets the designer serialize a column as a call to the parameterless constructor of the
	/// target type, with its properties written out separately. Derived converters name the type.
	/// </summary>
	public abstract class AbstractColumnConverter : ExpandableObjectConverter
	{
		/// <summary>The column type the converter creates.</summary>
		protected abstract Type GetTargetType();

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value != null)
			{
				ConstructorInfo constructor = GetTargetType().GetConstructor(Type.EmptyTypes);
				// Incomplete, so the serializer also writes the properties of the column.
				return new InstanceDescriptor(constructor, new object[0], false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
