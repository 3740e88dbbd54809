/*
 * Declares four severity levels, from Error at ordinal 0 to Info at ordinal 3.
 */
namespace Eco.Handles.Design
{
    public enum Severity
    {
        Error,
        Warning,
        Hint,
        Info
    }
}
