/*
 * Declares StateChange, a public class with no members.
 */
namespace NorviRen.Net.Http
{
    public class StateChange
    {
    }
}
