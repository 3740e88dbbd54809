/*
 * Registers the OCL operation "last" on collections. Its result type follows the source's element
 * type, and the final element goes to the shared result helper.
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
	/// list->last: the last element; null for an empty list.
	/// </summary>
	public class Ocl_Last : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("last", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsListElementOfSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			// The Count check keeps the index Count - 1 from becoming -1 on an empty list; for
			// three elements the index is 2.
			OclValueHelper.SetElementResult(Support, oclParameters, elements.Count > 0 ? elements[elements.Count - 1] : null);
		}
	}
}
