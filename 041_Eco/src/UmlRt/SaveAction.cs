namespace Eco.UmlRt
{
    /// <summary>
    /// What happens to a member when its object is saved (tag Eco.SaveAction): nothing, the value is
    /// frozen after the first save, or the database assigns it. Frozen and DBAssigned are other names.
    /// </summary>
    public enum SaveAction
    {
        None,
        Freeze,
        DbAssign,
        Frozen = Freeze,
        DBAssigned = DbAssign
    }
}
