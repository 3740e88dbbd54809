namespace Eco.Persistence.Default
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception class to be throwd if an incorrect Field type is
    /// encountered.
    /// </summary>
    [Serializable]
    public class InvalidFieldTypeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Eco.Persistence.Default.InvalidFieldTypeException"/> class.
        /// </summary>
        public InvalidFieldTypeException()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Eco.Persistence.Default.InvalidFieldTypeException"/> class.
        /// </summary>
        /// <param name="message"><see cref="Exception.Message"/></param>
        public InvalidFieldTypeException(string message)
            : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Eco.Persistence.Default.InvalidFieldTypeException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">Inner <see cref="Exception"/> that is appended to this <see cref="Exception"/>.</param>
        public InvalidFieldTypeException(String message, Exception inner)
            : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Eco.Persistence.Default.InvalidFieldTypeException"/> class from a serialized data stream.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The context information.</param>
        protected InvalidFieldTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
