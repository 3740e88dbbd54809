namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// An element that is a variable (made by IVariableFactoryService.CreateVariable), not a
    /// member of an object.
    /// </summary>
    public interface IVariable : IElement
    {
    }
}
