using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Thrown when the object-relational mapping of the model is incomplete or inconsistent, so
    /// objects cannot be stored or fetched with it.
    /// </summary>
    [Serializable]
    public class InvalidMappingException : EcoException
    {
        public InvalidMappingException(string message) : base(message)
        {}
        protected InvalidMappingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
