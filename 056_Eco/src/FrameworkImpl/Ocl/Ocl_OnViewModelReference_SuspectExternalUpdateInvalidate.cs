/*
 * Registers an OCL operation that passes a list of objects to the view model reference service's
 * SuspectExternalUpdateInvalidate and then returns the source reference unchanged.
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
	/// selfVM.SuspectExternalUpdateInvalidate(objects): marks the objects as possibly changed by
	/// others, so they are read again; the result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_SuspectExternalUpdateInvalidate : OclOperationBase
	{
		protected override void Init()
		{
			// The argument type is the OCL type of the root class's collection type, so any
			// collection of model objects is accepted.
			InternalInit("SuspectExternalUpdateInvalidate", new IOclType[] { Support.ViewModelReferenceType, Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "objects" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// Values[1].Element as IObjectList gives null when the argument is not an object list.
			// The source is returned for chaining afterwards.
			service.SuspectExternalUpdateInvalidate(vmref, oclParameters.Values[1].Element as IObjectList);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
