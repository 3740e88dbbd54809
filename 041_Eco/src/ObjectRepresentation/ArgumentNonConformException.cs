namespace Eco.ObjectRepresentation
{
    using System;
    using System.Runtime.Serialization;
    using Eco.Interfaces;

    /// <summary>
    /// Thrown when an element given to a collection or variable is of a model type that does not
    /// conform to the type it needs.
    /// </summary>
    [Serializable]
    public class ArgumentNonConformException : ArgumentException
    {
        /// <param name="actualTypeName">Name of the type of the element given.</param>
        /// <param name="expectedTypeName">Name of the type it should conform to.</param>
        public ArgumentNonConformException(string actualTypeName, string expectedTypeName)
            : base(InterfacesStringRes.sDoesNotConform(actualTypeName, expectedTypeName))
        {}

        protected ArgumentNonConformException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
