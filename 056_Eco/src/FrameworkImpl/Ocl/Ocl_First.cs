/*
 * Returns the first element of a collection. Init makes the result type the source's element type,
 * and Evaluate gets the elements and passes the first one, or null, to SetElementResult.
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
	/// list->first: the first element; null for an empty list.
	/// </summary>
	public class Ocl_First : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("first", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsListElementOfSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			// The count check keeps an empty list from being indexed out of range; the null passed
			// instead becomes the result.
			OclValueHelper.SetElementResult(Support, oclParameters, elements.Count > 0 ? elements[0] : null);
		}
	}
}
