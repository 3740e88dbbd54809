/*
 * A COM-visible association contract that exposes its ends by integer index along with a Count, an
 * association class, two derivation flags and a string Id.
 */
using System;
using System.Runtime.InteropServices;
namespace Eco.UmlRt
{
    /// <summary>
    /// Summary description for IAssociation.
    /// </summary>
    [Guid("0F7702F5-F938-4939-965B-370F710F7E41")]
    [ComVisible(true)]
    public interface IAssociation : IModelElement
    {
		IAssociationEnd this[int index] { get; }
		int Count { get; }
		IClass AssociationClass { get; }
        /// <summary>
        /// Marked Obsolete without the error flag, so code that uses it compiles with a warning
        /// rather than failing.
        /// </summary>
        [Obsolete("All properties moved to IAssociation")]
        IEcoAssociation EcoAssociation { get; }
		bool IsDerived { get; }
		bool IsReverseDerived { get; }

		string Id { get; }
	}
}
