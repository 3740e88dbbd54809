/*
 * Declares a public class that has no members.
 */
namespace Eco.MVC
{
    public class EcoSpaceRequestInfo
    {
    }
}
