using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Thrown by a server when a client tries to save with a model whose checksum differs from
    /// the server's model.
    /// </summary>
    [Serializable]
    public class UpdateWithWrongModelException : EcoException
    {
        public UpdateWithWrongModelException(string message) : base(message)
        {}
        protected UpdateWithWrongModelException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
