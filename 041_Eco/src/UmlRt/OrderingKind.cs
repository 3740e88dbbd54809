namespace Eco.UmlRt
{
    /// <summary>
    /// Whether the links of an association end keep an order. The lower case names and Sequential are
    /// other names of the same two values, used by older code.
    /// </summary>
    public enum OrderingKind
    {
        Unordered = 0,
        Ordered = 1,
        unordered = Unordered,
        ordered = Ordered,
        Sequential = Ordered
    }
}
