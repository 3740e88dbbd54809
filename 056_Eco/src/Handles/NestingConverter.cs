/*
 * Lets designer serialization describe a Nesting as a call to its parameterless constructor, and
 * leaves everything else to the expandable-object base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
 namespace Eco.Handles {
   public sealed class NestingConverter: ExpandableObjectConverter {
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof(InstanceDescriptor))
        return true;
      return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
      if (destinationType == typeof(InstanceDescriptor)) {
        if (value != null) {
          ConstructorInfo constructor = typeof(Nesting).GetConstructor(new Type[0]);
          // The descriptor has no arguments and is marked incomplete, so the Nesting's properties
          // still have to be written separately; a null value falls through to the base converter.
          return new InstanceDescriptor(constructor, new object[0], false);
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
