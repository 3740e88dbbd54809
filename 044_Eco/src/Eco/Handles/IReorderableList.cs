/*
 * Reports whether moving is supported and moves an item between two indexes.
 */
namespace Eco.Handles
{
    public interface IReorderableList
    {
        bool SupportsMove { get; }
        void Move(int from, int to);
    }
}
