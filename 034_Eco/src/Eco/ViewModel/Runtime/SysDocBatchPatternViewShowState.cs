/*
 * Defines three named states; NotShown is zero, and therefore the default.
 */
using System.Runtime.CompilerServices;

namespace Eco.ViewModel.Runtime
{
    public enum SysDocBatchPatternViewShowState
    {
        NotShown,
        DocAdded,
        ViewShowing
    }
}
