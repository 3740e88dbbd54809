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
	/// x.delete: deletes the object x (the links to it are removed); true when it was deleted. Deleting
	/// null or an object that can not be deleted is a run-time error.
	/// </summary>
	public class Ocl_Delete : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("delete", new IOclType[] { Support.ObjectType }, Support.BooleanType);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			if (!obj.IsDeletable)
				throw OclValueHelper.Error(oclParameters, "The object can not be deleted");
			obj.Delete();
			Support.MakeNewBoolean(oclParameters.Result, obj.Deleted);
		}
	}
}
