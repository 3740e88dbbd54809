namespace Eco.UmlRt
{
    /// <summary>
    /// A trigger fired by calling a trigger method of the class.
    /// </summary>
    public interface IMethodTrigger : ITrigger
    {
        IMethod Method { get; }
    }
}
