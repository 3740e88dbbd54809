/*
 * Defines at, which loads the source collection into a list and sets the element found at a
 * 1-based position as the result.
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
	/// list->at(i): the element at the 1-based index i; an index outside the list is a run-time error.
	/// </summary>
	public class Ocl_At : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("at", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.IntegerType }, OclResultTypeDeduceMethod.SameAsListElementOfSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			object index = OclValueHelper.Value(oclParameters.Values[1]);
			// A null index becomes 0, so it fails the range check below instead of selecting an
			// element.
			int i = index == null ? 0 : Convert.ToInt32(index, CultureInfo.InvariantCulture);
			if (i < 1 || i > elements.Count)
				throw OclValueHelper.Error(oclParameters, string.Format(CultureInfo.InvariantCulture, "Index {0} is outside the list (1..{1})", i, elements.Count));
			// Converts to the 0-based list index: at(1) on a three-element list reads elements[0],
			// and at(3) reads elements[2].
			OclValueHelper.SetElementResult(Support, oclParameters, elements[i - 1]);
		}
	}
}
