using System.ComponentModel;
using Eco.Globalization;
using Eco.Services;

namespace Eco.Persistence
{
    /// <summary>
    /// Base class to provide an implementation of IPersistenceMapper that wraps a ProviderId and is 
    /// streamable into ModelTree.
    /// </summary>
    [LocalizableCategory("Eco.Persistence.ersistenceMapper", "ComponentCategoryPersistence")]
    public abstract class PersistenceMapper : Component, IPersistencemapperProvider
    {
        /// <summary>
        /// Abstract method to implement to wrap a IPersistenceMapper to be streamable.
        /// </summary>
        /// <param name="typeSystemService">Serice from which the implmentation might find some config data</param>
        /// <returns>Persistence Mapper</returns>
        public abstract IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService);
        /// <summary>
        /// Abstract method to implement to wrap a IPersistenceMapper to be streamable.
        /// </summary>
        /// <param name="persistenceMapper">Persistence mapper</param>
        public abstract void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper);



    }

}
