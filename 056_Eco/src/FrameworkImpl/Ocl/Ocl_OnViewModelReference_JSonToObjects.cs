/*
 * Registers an OCL operation that passes a class and a JSON string to the service's JSonToObjects
 * and stores the returned element as the result. Unlike the plain operations, it stops with an
 * error when the service lookup yields null.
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
	/// selfVM.JSonToObjects(Class, data): new objects made from the JSON text, the root of type Class.
	/// </summary>
	public class Ocl_OnViewModelReference_JSonToObjects : OclOperationBase
	{
		protected override void Init()
		{
			// The result type is not fixed; SameAsArg2 deduces it from an argument's type rather
			// than from the source's.
			InternalInit("JSonToObjects", new IOclType[] { Support.ViewModelReferenceType, Support.ObjectType, Support.StringType }, OclResultTypeDeduceMethod.SameAsArg2);
			NameOfParameters = new string[] { "", "resultType", "data" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			Eco.Services.IViewModelReferenceService_net45Part service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			if (service == null)
				throw OclValueHelper.Error(oclParameters, "The view model reference service does not support " + Name);
			// TypeArgument reads the first argument as a type. Anything that is not an IClass
			// reaches the service as null, as does a data value that is not a string.
			OclValueHelper.SetElementResult(Support, oclParameters, service.JSonToObjects(vmref, OclValueHelper.TypeArgument(oclParameters.Values[1]) as IClass, OclValueHelper.Value(oclParameters.Values[2]) as string));
		}
	}
}
