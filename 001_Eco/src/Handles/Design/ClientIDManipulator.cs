using System;
using System.ComponentModel;
using Eco.Support;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Eco.Handles.Design
{
    /// <summary>
    /// One class is autoinserted for all controls, that have a name property.
    /// Also for widgets placed in ECOLists.
    /// </summary>
    public class ClientIDManipulator : AbstractManipulator
    {
        /// <summary>
        /// Get a control specific prefix
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        protected virtual string GetPrefix(IComponent component)
        {
            // GridView is handled first because the capital-letter rule would make it "gv".
            if (component is GridView)
                return "grd";
            else
            {
                string prefix = "";
                // Keeps only the capitals of the type name and lowercases them, so a TextBox gives
                // "tb" and a DropDownList gives "ddl".
                string type = component.GetType().Name;
                for (int t = 0; t < type.Length; t++)
                    if ((type[t] >= 'A') && (type[t] <= 'Z'))
                        prefix += type[t];

                return prefix.ToLower();
            }
        }

        private bool IsDupe(ComponentCollection components, string name)
        {
            // Detect if component with name context exists
            foreach (object tmp in components)
            {
                Control component = tmp as Control;
                // The name is matched against ClientID, not the site name, so it must be unique
                // among the client IDs the controls already have.
                if ((component != null) && (component.ClientID.CaseIndependentEqual(name)))
                    return true;
            }
            return false;
        }

        private string UniqueName(string name, ComponentCollection components)
        {
            string uniqueName = name;
            bool isDup;
            int count = 0;
            do
            {
                isDup = IsDupe(components, uniqueName);
                if (isDup)
                {
                    // As with the other name generator, the counter is appended to the base name,
                    // so the candidates are name1, name2 and so on.
                    uniqueName = String.Format("{0}{1}", name, ++count);
                }
            }
            while (isDup);
            return uniqueName;
        }

        /// <summary>
        /// Set the name of a component that is autoinserted into form
        /// </summary>
        /// <param name="propertyParams"></param>
        public override void SetPropertyValue(PropertyParams propertyParams)
        {
            if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");
            Control owningControl = propertyParams.OwningComponent as Control;
            // This assumes the owning component is a web Control; any other component would fail
            // here before the name is built.
            string oldName = owningControl.ClientID;
            string name = UniqueName(GetPrefix(propertyParams.OwningComponent) + propertyParams.Name, propertyParams.InvokingComponent.Site.Container.Components);
            // Sets the value through the property parameters, so the change goes through the
            // property descriptor rather than a direct rename.
            propertyParams.SetValue(name);
            ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(oldName, propertyParams.Property.DisplayName, "\"" + name + "\""));
        }
    }
}
