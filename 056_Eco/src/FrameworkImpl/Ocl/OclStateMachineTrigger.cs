using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.Trigger(name): fires the trigger of that name (case ignored) on x and answers true when a
	/// transition out of a current state takes it and its guard holds; else it changes nothing and
	/// answers false. A name that is no trigger of the class is an error.
	/// </summary>
	public class OclStateMachineTrigger : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Trigger", new IOclType[] { Support.ObjectType, Support.StringType }, Support.BooleanType);
			NameOfParameters = new string[] { "", "triggerName" };
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			IObjectStateMachine stateMachine = obj.ObjectInstance.StateMachine;
			if (stateMachine == null)
				throw OclValueHelper.Error(oclParameters, "The object has no state machine");
			string triggerName = OclValueHelper.Value(oclParameters.Values[1]) as string;
			ITrigger trigger = null;
			foreach (ITrigger candidate in stateMachine.GetTriggers())
			{
				IModelElement named = candidate as IModelElement;
				if (named != null && string.Equals(named.Name, triggerName, StringComparison.OrdinalIgnoreCase))
					trigger = candidate;
			}
			// a trigger of the class that the current states do not take cannot fire
			IMethod method = obj.ObjectInstance.UmlClass.AllMethods.GetItemByName(triggerName);
			if (trigger == null && (method == null || method.Triggers.Count == 0))
				throw OclValueHelper.Error(oclParameters, "The state machine has no trigger " + triggerName);
			bool fire = trigger != null && stateMachine.CanTrigger(trigger, new IElement[0], null, null);
			if (fire)
				obj.ObjectInstance.Invoke(((IModelElement)trigger).Name);
			Support.MakeNewBoolean(oclParameters.Result, fire);
		}
	}
}
