namespace Eco.UmlRt
{
    /// <summary>
    /// A tag and its value on a model element.
    /// </summary>
    public interface ITaggedValue
    {
        string Tag { get; }
        string Value { get; }
    }
}
