/*
 * Marker attribute for structs only, not inherited, carrying no data.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Struct, Inherited = false)]
    internal sealed class IsByRefLikeAttribute : Attribute
    {
    }
}
