using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Base of the exceptions that the framework itself throws.
    /// </summary>
    [Serializable]
    public class EcoException : Exception
    {
        public EcoException()
        {}
        public EcoException(string message) : base(message)
        {}
        public EcoException(string message, Exception innerException) : base(message, innerException)
        {}
        protected EcoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
