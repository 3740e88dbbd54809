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

        /// <summary>Assigns the value to the element unless the element is read only (then it is left as it is).</summary>
        public static void AssignSafe(this IElement element, IElement value)
        {
            if (element.ReadOnly)
                return;
            if (value == null)
                element.AsObject = null;
            else
                element.Assign(value);
        }
    }
}
