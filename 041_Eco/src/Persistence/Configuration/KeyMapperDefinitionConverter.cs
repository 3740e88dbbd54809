/*
 * Lets designer code serialization write a KeyMapperDefinition as a call to its parameterless
 * constructor.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Eco.Persistence.Configuration
{
	/// <summary>
	/// Used in "New Style" <see cref="SqlDatabaseConfig"/> that uses the mapper definitions.
	/// </summary>
  public sealed class KeyMapperDefinitionConverter : System.ComponentModel.ExpandableObjectConverter
  {
    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof(InstanceDescriptor)) return true;
        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(InstanceDescriptor) && value != null)
      {
          var constructorInfo = typeof (KeyMapperDefinition).GetConstructor(new Type[0]);
          // Passing false for isComplete tells the serializer the constructor call does not
          // capture the object, so it writes the remaining properties as separate assignments; a
          // null value falls through to the base converter.
          return new InstanceDescriptor(constructorInfo, null, false);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

  }
}
