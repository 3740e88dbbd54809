/*
 * Defines the type operation allInstances. For an enumeration type it builds a new result list
 * with one constant per literal. For a class it returns the extent service's instance list for
 * that class. When the evaluation carries a resubscribe subscriber, it also registers that
 * subscriber for objects added to and removed from the class, so the result tracks changes to the
 * extent.
 */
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
	/// objects created and deleted. On an enumeration type: its literals, in their order.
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
			// Anything other than a class or enumeration gives no return type; otherwise the
			// result is the classifier's collection type, e.g. a collection of Person for
			// Person.allInstances.
			return type is IClass || type is IEnumerationType ? Support.GetOclTypeFor(type.CollectionType) : null;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier argument = OclValueHelper.TypeArgument(oclParameters.Values[0]);
			IEnumerationType enumeration = argument as IEnumerationType;
			if (enumeration != null)
			{
				IElementCollection literals = OclValueHelper.NewResultList(Support, oclParameters);
				IOclType literalType = Support.GetOclTypeFor(enumeration);
				foreach (IEnumerationLiteral literal in enumeration.Literals)
					literals.Add(Support.CreateNewConstant(literalType, literal.EnumValue));
				return;
			}
			IClass type = argument as IClass;
			if (type == null)
				throw OclValueHelper.Error(oclParameters, "allInstances needs a class");
			// Without a subscriber block there is nothing to register, and only the extent list is
			// returned.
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
