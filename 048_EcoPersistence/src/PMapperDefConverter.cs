/*
 * Type converter for PMapperDef that lets the designer serialize a value as a call to its
 * parameterless constructor. It inherits expandable property display from
 * ExpandableObjectConverter. Construction first validates a feature through the IDE's feature
 * service and fails if that step throws.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using Eco.Handles.Design;
using Eco.Ide;

namespace Eco.Persistence
{
    public sealed class PMapperDefConverter : ExpandableObjectConverter
    {
        public PMapperDefConverter()
            : base()
        {
            // Any exception here is reported as a message and rethrown, so the converter cannot be
            // created. That includes an error from the cast or a null service when the method is
            // called.
            try
            {
                IFeatureService featureService = (IFeatureService)EcoIdeIntegration.GetService(typeof(IFeatureService));
                featureService.ValidateFeature("ECOMULTIDB");
            }
            catch (Exception ex)
            {
                MessageHelper.AddMessage(ex.Message);
                throw;
            }

        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The descriptor carries no arguments and is marked incomplete, so the serializer
            // emits the constructor call and then serializes the properties separately. A null
            // value falls through to the base conversion.
            if ((destinationType == typeof(InstanceDescriptor)) && (value != null))
            {
                ConstructorInfo constructor = typeof(PMapperDef).GetConstructor(Type.EmptyTypes);
                return new InstanceDescriptor(constructor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
