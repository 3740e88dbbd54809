/*
 * Extends the base holder with a settable flex style string and two grid-cell flags.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IMDCompHolder:IMDCompAndPCHolder
    {
        string FlexStyling { get; set; }

        bool IsGridCell { get; }

        bool IsGridEditable { get; }
    }
}
