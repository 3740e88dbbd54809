using Eco.ObjectRepresentation;
using System;

namespace Eco.Services
{
	/// <summary>
	/// Contexts are keyed by guid and ended by LeaveContext; ForgetAboutContext drops the guid for
	/// good.
	/// </summary>
	public interface IDirtyListForContextService
	{
		/// <summary>
		/// Enter the guid context
		/// </summary>
		/// <param name="guid">The new guid for the new instance</param>
		void EnterContext(Guid guid);
		/// <summary>
		/// End the guid context
		/// </summary>
		/// <param name="guid">The new guid for the new instance</param>
		void LeaveContext(Guid guid);

		/// <summary>
		/// No more references to the supplied guid
		/// </summary>
		/// <param name="guid">The new guid for the new instance</param>
		void ForgetAboutContext(Guid guid);

		/// <summary>
		/// Returns the current context
		/// </summary>
		/// <returns></returns>
		Guid GetCurrentContext();

		/// <summary>
		/// Gets the dirty list for the sent in context
		/// </summary>
		/// <param name="guid"></param>
		/// <returns></returns>
		IObjectList GetContextDirtyList(Guid guid);
	}
}
