using System;
using System.Collections.Generic;
using System.Linq;

namespace Eco.Services
{
	using Eco.ObjectRepresentation;
	using Eco.Services;

	/// <summary>
	/// Provides helpful methods for working with lists.
	/// </summary>
	public sealed class ObjectListHelper
	{
		/// <summary>
		/// Ensure that the object is fetched (that it's page is fetched if the object is not already loaded)
		/// </summary>
		/// <param name="list">List</param>
		/// <param name="obj">The obj</param>
		public static void EnsureFetchedPage(IObjectList list, IObjectInstance obj)
		{
			IPersistenceService persistenceService = EcoServiceHelper.GetPersistenceService(obj);
			// Objects that are already loaded need no fetch.
			if (!persistenceService.IsLoaded(obj))
			{
				Eco.Framework.IFetchConsolidationService fetchConsolidationService = EcoServiceHelper.GetEcoService<Eco.Framework.IFetchConsolidationService>(obj);
				// Paging is skipped while the consolidation service is in fact-finder mode.
				if (fetchConsolidationService == null || !fetchConsolidationService.IsFetchFactFinderMode())
				{
					int indexInListOfObject = list.IndexOf(obj);
					int pageSize = persistenceService.PageSize;
					// Works out the page that holds the object. For example, with index 57 and a
					// page size of 20, the page is 2 and indexes 40..59 are fetched, clamped to
					// Count-1 at the end of the list. The division requires a PageSize above zero.
					int page = indexInListOfObject / pageSize;
					int firstIndexInPageToBeFetched = page * pageSize;
					int lastIndexInPageToBeFetched = Math.Min((page + 1) * pageSize - 1, list.Count - 1);
					persistenceService.EnsureRange(list, firstIndexInPageToBeFetched, lastIndexInPageToBeFetched);
				}
			}
		}

		/// <summary>
		/// Enumerates the objects of the list through its indexer, so that each object not yet
		/// loaded has its page fetched when it is reached rather than one object at a time.
		/// </summary>
		/// <param name="list">List</param>
		public static IEnumerator<IObjectInstance> GetObjectListEnumerator(IObjectList list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			// Count is read on every step, so objects added or removed while enumerating are
			// taken into account.
			for (int i = 0; i < list.Count; i++)
				yield return list[i];
		}
	}
}
