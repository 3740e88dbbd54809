/*
 * Sets a maximum length on an object of any type, typed only as object.
 */
namespace Eco.Handles
{
    public interface IMaxLengthSupportProvider
    {
        void SetMaxLength(object obj);
    }
}
