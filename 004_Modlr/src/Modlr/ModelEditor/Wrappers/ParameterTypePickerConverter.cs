/*
 * Lets the property grid edit a parameter's type as a Classifier picked from a list or typed by
 * name. The list is rebuilt on every call from the current space's data types and classes, sorted
 * by name. It is not exclusive, so free text is accepted. Typed text is trimmed and matched by
 * name against that list; when nothing matches, the text goes to TypeDictionary.LookupDatatype.
 * Converting back to text gives the classifier's name.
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
	/// Connects a parameter's type to the propertygrid: the model's data types and classes,
	/// picked by name; a typed name that is no classifier yet is looked up as a data type.
	/// </summary>
	public class ParameterTypePickerConverter : TypeConverter
	{
		private static Classifier[] Types()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			// With no current space the list is empty.
			return es == null ? new Classifier[0] : es.Extents.AllInstances<Classifier>().Where(c => c is Datatype || c is Class).OrderBy(c => c.Name).ToArray();
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(Types());
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				var name = ((string)value).Trim();
				// Exact, case-sensitive match; e.g. " Integer " is trimmed to "Integer" and found
				// only if a classifier has exactly that name.
				var found = Types().FirstOrDefault(c => c.Name == name);
				var es = GA.Singleton.GetCurrentEcoSpace();
				// Null when there is no current space.
				return found ?? (es == null ? null : TypeDictionary.LookupDatatype(name, es));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value is Classifier ? ((Classifier)value).Name : "";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
