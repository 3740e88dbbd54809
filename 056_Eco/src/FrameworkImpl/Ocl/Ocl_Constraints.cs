using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.Constraints: one row per constraint of the object's class and its superclasses (Broken,
	/// Name, Description, IsDeleteConstraint, ErrorLevel). A constraint is broken when its body
	/// evaluates to false on the object; rows follow the values the bodies read.
	/// </summary>
	public class Ocl_Constraints : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Constraints", new IOclType[] { Support.ObjectType },
				Support.GetOclTypeFor(ConstraintInstanceType.For(Support.TypeSystem).CollectionType));
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			IObject obj = oclParameters.Values[0].Element as IObject;
			if (obj == null)
				return;
			ITupleType rowType = ConstraintInstanceType.For(Support.TypeSystem);
			SubscriberPair subscribers = oclParameters.SubscriberBlock;
			for (IClass cls = obj.UmlClass; cls != null; cls = cls.SuperClass)
			{
				foreach (IConstraint constraint in cls.Constraints)
				{
					bool broken = false;
					if (constraint.Body != null && !string.IsNullOrEmpty(constraint.Body.Body))
					{
						IElement value = Support.OclService.EvaluateAndSubscribe(obj, constraint.Body.Body,
							subscribers == null ? null : subscribers.ValueChangeSubscriber,
							subscribers == null ? null : subscribers.ResubscribeSubscriber);
						broken = value != null && value.AsObject is bool && !(bool)value.AsObject;
					}
					result.Add(new TupleImpl(Support.VariableFactory, rowType,
						new object[] { broken, constraint.Name, constraint.Description, constraint.IsDeleteConstraint, constraint.ErrorLevel }, true, true));
				}
			}
		}
	}
}
