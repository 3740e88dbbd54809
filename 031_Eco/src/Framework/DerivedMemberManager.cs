using System;
using System.Collections.Generic;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
namespace Eco.Framework
{
	/// <summary>
	/// Handles and manages derilved members.
	/// </summary>
	public sealed class DerivedMemberManager : IDerivedMemberManager, IExecutionAndDebug
	{
		private readonly IAutoSubscriptionService m_AutoSubscriptionService;

		/// <summary>
		/// Returns the AutoSubscriptionService that should be used with code based derivations.
		/// </summary>
		public IAutoSubscriptionService AutoSubscriptionService
		{
			get
			{
				return m_AutoSubscriptionService;
			}
		}

		/// <summary>
		/// Lazily creates and caches one derived member per object and feature; later calls return
		/// the cached instance, so the kind chosen here sticks for that pair.
		/// </summary>
		private DerivedMember GetEnsuredDerivedMember(IObjectInstance obj, IStructuralFeature member)
		{
			int memberIndex = member.IndexInAllStructuralFeatures;
			// The outer list is indexed by feature index and padded with nulls; for index 5 with 2
			// entries, four nulls are appended before reading.
			while(memberIndex >= m_MemberLists.Count)
				m_MemberLists.Add(null);
			Dictionary<IFeatured, DerivedMember> memberList = m_MemberLists[memberIndex];
			if(memberList == null)
			{
				memberList = new Dictionary<IFeatured, DerivedMember>();
				m_MemberLists[memberIndex] = memberList;
			}
			
			DerivedMember loc;
			if(!memberList.TryGetValue(obj, out loc))
			{
				// The choice order matters: a non-empty expression wins over a code method, and
				// only when neither exists does the type default apply.
				string ocl = obj.UmlClass.GetDerivationOcl(member);
				if(ocl != null && ocl.Length > 0)
					loc = new OclDerivedMember(this, obj, member);
				else
				{
					if(member.DeriveAndSubscribeMethod != null)
					{
						if(member.IsAutoDerived)
							loc = new CodeAutoDerivedMember(this, obj, member);
						else
							loc = new CodeDerivedMember(this, obj, member);
					}
					else
						loc = new DefaultDerivedMember(this, obj, member);
				}
				memberList[obj] = loc;
			}
			return loc;
		}

		/// <summary>
		/// Constructer
		/// </summary>
		public DerivedMemberManager(IAutoSubscriptionService autoSubscriptionService)
		{
			// A manager cannot work without a subscription service because code derivations use it
			// on every evaluation.
			if(autoSubscriptionService == null)
				throw new ArgumentNullException("m_AutoSubscriptionService");
			m_AutoSubscriptionService = autoSubscriptionService;
		}


		/// <summary>
		/// Fired when a derived value has been changed.
		/// </summary>
		public event ValueChangedDelegate ValueChanged;

		/// <summary>
		/// Returns the instantiated value of the member.
		/// </summary>
		/// <param name="prop">The Property that represents what is tagged to be derived.</param>
		public object GetMemberValue(IProperty prop)
		{
			if(prop == null)
				throw new ArgumentNullException("prop");

			// An owner that is not an object instance becomes null here and reaches the lookup as
			// a null key.
			return GetEnsuredDerivedMember(prop.Owner as IObjectInstance, prop.StructuralFeature).Value;
		}

		/// <summary>
		/// Tests wether a derived member has been accessed.
		/// </summary>
		/// <param name="prop">The Property that represents what is tagged to be derived.</param>
		/// <returns>ture indicates that the value will be calculated on access.</returns>
		public bool GetIsDerived(IProperty prop)
		{
			if(prop == null)
				throw new ArgumentNullException("prop");

			// This only inspects the cache and never creates an entry, so true means the value has
			// already been set up once.
			int memberIndex = prop.StructuralFeature.IndexInAllStructuralFeatures;
			if(memberIndex >= m_MemberLists.Count)
				return false;
			Dictionary<IFeatured, DerivedMember> memberList = m_MemberLists[memberIndex];
			if(memberList == null)
				return false;
			DerivedMember derivedMember;
			return memberList.TryGetValue(prop.Owner, out derivedMember);
		}

		private readonly List<Dictionary<IFeatured, DerivedMember>> m_MemberLists = new List<Dictionary<IFeatured, DerivedMember>>();

		/// <summary>
		/// Drops the subscriptions of all derived members and forgets them, along with the handlers
		/// of ValueChanged; values asked for afterwards are derived anew.
		/// </summary>
		public void CleanForFree()
		{
			foreach (Dictionary<IFeatured, DerivedMember> memberList in m_MemberLists)
			{
				if (memberList == null)
					continue;
				foreach (DerivedMember derivedMember in memberList.Values)
					derivedMember.Free();
			}
			m_MemberLists.Clear();
			ValueChanged = null;
		}

		/// <summary>
		/// Frees the derived members of deleted objects; they cannot be read again.
		/// </summary>
		public void PruneResources(bool LowMemoryCondition)
		{
			foreach (Dictionary<IFeatured, DerivedMember> memberList in m_MemberLists)
			{
				if (memberList == null)
					continue;
				List<IFeatured> deleted = new List<IFeatured>();
				foreach (KeyValuePair<IFeatured, DerivedMember> entry in memberList)
				{
					IObject obj = entry.Key as IObject;
					if (obj != null && obj.Deleted)
						deleted.Add(entry.Key);
				}
				foreach (IFeatured owner in deleted)
				{
					memberList[owner].Free();
					memberList.Remove(owner);
				}
			}
		}

		/// <summary>
		/// Counts of the derived members the manager holds.
		/// </summary>
		public class DerivedMemberManagerRuntimeInformation : EcoRuntimeInformation
		{
			public int DerivedMemberCount;
			public int MemberWithDerivedValuesCount;
		}

		public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth = 10)
		{
			DerivedMemberManagerRuntimeInformation result = new DerivedMemberManagerRuntimeInformation();
			foreach (Dictionary<IFeatured, DerivedMember> memberList in m_MemberLists)
			{
				if (memberList == null || memberList.Count == 0)
					continue;
				result.MemberWithDerivedValuesCount++;
				result.DerivedMemberCount += memberList.Count;
			}
			return result;
		}

		internal void SendEvent(IProperty prop, EventArgs args)
		{
			// Raised only when at least one handler is attached.
			if(ValueChanged != null)
				ValueChanged(prop, args);
		}
	}
}
