namespace Eco.UmlRt
{
    /// <summary>
    /// A parameter of a method.
    /// </summary>
    public interface IParameter : IModelElement
    {
        IClassifier Type { get; }
    }
}
