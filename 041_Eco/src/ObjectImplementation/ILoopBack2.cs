namespace Eco.ObjectImplementation
{
    /// <summary>
    /// Implemented by generated classes: lets the object space attach the content that holds the
    /// object's values.
    /// </summary>
    public interface ILoopBack2 : ILoopBack
    {
        void SetContent(IContent content);
    }
}
