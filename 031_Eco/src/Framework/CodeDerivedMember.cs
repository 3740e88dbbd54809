using System.Reflection;
namespace Eco.Framework
{
	/// <summary>
	/// Designates a value derivation backed by code.
	/// </summary>
	internal sealed class CodeDerivedMember : DerivedMember
	{
		/// <summary>
		/// Create a new instance backed with code.
		/// </summary>
		/// <param name="manager">The DerivedMemberManager, there should only exist one of those per IApplicationDomain.</param>
		/// <param name="obj">The ObjectInstance in which this slot exists.</param>
		/// <param name="member">The Uml member to apply this to.</param>
		public CodeDerivedMember(DerivedMemberManager manager, Eco.ObjectRepresentation.IObjectInstance obj, Eco.UmlRt.IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		/// <summary>
		/// Derive the value and re-subscribe to reevaluate when needed.
		/// </summary>
		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			// Without a derivation method the slot keeps its previous value and nothing is
			// validated.
			MethodInfo deriveAndSubscribe = member.DeriveAndSubscribeMethod;
			if(deriveAndSubscribe != null)
			{
				// The method receives the two subscribers explicitly, so it chooses what to
				// subscribe to itself.
				object[] callParameters = new object[]
					{
						ReevaluateSubscriber, ResubscribeSubscriber
					};

				// Starting with a null subscriber keeps accesses made inside the method from being
				// subscribed automatically, since the method subscribes by hand.
				using(Manager.AutoSubscriptionService.StartSubscribe(null))
				{
					val = deriveAndSubscribe.Invoke(rootObj.AsObject, callParameters);
				}

				ValidateValue(val);
			}
		}
	}
}
