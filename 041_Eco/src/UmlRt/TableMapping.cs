namespace Eco.UmlRt
{
    /// <summary>
    /// Where the members of a class are stored (tag Eco.TableMapping): in its own table, in the table of
    /// its parent, or in the tables of its children. The other names are used by older code.
    /// </summary>
    public enum TableMapping
    {
        Own,
        Parent,
        Children,
        None = Own,
        ParentMapped = Parent,
        MapParent = Parent,
        ChildMapped = Children,
        MapChildren = Children
    }
}
