namespace Eco.ObjectImplementation
{
    /// <summary>
    /// Service of an object space that makes the content of a new generated object; found with
    /// GetEcoService in the object's constructor.
    /// </summary>
    public interface IInternalObjectContentFactory
    {
        /// <summary>Creates the content and gives it to the object (ILoopBack2.SetContent).</summary>
        void CreateContent(ILoopBack obj);
        /// <summary>Undoes CreateContent when the object's constructor failed.</summary>
        void CreateContentFailed(IContent content, object obj);
    }
}
