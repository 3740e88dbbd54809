/*
 * Registers the mutating "clear" operation on collections. After its checks it empties the
 * collection in place and returns the same collection object as the result.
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
	/// list->clear: removes every element (for a link, unlinks all); the result is the list.
	/// </summary>
	public class Ocl_ListClear : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("clear", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// The side-effect check and the changeability check both run before Clear, so a
			// refused or read-only call removes nothing.
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElementCollection list = oclParameters.Values[0].Element as IElementCollection;
			if (list == null || !list.Mutable || list.ReadOnly)
				throw OclValueHelper.Error(oclParameters, Name + " needs a list that can be changed");
			list.Clear();
			oclParameters.Result.SetReferenceElement(list);
		}
	}
}
