/*
 * Offers the current EcoSpace's classes, sorted by name and filtered for the wrapped object
 * through the overridable AllowValue, as a fixed drop-down led by a null entry, and converts
 * between a Class and its name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Connects a class-valued property of a wrapped object to the propertygrid: the model's
	/// classes the subclass allows for the object (and none), picked by name.
	/// </summary>
	public class WrappedClassPickerConverter : TypeConverter
	{
		/// <summary>
		/// Subclasses override this to narrow the list; the base allows every class. The wrapper is
		/// null when the grid's context is null or its instance is no EcoObjectWrapper, so
		/// overrides must accept a null wrapper.
		/// </summary>
		protected virtual bool AllowValue(EcoObjectWrapper wrapper, Class value)
		{
			return true;
		}

		private static Class[] Classes()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			return es == null ? new Class[0] : es.Extents.AllInstances<Class>().OrderBy(c => c.Name).ToArray();
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var wrapper = context?.Instance as EcoObjectWrapper;
			var values = Classes().Where(c => AllowValue(wrapper, c)).Cast<object>().ToList();
			values.Insert(0, null);
			return new StandardValuesCollection(values);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Conversion from text ignores AllowValue: any class in the space with exactly that
			// name matches, the first in name order winning; no match gives null.
			if (value is string)
				return Classes().FirstOrDefault(c => c.Name == (string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Null or any value that is not a Class shows as an empty string, the text of the
			// leading null entry.
			if (destinationType == typeof(string))
				return value is Class ? ((Class)value).Name : "";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
