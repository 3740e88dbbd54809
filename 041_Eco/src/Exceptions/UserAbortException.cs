using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Thrown when the user declines to go on with an operation that asked for confirmation;
    /// callers catch it to stop quietly.
    /// </summary>
    [Serializable]
    public class UserAbortException : EcoException
    {
        public UserAbortException()
        {}
        protected UserAbortException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
