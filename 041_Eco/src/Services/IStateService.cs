/*
 * Declares a COM-visible query contract that returns Boolean state flags for either a whole
 * IEcoObject or a single IProperty.
 */
using System;

namespace Eco.Services
{
	using ObjectRepresentation;
    using System.Runtime.InteropServices;
    using UmlRt;

    [Guid("1CAEA52A-8DB8-407F-8916-4E3E4FA772CC")]
    [ComVisible(true)]
    public interface IStateService
	{
		bool IsDirty(IEcoObject obj);
		bool IsDirty(IProperty prop);
		bool IsInvalid(IProperty prop);
		bool IsNew(IEcoObject obj);
	}
}
