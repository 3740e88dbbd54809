/*
 * Three severity levels, numbered 0 to 2 with Error first.
 */
namespace Eco.UmlRt
{
    public enum ErrorLevel {
        Error = 0,
        Warning = 1,
        Information = 2
    }
}
