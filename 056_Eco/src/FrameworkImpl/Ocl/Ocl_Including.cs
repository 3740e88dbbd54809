/*
 * Appends a value to a collection. Evaluate builds a new result list, copies each source element
 * in order, then adds the argument at the end.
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
	/// list->including(x): the list with x added at the end.
	/// </summary>
	public class Ocl_Including : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("including", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
				result.Add(element);
			// A null argument is not added, so including null returns a copy of the source.
			// Duplicates are not checked, so 1, 2 including 2 gives 1, 2, 2.
			if (oclParameters.Values[1].Element != null)
				result.Add(oclParameters.Values[1].Element);
		}
	}
}
