namespace Eco.Framework
{
	/// <summary>
	/// Designates a value derivation backed by ocl.
	/// </summary>
	internal sealed class OclDerivedMember : DerivedMember
	{
		/// <summary>
		/// Create a new instance backed with ocl.
		/// </summary>
		/// <param name="manager">The DerivedMemberManager, there should only exist one of those per IApplicationDomain.</param>
		/// <param name="obj">The ObjectInstance in which this slot exists.</param>
		/// <param name="member">The Uml member to apply this to.</param>
		public OclDerivedMember(DerivedMemberManager manager, Eco.ObjectRepresentation.IObjectInstance obj, Eco.UmlRt.IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		/// <summary>
		/// Derive the value and re-subscribe to reevaluate when needed.
		/// </summary>
		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			Eco.Services.IOclService oclSrv = rootObj.ServiceProvider.GetEcoService(typeof(Eco.Services.IOclService)) as Eco.Services.IOclService;
			// The expression is looked up per call from the object's class, so each derivation
			// sees the current model; both subscribers get hooked so later changes trigger a
			// reevaluation.
			Eco.ObjectRepresentation.IElement tmp = oclSrv.EvaluateAndSubscribe(rootObj, rootObj.UmlClass.GetDerivationOcl(member), ReevaluateSubscriber, ResubscribeSubscriber);
			// A null element leaves val as it was and skips validation.
			if(tmp != null)
			{
				// Primitive results are converted to the member's declared type; a primitive with
				// a null object falls through and stores null unchanged.
				if(tmp.UmlType is Eco.UmlRt.IPrimitiveType && tmp.AsObject != null)
					val = (tmp.UmlType as Eco.UmlRt.IPrimitiveType).AssignConvertAsObject(tmp.AsObject, member.Type_);
				else
					val = tmp.AsObject;
				ValidateValue(val);
			}
		}
	}
}
