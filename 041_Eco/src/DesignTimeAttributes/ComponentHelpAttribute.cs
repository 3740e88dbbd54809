using System;

namespace Eco.DesignTimeAttributes
{
    /// <summary>
    /// Names, by type and assembly name, the <see cref="Inspector"/> that gives the design-time
    /// hints of a component class. The inspector lives in a design-time assembly, which is loaded
    /// only when the hints are asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class ComponentHelpAttribute : Attribute
    {
        private readonly string m_InspectorTypeName;
        private readonly string m_AssemblyName;

        /// <param name="inspectorTypeName">Full name of the inspector class.</param>
        /// <param name="assemblyName">Name of the assembly that holds it.</param>
        public ComponentHelpAttribute(string inspectorTypeName, string assemblyName)
        {
            m_InspectorTypeName = inspectorTypeName;
            m_AssemblyName = assemblyName;
        }

        /// <summary>
        /// The hints of the inspector for the component; empty when the inspector cannot be
        /// loaded.
        /// </summary>
        public string DynamicToolText(object component)
        {
            if (string.IsNullOrEmpty(m_InspectorTypeName))
                return string.Empty;
            string qualifiedName = string.IsNullOrEmpty(m_AssemblyName) ? m_InspectorTypeName : m_InspectorTypeName + ", " + m_AssemblyName;
            Type inspectorType = Type.GetType(qualifiedName, false);
            if (inspectorType == null || !typeof(Inspector).IsAssignableFrom(inspectorType))
                return string.Empty;
            Inspector inspector = (Inspector)Activator.CreateInstance(inspectorType, true);
            return inspector.RetrieveToolTip(component) ?? string.Empty;
        }
    }
}
