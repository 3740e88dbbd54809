/*
 * Registers the mutating "add" operation, declared with ModifiesSource. It appends a value to a
 * changeable collection and returns that same collection, so calls can chain.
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
	/// list->add(x): adds x at the end of the list (for a link, links x); the result is the list.
	/// </summary>
	public class Ocl_ListAdd : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("add", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// Side effects are checked before anything is touched, so a refused call leaves the
			// list unchanged.
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElementCollection list = oclParameters.Values[0].Element as IElementCollection;
			if (list == null || !list.Mutable || list.ReadOnly)
				throw OclValueHelper.Error(oclParameters, Name + " needs a list that can be changed");
			// A null value is skipped silently, and the list is returned as it was.
			if (OclValueHelper.Value(oclParameters.Values[1]) != null)
				list.Add(oclParameters.Values[1].Element);
			oclParameters.Result.SetReferenceElement(list);
		}
	}
}
