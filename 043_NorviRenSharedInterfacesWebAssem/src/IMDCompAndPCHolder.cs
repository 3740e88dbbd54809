/*
 * Common base for component holders: an XML element, a context object, and the view client they
 * belong to.
 */
using System.Xml.Linq;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IMDCompAndPCHolder
    {
        XElement XElement { get; }
        IVMClassObject ContextIVMClassObject { get; }
        IViewClient ViewClient { get; }

    }
}
