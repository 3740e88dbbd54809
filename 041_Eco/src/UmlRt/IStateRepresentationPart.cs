namespace Eco.UmlRt
{
    /// <summary>
    /// A part of the stored representation of an object's state.
    /// </summary>
    public interface IStateRepresentationPart
    {
    }
}
