using System.ComponentModel;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
    /// <summary>
    /// One engine setup a mapper designer offers as a verb: its caption, the mapper type it is for
    /// and what it sets in the mapper's SqlDatabaseConfig.
    /// </summary>
    public interface IMapperVerbConfigurator
    {
        string Caption();

        /// <summary>The Type of the persistence mapper the setup is for.</summary>
        object PersistenceMapperType();

        void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig);

        bool IsVerbFor(Component component);
    }
}
