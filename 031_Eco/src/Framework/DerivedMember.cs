using System;
using Eco.ObjectRepresentation;
using Eco.Support.Deriver;
using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// The value slot of one derived member of one object. Subclasses fill in val from their kind of
	/// derivation (OCL, code, default); this class keeps the value current: it derives on first
	/// read, and when a subscription reports a change it marks the value out of date, tells the
	/// manager (which raises ValueChanged for the member) and derives again on the next read.
	/// </summary>
	internal abstract class DerivedMember : AbstractDeriver
	{
		private readonly DerivedMemberManager m_Manager;

		/// <summary>The object the member belongs to.</summary>
		protected readonly IObjectInstance rootObj;

		/// <summary>The derived member.</summary>
		protected readonly IStructuralFeature member;

		/// <summary>The value of the last derivation.</summary>
		protected object val;

		/// <param name="manager">The manager that owns the slot.</param>
		/// <param name="obj">The object the member belongs to.</param>
		/// <param name="member">The derived member.</param>
		protected DerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
		{
			if (manager == null)
				throw new ArgumentNullException("manager");
			if (obj == null)
				throw new ArgumentNullException("obj");
			if (member == null)
				throw new ArgumentNullException("member");
			m_Manager = manager;
			rootObj = obj;
			this.member = member;
		}

		protected DerivedMemberManager Manager
		{
			get { return m_Manager; }
		}

		/// <summary>
		/// The derived value; derived first when it is out of date.
		/// </summary>
		public object Value
		{
			get
			{
				EnsureCurrent();
				return val;
			}
		}

		/// <summary>
		/// Reports the member as changed, so that whoever shows or uses its value reads it again.
		/// </summary>
		protected override void DoNotifyOutOfDate()
		{
			m_Manager.SendEvent(rootObj.Properties[member], EventArgs.Empty);
		}

		/// <summary>
		/// Drops the subscriptions of the slot, so that the objects it subscribed to no longer
		/// reach it.
		/// </summary>
		internal void Free()
		{
			CancelAllSubscriptions();
		}

		/// <summary>
		/// Checks a derived value against the member: a collection member must get a list, and an
		/// attribute of a value type that does not allow null must get a value.
		/// </summary>
		protected void ValidateValue(object value)
		{
			if (value != null)
				return;
			bool nullAllowed;
			if (member.Type_ is ICollectionType)
				nullAllowed = false;
			else
			{
				IAttribute attribute = member as IAttribute;
				Type valueType = member.Type_ == null ? null : member.Type_.ObjectType;
				nullAllowed = attribute == null || attribute.AllowNull || valueType == null ||
					!valueType.IsValueType || Nullable.GetUnderlyingType(valueType) != null;
			}
			if (!nullAllowed)
			{
				string ownerName = member.Owner != null ? member.Owner.Name : rootObj.UmlClass.Name;
				throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sDeriveAndSubscribeReturnedNull(ownerName, member.Name));
			}
		}
	}
}
