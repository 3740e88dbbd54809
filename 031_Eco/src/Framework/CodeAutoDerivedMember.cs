using System.Reflection;
namespace Eco.Framework
{
	/// <summary>
	/// Designates a value derivation backed by code.
	/// </summary>
	internal sealed class CodeAutoDerivedMember : DerivedMember
	{
		/// <summary>
		/// Create a new instance backed with code.
		/// </summary>
		/// <param name="manager">The DerivedMemberManager, there should only exist one of those per IApplicationDomain.</param>
		/// <param name="obj">The ObjectInstance in which this slot exists.</param>
		/// <param name="member">The Uml member to apply this to.</param>
		public CodeAutoDerivedMember(DerivedMemberManager manager, Eco.ObjectRepresentation.IObjectInstance obj, Eco.UmlRt.IStructuralFeature member)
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
				// Every member read during the call is recorded against the resubscribe
				// subscriber, which is why the method takes no arguments.
				using(Manager.AutoSubscriptionService.StartSubscribe(ResubscribeSubscriber))
				{
					if (Eco.UmlRt.Impl.StructuralFeature.IsDeriveByRef(deriveAndSubscribe))
					{
						object[] result = new object[1];
						deriveAndSubscribe.Invoke(rootObj.AsObject, result);
						val = result[0];
					}
					else
						val = deriveAndSubscribe.Invoke(rootObj.AsObject, null);
				}
				ValidateValue(val);
			}
		}
	}
}
