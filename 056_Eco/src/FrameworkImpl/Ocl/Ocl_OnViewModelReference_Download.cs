/*
 * Registers "Download" on a view model reference with a filename and blob argument. Evaluation
 * checks the source, hands the data to IViewModelReferenceService.Download and returns the
 * original source element.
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
	/// selfVM.Download(filename, data): sends the bytes to the user's browser as a file; the result is
	/// selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_Download : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Download", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.BlobType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "filename", "data" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			// A null source element gives a null raw value, which fails the type test below, so a
			// missing selfVM raises the same error as a wrong type.
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// The as-casts turn a null or non-matching filename or data value into null before the
			// service is called.
			service.Download(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as byte[]);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
