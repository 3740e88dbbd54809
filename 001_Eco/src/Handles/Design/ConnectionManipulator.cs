using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI;
using System.ComponentModel.Design;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Class for setting Connection property of Action Extender
    /// </summary>
    internal sealed class ConnectionManipulator : AbstractManipulator
    {
        /// <summary>
        /// Default action we do when we get manipulated
        /// </summary>
        /// <param name="propertyParams"></param>
        public override void SetPropertyValue(PropertyParams propertyParams)
        {
            if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");
            // Assigns the component that PreviousComponent returns for these parameters, which can
            // include null.
            IComponent connectionComponent = PreviousComponent(propertyParams, null);
            propertyParams.SetValue(connectionComponent);
        }
    }
}
