/*
 * Menu kinds, where Default and MoreMenu share the values of normal and seekergridmore.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public enum MenuType
    {
        normal,
        seekergridmore,
        None,
        Context,
        Default = normal,
        MoreMenu = seekergridmore
    }
}
