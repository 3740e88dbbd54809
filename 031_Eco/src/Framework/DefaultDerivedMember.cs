namespace Eco.Framework
{
	/// <summary>
	/// Designates a value derivation that yields the default value of the member's type.
	/// </summary>
	internal sealed class DefaultDerivedMember : DerivedMember
	{
		/// <summary>
		/// Create a new instance that yields default values.
		/// </summary>
		/// <param name="manager">The DerivedMemberManager, there should only exist one of those per IApplicationDomain.</param>
		/// <param name="obj">The ObjectInstance in which this slot exists.</param>
		/// <param name="member">The Uml member to apply this to.</param>
		public DefaultDerivedMember(DerivedMemberManager manager, Eco.ObjectRepresentation.IObjectInstance obj, Eco.UmlRt.IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		/// <summary>
		/// Derive the value and re-subscribe to reevaluate when needed.
		/// </summary>
		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			// Single object references default to no object.
			if(member.Type_ is Eco.UmlRt.IClass)
			{
				val = null;
			}
			else if(member.Type_ is Eco.UmlRt.ISimpleType)
			{
				// Simple types take the default content their type declares.
				val = (member.Type_ as Eco.UmlRt.ISimpleType).DefaultContent;
			}
			else if(member.Type_ is Eco.UmlRt.ICollectionType)
			{
				// Collections start as a new empty list, so each derivation yields a fresh
				// instance rather than null.
				val = new System.Collections.ArrayList();
			}
			else
				val = null;
		}
	}
}
