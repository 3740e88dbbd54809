namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// IElement helpers.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>The element as an object, or null when it is not one.</summary>
        public static IObject AsIObject(this IElement element)
        {
            return element as IObject;
        }
    }
}
