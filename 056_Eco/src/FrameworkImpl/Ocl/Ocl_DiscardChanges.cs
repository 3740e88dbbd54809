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
	/// x.discardChanges: undoes the changes of the object x that are not saved, through the persistence
	/// service; the result is x.
	/// </summary>
	public class Ocl_DiscardChanges : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("discardChanges", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			OclValueHelper.Service<IPersistenceService>(Support, oclParameters).DiscardChanges(new IEcoObject[] { obj });
			oclParameters.Result.SetReferenceElement(oclParameters.Values[0].Element);
		}
	}
}
