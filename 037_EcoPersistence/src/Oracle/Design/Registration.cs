using Eco.Handles.Design;
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace Eco.Persistence.Oracle.Design
{
    /// <exclude/>
    /// <summary>
    /// Use Registration.IDERegister in a static constructor to register this module.
    /// </summary>
    public sealed class Registration
    {
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        Registration()
        { }
        /// <summary>
        /// Use in static constructor to register this module.
        /// </summary>
        public static void IDERegister()
        {
            // Performs the same registrations as the OraclePersistenceHandleDesigner static
            // constructor. Calling both adds the validator and the setup option a second time.
            PersistenceMapperOracle.RegisterAttributeMappers();
            RegisterConfigurators();
            RegisterValidators();
        }

        private static void RegisterValidators()
        {
            FormValidator.Registry.Add(new Eco.Persistence.Design.PMapperOracleValidator());
        }


        private static void RegisterConfigurators()
        {
            Eco.Persistence.Design.PersistenceHandleDesigner.RegisterConfigurator(new Eco.Persistence.Design.OracleConfiguratorOracleClient());
        }
    }

}
