namespace Eco.Persistence.Impl
{
    /// <summary>
    /// Marks the member mapper that stores the object itself (its id), not a member value; such a
    /// mapper does not move values through parameters or fields.
    /// </summary>
    public interface IObjectMemberMapper
    {
    }
}
