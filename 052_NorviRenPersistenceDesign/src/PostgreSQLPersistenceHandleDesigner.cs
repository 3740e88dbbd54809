/*
 * Registers the PostgreSQL configurator once, from the static constructor, and applies a fresh
 * instance of it to each component the designer newly creates.
 */
using Eco.Persistence.Design;

namespace NorviRen.Persistence.Design
{
    public class PostgreSQLPersistenceHandleDesigner : PersistenceHandleDesigner
    {
        static PostgreSQLPersistenceHandleDesigner()
        {
            RegisterConfigurators();
        }

        private static void RegisterConfigurators()
        {
            RegisterConfigurator(new PostgreSQLConfigurator());
        }

        public PostgreSQLPersistenceHandleDesigner(){}

        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues) {
            base.InitializeNewComponent(defaultValues);
            // Called after the base setup so the defaults are in place first.
            base.InitializeComponent(new PostgreSQLConfigurator());
        }
    }
}
