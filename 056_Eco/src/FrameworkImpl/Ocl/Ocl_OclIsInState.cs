using Eco.ObjectRepresentation;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.oclIsInState(#State): true when the state (a name, or "Outer.Inner" for a nested state) is a
	/// current state of the object's state machine; false for null and for an object whose class has
	/// no state machine.
	/// </summary>
	public class Ocl_OclIsInState : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclIsInState", new IOclType[] { Support.ObjectType, Support.StringType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IObject obj = oclParameters.Values[0].Element as IObject;
			string state = OclValueHelper.Value(oclParameters.Values[1]) as string;
			IObjectStateMachine stateMachine = obj == null || obj.ObjectInstance == null ? null : obj.ObjectInstance.StateMachine;
			if (stateMachine != null && oclParameters.SubscriberBlock.ValueChangeSubscriber != null)
				stateMachine.SubscribeToState(oclParameters.SubscriberBlock.ValueChangeSubscriber);
			Support.MakeNewBoolean(oclParameters.Result, stateMachine != null && state != null && stateMachine.IsInState(new StateName(state)));
		}
	}
}
