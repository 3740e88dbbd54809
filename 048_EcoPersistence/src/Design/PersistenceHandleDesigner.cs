using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Eco.Persistence.Design
{
    /// <summary>
    /// Designer of the SQL persistence mappers: the engine setups registered for the component's mapper
    /// type are its verbs; each sets the mapper's SqlDatabaseConfig to its engine's settings (a
    /// subclass applies its default setup to a new component).
    /// </summary>
    public class PersistenceHandleDesigner : ComponentDesigner
    {
        private static readonly List<IMapperVerbConfigurator> c_Configurators = new List<IMapperVerbConfigurator>();

        public static void RegisterConfigurator(IMapperVerbConfigurator configurator)
        {
            c_Configurators.Add(configurator);
        }

        private bool IsFor(IMapperVerbConfigurator configurator)
        {
            Type mapperType = configurator.PersistenceMapperType() as Type;
            return mapperType != null && mapperType.IsInstanceOfType(Component)
                && configurator.IsVerbFor(Component as Component);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection verbs = new DesignerVerbCollection();
                foreach (IMapperVerbConfigurator configurator in c_Configurators)
                {
                    if (!IsFor(configurator))
                        continue;
                    verbs.Add(new DesignerVerb(configurator.Caption(), delegate { InitializeComponent(configurator); }));
                }
                return verbs;
            }
        }

        /// <summary>
        /// Sets the mapper's SqlDatabaseConfig as the configurator says, as one undoable change.
        /// </summary>
        protected void InitializeComponent(IMapperVerbConfigurator configurator)
        {
            PersistenceMapperDb mapper = Component as PersistenceMapperDb;
            if (mapper == null)
                return;
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            DesignerTransaction transaction = host != null ? host.CreateTransaction(configurator.Caption()) : null;
            try
            {
                if (changeService != null)
                    changeService.OnComponentChanging(Component, null);
                configurator.ConfigureBackend(mapper.SqlDatabaseConfig);
                if (changeService != null)
                    changeService.OnComponentChanged(Component, null, null, null);
                if (transaction != null)
                    transaction.Commit();
            }
            finally
            {
                if (transaction != null)
                    ((IDisposable)transaction).Dispose();
            }
        }
    }
}
