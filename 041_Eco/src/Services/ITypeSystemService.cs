/*
 * Exposes a type system and a static service provider as a COM-visible pair of read-only
 * properties.
 */
using System;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [Guid("996CAAAD-1E83-4A72-92A2-602414E0EE51")]
    [ComVisible(true)]
    public interface ITypeSystemService
	{
		IEcoTypeSystem TypeSystem { get; }
		IEcoServiceProvider StaticEcoServices { get; }
	}
}
