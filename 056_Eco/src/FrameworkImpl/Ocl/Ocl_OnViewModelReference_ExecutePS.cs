/*
 * Registers an OCL operation that passes a view model class name and a column name to the view
 * model reference service's ExecutePS. It returns whatever element the service gives back, typed
 * as an object.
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
	/// selfVM.ExecutePS(viewModelClass, column): runs the persistent storage search of the column and
	/// gives its value.
	/// </summary>
	public class Ocl_OnViewModelReference_ExecutePS : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ExecutePS", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.StringType }, Support.ObjectType);
			// The empty first name stands for the source, selfVM, which has no parameter name.
			NameOfParameters = new string[] { "", "viewModelClassName", "columnName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// Both names are read with as string, so a non-string argument arrives as null.
			// SetElementResult stores the returned element as the result.
			OclValueHelper.SetElementResult(Support, oclParameters, service.ExecutePS(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string));
		}
	}
}
