namespace Eco.ObjectImplementation
{
    /// <summary>
    /// Implemented by generated classes: reads and writes the class's own members by loopback
    /// index.
    /// </summary>
    public interface ILoopBack
    {
        object get_MemberByIndex(int index);
        void set_MemberByIndex(int index, object value);
    }
}
