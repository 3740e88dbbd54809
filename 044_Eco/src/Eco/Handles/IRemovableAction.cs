/*
 * An action that reports whether it matches a given owner for revert.
 */
namespace Eco.Handles
{
    public interface IRemovableAction
    {
        bool Match(object ownerForRevert);
    }
}
