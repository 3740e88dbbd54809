using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Service for getting the correct IObjectSpace.
	/// </summary>
	public interface IEcoSpaceService
	{
		/// <summary>
		/// Returns the service itself as the entry point to the current space.
		/// </summary>
		IEcoSpaceService GetEcoSpace();
	}
}
