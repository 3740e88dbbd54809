/*
 * Lets the property grid edit type-valued and type-name-valued properties and offer a dropdown of
 * candidate types. TypeTypeConverter turns text into a Type and back, and its subclasses supply
 * the dropdown list. GenericTypeNameConverter keeps the value as a plain string and lists the
 * sorted full names of the types its subclass accepts. Both kinds get their type lists from the
 * IDE service, passing a filter that decides which types appear.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms.Design;
using Eco.Ide;
using Eco.UmlCodeAttributes;

namespace Eco.Handles.Design
{
	#region virtual converter

	public abstract class TypeTypeConverter : System.ComponentModel.TypeConverter
	{
		#region Overrides

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			if (value.GetType() == typeof(string))
			{
				string typeName = (string)value;
				// An empty string becomes null, so clearing the grid cell clears the property.
				if (typeName == null || typeName.Length == 0)
				{
					return null;
				}
				System.ComponentModel.Design.ITypeResolutionService tos = (ITypeResolutionService)context.GetService(typeof(ITypeResolutionService));
				// The name is first resolved as typed; if that fails, the IDE service maps it to a
				// CLR name and lookup is retried, and null is returned if both fail.
				Type type = tos.GetType(typeName);
				if (type == null)
				{
					IIdeService Ide = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
					type = tos.GetType(Ide.ClrName(typeName));
				}
				return type;
			} 
			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			return (destinationType == typeof(string) || base.CanConvertTo(context, destinationType));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					return string.Empty;
				}
				string typeName = ((System.Type)value).FullName;
				// For "A.B.C" the suffix is "C"; if the type carries an attribute whose type name
				// contains "TUnitNameAttribute" with UnitName "U", the result is "U.C". The
				// attribute is found by name and read by reflection, and the first match that has
				// the property wins.
				if (typeName.IndexOf(".") > 0)
				{
					string typeNoModule = typeName.Substring(typeName.LastIndexOf(".")+1);
					//our atributes decorated with UnitName replaces module name
					Attribute[] atts = Attribute.GetCustomAttributes((Type)value);
					foreach (Attribute att in atts)
					{
						if (att.GetType().ToString().Contains("TUnitNameAttribute"))
						{
							PropertyInfo property = att.GetType().GetProperty("UnitName");
							if (property != null)
							{
								string name = (string)property.GetValue(att, null);
								return name + "." + typeNoModule;
							}
						}
					}
				}
				return typeName;
			} 
			return base.ConvertTo(context, culture, value, destinationType);
		}


        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			//supports dropdown list
			return true;
		}

        /// <summary>
        /// Its signature matches System.Reflection.TypeFilter; it accepts a type whose string form
        /// equals the criterion's string form, and throws on either null.
        /// </summary>
        public static bool MyInterfaceFilter(Type typeObj, Object criteriaObj)
        {
            if (typeObj == null)
                throw new System.ArgumentNullException("typeObj");
            if (criteriaObj == null)
                throw new System.ArgumentNullException("criteriaObj");
            return typeObj.ToString() == criteriaObj.ToString();
        }

        /// <summary>
        /// Returning false lets the user type a value that is not in the dropdown.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		#endregion

	}

	#endregion

	#region specific converters

	public class EcoSpaceTypeTypeConverter : TypeTypeConverter
	{
		private class Filter : ITypeFilter 
		{
			public bool Accept(Type type)
			{
				// Only types carrying EcoSpaceAttribute are offered in the dropdown.
				return Attribute.GetCustomAttribute(type, typeof(EcoSpaceAttribute)) != null;
			}
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			IIdeService Ide = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
			return new StandardValuesCollection(Ide.GetFilteredTypes(
				context, new EcoSpaceTypeTypeConverter.Filter()));
		}
	}

	#endregion

    #region virtual type name converter
    
    public abstract class GenericTypeNameConverter :
            System.ComponentModel.StringConverter, ITypeFilter
	{
        protected abstract bool InternalAccept(Type type);

        #region Overriden Methods
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			IIdeService Ide = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
            ArrayList values = new ArrayList();
            // Without the IDE service the dropdown is empty rather than failing.
            if (Ide != null)
            {
                ICollection types = Ide.GetFilteredTypes(context, this);
                foreach (Type t in types)
                    values.Add(t.FullName);

                // Sorting the full names gives the user an alphabetical list.
                values.Sort();
            }
			return new StandardValuesCollection(values);
		}

        #endregion
        #region ITypeFilter Members

        /// <summary>
        /// The explicit implementation routes the IDE's filter calls to InternalAccept, so a
        /// subclass only supplies the predicate.
        /// </summary>
        bool ITypeFilter.Accept(Type type)
        {
            return InternalAccept(type);
        }

        #endregion

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

    }

    #endregion
    #region specific type name converter

    public class EcoSpaceTypeNameTypeConverter : GenericTypeNameConverter
    {
        protected override bool InternalAccept(Type type)
        {
            // Attributes are matched by full type name rather than type identity, so any attribute
            // with this full name counts, whatever assembly it is loaded from.
            string qname =typeof(EcoSpaceAttribute).FullName;
            Attribute[] atts = Attribute.GetCustomAttributes(type);
            foreach (Attribute att in atts)
            {
                if (att.GetType().FullName == qname)
                    return true;
            }
            return false;
        }
    }

    #endregion
}
