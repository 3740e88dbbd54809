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
	/// T.allInstances: every existing object of the class T and its subclasses. The result follows
	/// objects created and deleted.
	/// </summary>
	public class Ocl_AllInstances : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("allInstances", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			IsTypeOperation = true;
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[0]);
			return type is IClass ? Support.GetOclTypeFor(type.CollectionType) : null;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClass type = OclValueHelper.TypeArgument(oclParameters.Values[0]) as IClass;
			if (type == null)
				throw OclValueHelper.Error(oclParameters, "allInstances needs a class");
			ISubscriber resubscribe = oclParameters.SubscriberBlock != null ? oclParameters.SubscriberBlock.ResubscribeSubscriber : null;
			if (resubscribe != null)
			{
				Support.ExtentService.SubscribeToObjectAdded(resubscribe, type);
				Support.ExtentService.SubscribeToObjectRemoved(resubscribe, type);
			}
			oclParameters.Result.SetReferenceElement(Support.ExtentService.AllInstances(type));
		}
	}
}
