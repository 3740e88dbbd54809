using System.Collections;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Handle helpers used by the view model classes.
    /// </summary>
    internal static class HandleExtensions
    {
        /// <summary>The rows of an expression handle: the elements its expression gives.</summary>
        internal static IEnumerable GetList(this ExpressionHandle handle)
        {
            IElementCollection ec = handle.Element as IElementCollection;
            if (ec == null)
                return new object[0];
            return ec;
        }
    }
}
