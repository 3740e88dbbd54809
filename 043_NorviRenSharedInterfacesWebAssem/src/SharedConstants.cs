/*
 * Holds one shared string constant, named as an appendix that marks a design start.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public static class SharedConstants
    {
        public const string NameAppendixToStartDesign = "---DESIGNSTART";
    }
}
