namespace Eco.UmlRt
{
    /// <summary>
    /// What fires a transition.
    /// </summary>
    public interface ITrigger
    {
    }
}
