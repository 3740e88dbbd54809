namespace Eco.ObjectRepresentation
{
    using System;

    /// <summary>
    /// Gives the services of an object space (an EcoSpace, or something that stands for one).
    /// </summary>
    public interface IEcoServiceProvider
    {
        /// <summary>The service registered for the type, or null.</summary>
        object GetEcoService(Type serviceType);
        T GetEcoService<T>() where T : class;
        T GetEcoService<T>(object key) where T : class;
        void RegisterEcoService<T>(T service) where T : class;
        void RegisterEcoService<T>(object key, T service) where T : class;
    }
}
