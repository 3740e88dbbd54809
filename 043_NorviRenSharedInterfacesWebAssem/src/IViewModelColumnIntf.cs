/*
 * Column metadata: a runtime name, a display string, and a detail association class.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IViewModelColumnIntf
    {
        string RuntimeName { get; }
        string PresentationString { get; }

        IViewModelClassIntf DetailAssociation { get; }
    }
}
