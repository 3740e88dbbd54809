using Eco.UmlRt;


namespace Eco.UmlRt
{
    /// <summary>
    /// Summary description for IActivity.
    /// </summary>
    public interface IActivity
    {
        string Language { get; }
        string Body { get; }
    }
}
