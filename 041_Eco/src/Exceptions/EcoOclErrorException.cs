using System;
using System.Runtime.Serialization;

namespace Eco.Exceptions
{
    /// <summary>
    /// Base of the errors raised while parsing, type checking or evaluating an OCL expression.
    /// It tells where in which expression the error is; when the message was built from a
    /// template, the template and its arguments are kept as well.
    /// </summary>
    [Serializable]
    public abstract class EcoOclErrorException : EcoException
    {
        protected EcoOclErrorException(string message) : base(message)
        {}
        protected EcoOclErrorException(string message, Exception innerException) : base(message, innerException)
        {}
        protected EcoOclErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        /// <summary>
        /// Character position of the error in Expression; 0 when unknown.
        /// </summary>
        public abstract int Position { get; }

        /// <summary>
        /// The expression the error was raised for.
        /// </summary>
        public abstract string Expression { get; }

        /// <summary>
        /// True when the error comes from a defect in the OCL implementation rather than from the
        /// expression.
        /// </summary>
        public abstract bool InternalError { get; }

        /// <summary>
        /// Format string the message was built from, or null when the message was given as is.
        /// </summary>
        public string MessageTemplate { get; set; }

        /// <summary>
        /// Arguments that were put into MessageTemplate, or null.
        /// </summary>
        public object[] MessageArgs { get; set; }
    }
}
