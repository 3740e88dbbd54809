/*
 * Exposes a variable's name, its element handle and a data-transfer JSON string.
 */
using Eco.Handles;
using Eco.UmlRt;

namespace Eco.Handles
{
    public interface IOclVariable
    {
        string VariableName { get; }
        IElementHandle ElementHandle { get;}
        string GetAsDataTransferJson();
    }
}
