/*
 * Declares a COM-visible persistence contract that takes conditions, object lists and enumerables
 * of IEcoObject, and returns object lists, elements, tuple collections, datablocks or flags.
 * Generic members accept any IEnumerable<T> whose T is constrained to IEcoObject, so typed lists
 * can be passed without casting. Only the two GetAllWithCondition overloads are hidden from COM;
 * the value, tuple and datablock queries stay visible to COM clients.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Eco.Persistence;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.DataRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// The Guid fixes the COM interface identifier, so changing it breaks COM clients that were
	/// built against the current one.
	/// </summary>
	[Guid("E9DB2B3D-7A00-4625-B705-CEDA65CDDD27")]
    [ComVisible(true)]
    public interface IPersistenceService
	{
		// List
		void UpdateDatabaseWithList<T>(IEnumerable<T> list) where T : IEcoObject;

		// PersistenceService
		bool SupportsSync { get; }
		void Refresh(bool fetchValues);
		void RetrieveChanges();
		void RetrieveChanges(out DBChangeCollection ignoredChanges);
		IChange[] GetChanges();
		void ApplyAllChanges();
		[ComVisible(false)] IObjectList GetAllWithCondition(AbstractCondition condition);
		/// <summary>
		/// This overload and the three queries below all take maxAnswers and then offset, in that
		/// order.
		/// </summary>
		[ComVisible(false)] IObjectList GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset);
		IElement GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset, IClassifier resultType);
		IElementCollection GetTuplesWithCondition(AbstractCondition condition, int maxAnswers, int offset, IClassifier resultType);
		Datablock GetObjectsWithCondition(AbstractCondition condition, int maxAnswers, int offset);
		void EnsureEnclosure(IObjectList objects);
		void Unload<T>(IEnumerable<T> objects) where T : IEcoObject;
		void DiscardChanges<T>(IEnumerable<T> objects) where T : IEcoObject;
		bool IsLoaded(IEcoObject obj);
		void EnsureRange(IObjectList objects, int fromIndex, int toIndex);
		bool IsRangeEnsured(IObjectList objects, int fromIndex, int toIndex);
		void EnsureObject(IObjectInstance obj);
		IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, string memberName) where T : IEcoObject;
		IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, IAssociationEnd associationEnd) where T : IEcoObject;
		bool IsPersistent { get; }
		int PageSize { get; set; }
		void SuspectExternalUpdateInvalidate<T>(IEnumerable<T> list) where T : IEcoObject;
		event EventHandler InvalidationsDone;
		event EventHandler<InvalidateByRealtimeDoneArgs> InvalidateByRealtimeDone;
		DateTime LatestServerRestartDiscovered { get; }
		bool RefreshSafePeriodic(int secsapart);
	}
}
