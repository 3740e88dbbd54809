/*
 * Settable strings that name an external component type and give it an external CSS class and
 * style.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IMDPCHolderForExternalComponents
    {
        string CompType { get; set; }
        string ExternalClass { get; set; }
        string ExternalStyle { get; set; }
    }
}
