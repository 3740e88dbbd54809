/*
 * Designs MySQL persistence handles by registering the MySQL 4 and MySQL 5 configurators once for
 * the type, then setting up each new component with the MySQL 5 configurator.
 */
using System.Collections.Generic;
using System.Collections;

namespace Eco.Persistence.Design {
  public class MySqlPersistenceHandleDesigner : PersistenceHandleDesigner
  {
    static MySqlPersistenceHandleDesigner()
    {
      // The static constructor runs a single time, so the configurators are registered once.
      RegisterConfigurators();
    }

    private static void RegisterConfigurators()
    {
      PersistenceHandleDesigner.RegisterConfigurator(new MySql4Configurator());
      PersistenceHandleDesigner.RegisterConfigurator(new MySql5Configurator());
    }

    public override void InitializeNewComponent(IDictionary defaultValues)
    {
      base.InitializeNewComponent(defaultValues);
      base.InitializeComponent(new MySql5Configurator());
    }

  }
}
