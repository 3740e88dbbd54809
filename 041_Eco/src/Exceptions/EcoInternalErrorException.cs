using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Thrown when the framework finds itself in a state that its own code should have made
    /// impossible; it points at a defect rather than at a user error.
    /// </summary>
    [Serializable]
    public class EcoInternalErrorException : EcoException
    {
        public EcoInternalErrorException(string message) : base(message)
        {}
        protected EcoInternalErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
