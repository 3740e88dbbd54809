using System;
using System.ComponentModel;
using System.Windows.Forms;
using Eco.Support;

namespace Eco.Handles.Design
{
    /// <summary>
    /// One class is autoinserted for all controls, that have a name property.
    /// Also for widgets placed in ECOLists.
    /// </summary>
    public class NameManipulator : AbstractManipulator
    {
        /// <summary>
        /// Get a control specific prefix
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        protected virtual string GetPrefix(IComponent component)
        {
            // The first matching test wins, so a subclass of one of these controls gets its base
            // class prefix; anything unlisted gets no prefix.
            if (component is Label) return "lbl";
            if (component is TextBox) return "tbx";
            if (component is ListBox) return "lbx";
            if (component is ComboBox) return "cmb";
            if (component is CheckBox) return "cbx";
            if (component is DataGrid) return "grd";
            if (component is Button) return "btn";
            if (component is DataGridView) return "dgv";
            return String.Empty;
        }

        /// <summary>
        /// Compares site names case-insensitively, so "lblName" and "LBLNAME" count as the same
        /// name.
        /// </summary>
        private bool IsDupe(ComponentCollection components, string name)
        {
            // Detect if component with name context exists
            foreach (object tmp in components)
            {
                Component component = tmp as Component;
                // Components without a site would throw here, so every component in the collection
                // is expected to be sited.
                if ((component!=null) && (component.Site.Name.CaseIndependentEqual( name)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Appends 1, 2, 3 and so on to the original name until no match is found; with "lblName"
        /// and "lblName1" taken, the result is "lblName2".
        /// </summary>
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
                    // The counter is always appended to the original name, never to the last
                    // candidate, so "lblName1" never becomes "lblName12".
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
            // The old name is read before the rename so the log can show both the old and the new
            // name.
            string oldName = ContextAgentLogger.ComponentName(propertyParams.OwningComponent);
            // Uniqueness is checked against the invoking component's container, so both components
            // must share that container.
            string name = UniqueName(GetPrefix(propertyParams.OwningComponent) + propertyParams.Name, propertyParams.InvokingComponent.Site.Container.Components);
            // Renames the site directly instead of going through the property setter.
            propertyParams.OwningComponent.Site.Name = name;
            ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(oldName, propertyParams.Property.DisplayName, "\"" + name + "\""));
        }
    }
}
