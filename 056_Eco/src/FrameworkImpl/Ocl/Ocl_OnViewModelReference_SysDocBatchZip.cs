/*
 * Registers an OCL operation that passes one object to the view model reference service's
 * SysDocBatchZip and returns what the service produces as a blob.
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
	/// selfVM.SysDocBatchZip(batch): the documents of the batch object as one zip archive.
	/// </summary>
	public class Ocl_OnViewModelReference_SysDocBatchZip : OclOperationBase
	{
		protected override void Init()
		{
			// The BlobType result is fixed, unlike the operations that return selfVM.
			InternalInit("SysDocBatchZip", new IOclType[] { Support.ViewModelReferenceType, Support.ObjectType }, Support.BlobType);
			NameOfParameters = new string[] { "", "sysDocBatch" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// An argument that is not an IObject is passed as null. SetResult, not
			// SetElementResult, turns the returned value into the result.
			OclValueHelper.SetResult(Support, oclParameters, service.SysDocBatchZip(vmref, oclParameters.Values[1].Element as IObject));
		}
	}
}
