using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI;
using System.ComponentModel.Design;
using Eco.Support;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Class for setting a property of the invoking component to the owning component
    /// </summary>
    internal sealed class PMapperManipulator : AbstractManipulator
    {
        /// <summary>
        /// Default action we do when we get manipulated
        /// </summary>
        /// <param name="propertyParams"></param>
        public override void SetPropertyValue(PropertyParams propertyParams)
        {
            if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");

            IComponent component = propertyParams.InvokingComponent;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            // PropVal names the target property; the lookup ignores case, and if no property has
            // that name, the next line fails.
            PropertyDescriptor targetProperty = properties.Find(propertyParams.PropVal, true);
            // This links in the opposite direction: the invoking component receives the owning
            // component as its value.
            targetProperty.SetValue(component, propertyParams.OwningComponent);
            ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(
                ContextAgentLogger.ComponentName(component), propertyParams.DisplayName,
                 ContextAgentLogger.ComponentName(propertyParams.OwningComponent)));
        }
    }
}
