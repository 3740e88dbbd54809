using System;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A model element that belongs to a type system. Errors found while the model is built are
    /// passed on to the type system's error log.
    /// </summary>
    public abstract class UmlRtElementWithSystem : UmlRtElement, IErrorLogger
    {
        private readonly IEcoTypeSystem m_TypeSystem;

        protected UmlRtElementWithSystem(string name, IEcoTypeSystem typeSystem)
            : base(name)
        {
            m_TypeSystem = typeSystem;
        }

        public IEcoTypeSystem TypeSystem
        {
            get { return m_TypeSystem; }
        }

        #region IErrorLogger Members

        /// <summary>
        /// A type system that keeps no error log gets the error thrown as InvalidOperationException.
        /// </summary>
        public void InitializationError(bool browsable, string message)
        {
            IErrorLogger logger = m_TypeSystem as IErrorLogger;
            if (logger == null)
                throw new InvalidOperationException(message);
            logger.InitializationError(browsable, message);
        }

        public void InitializationError(bool browsable, string message, params object[] args)
        {
            InitializationError(browsable, string.Format(System.Globalization.CultureInfo.CurrentCulture, message, args));
        }

        #endregion
    }
}
