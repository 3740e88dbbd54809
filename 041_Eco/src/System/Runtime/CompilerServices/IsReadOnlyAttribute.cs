/*
 * Marker attribute for structs and delegates, not inherited, with no members.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
