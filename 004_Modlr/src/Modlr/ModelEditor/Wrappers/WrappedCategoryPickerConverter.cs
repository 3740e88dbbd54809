/*
 * Lists every Category in the current EcoSpace, sorted by name, as a fixed drop-down led by a null
 * entry, and converts between a Category and its name both ways. Each call re-reads the space's
 * extent, so the list follows categories added or renamed since the last call.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Modlr.Logic;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Connects a category-valued property to the propertygrid: the model's categories (and
	/// none), picked by name.
	/// </summary>
	public class WrappedCategoryPickerConverter : TypeConverter
	{
		private static Category[] Categories()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			// With no current space the list is empty, so only the null entry is offered and any
			// typed name converts to null.
			return es == null ? new Category[0] : es.Extents.AllInstances<Category>().OrderBy(c => c.Name).ToArray();
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var values = Categories().Cast<object>().ToList();
			values.Insert(0, null);
			return new StandardValuesCollection(values);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Names must match exactly and the first in name order wins; a name no category has
			// gives null.
			if (value is string)
				return Categories().FirstOrDefault(c => c.Name == (string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Null shows as an empty string, the text of the leading null entry.
			if (destinationType == typeof(string))
				return value is Category ? ((Category)value).Name : "";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
