using System;
using Eco.Interfaces;
using Eco.Globalization;
using Eco.Exceptions;

namespace Eco.Persistence
{
    /// <summary>
    /// Exception that is thrown if a new ObjectId cant be obtained from a PersistenceProvider.
    /// </summary>
    [Serializable()]
    public class EcoCantGetNewObjectIdException : EcoException
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public EcoCantGetNewObjectIdException()
            : base()
        {

        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="message">Message</param>
        public EcoCantGetNewObjectIdException(string message)
            : base(message)
        {

        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">The exception that triggered this exception.</param>
        public EcoCantGetNewObjectIdException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

    }
}
