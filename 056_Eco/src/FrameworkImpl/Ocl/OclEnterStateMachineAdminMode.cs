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
	/// x.EnterStateMachineAdminMode: the names of the triggers of the transitions out of the current
	/// states of x, their guards not evaluated; it changes nothing.
	/// </summary>
	public class OclEnterStateMachineAdminMode : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("EnterStateMachineAdminMode", new IOclType[] { Support.ObjectType }, Support.StringListType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			IObjectStateMachine stateMachine = obj.ObjectInstance.StateMachine;
			if (stateMachine == null)
				throw OclValueHelper.Error(oclParameters, "The object has no state machine");
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			foreach (ITrigger trigger in stateMachine.GetTriggers())
			{
				IModelElement named = trigger as IModelElement;
				if (named != null)
					result.Add(Support.CreateNewConstant(Support.StringType, named.Name));
			}
		}
	}
}
