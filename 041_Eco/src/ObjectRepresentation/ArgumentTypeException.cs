namespace Eco.ObjectRepresentation
{
    using System;
    using System.Runtime.Serialization;
    using Eco.Interfaces;

    /// <summary>
    /// Thrown when a value given to an element is not of the .NET type the element needs.
    /// </summary>
    [Serializable]
    public class ArgumentTypeException : ArgumentException
    {
        /// <param name="expectedType">The type the value should have had.</param>
        public ArgumentTypeException(Type expectedType)
            : base(InterfacesStringRes.sArgumentIsNotA(expectedType))
        {}

        /// <param name="actualType">The type of the value given.</param>
        /// <param name="expectedType">The type the value should conform to.</param>
        public ArgumentTypeException(Type actualType, Type expectedType)
            : base(InterfacesStringRes.sDoesNotConform(actualType, expectedType))
        {}

        protected ArgumentTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
