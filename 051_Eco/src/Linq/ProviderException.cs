/*
 * Exception subclass carrying a message and, optionally, the inner exception that caused it.
 */
using System;

namespace Eco.Linq
{
    public class ProviderException : Exception
    {
        public ProviderException(string message, Exception ex) : base(message, ex) { }
        public ProviderException(string message) : base(message) {}
    }
}
