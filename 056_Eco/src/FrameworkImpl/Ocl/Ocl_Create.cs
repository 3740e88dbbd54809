/*
 * Creates a new object of a class named in the expression. Init registers Create as a type
 * operation whose result type is the source's. Evaluate checks that side effects are allowed,
 * resolves the class argument and asks the object factory service for a new instance.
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
	/// T.Create: a new object of the class T.
	/// </summary>
	public class Ocl_Create : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Create", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			IsTypeOperation = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// This check runs first, so an evaluation that does not allow side effects stops
			// before the class is checked or an object is made.
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IClass type = OclValueHelper.TypeArgument(oclParameters.Values[0]) as IClass;
			// A type argument that is not an IClass, or any abstract class, ends in an error
			// instead of a call to the factory.
			if (type == null || type.IsAbstract)
				throw OclValueHelper.Error(oclParameters, "Create needs a class that is not abstract");
			IObjectInstance created = OclValueHelper.Service<IObjectFactoryService>(Support, oclParameters).CreateNewObject(type);
			oclParameters.Result.SetReferenceElement(created);
		}
	}
}
