namespace Eco.UmlRt
{
    /// <summary>
    /// An expression of the model (constraint bodies, initial values, guards) and the language it is written in.
    /// </summary>
    public interface IExpression
    {
        string Body { get; }
        string Language { get; }
    }
}
