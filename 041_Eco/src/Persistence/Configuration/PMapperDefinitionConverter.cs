/*
 * Lets designer code serialization write a PersistenceMapperDefinition as a call to its
 * parameterless constructor.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Eco.Persistence.Configuration
{
	/// <summary>
	/// Used for <see cref="SqlDatabaseConfig"/> that uses the mapper definitions.
	/// </summary>
  public sealed class PMapperDefinitionConverter : System.ComponentModel.ExpandableObjectConverter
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
            var constructorInfo = typeof (PersistenceMapperDefinition).GetConstructor(new Type[0]);
            // Passing false for isComplete makes the serializer emit the object's properties after
            // the constructor call; a null value, or any other destination type, goes to the base
            // converter.
            return new InstanceDescriptor(constructorInfo, null, false);
        }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
