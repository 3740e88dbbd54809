using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->subsequence(start, stop): the elements from index start (counted from 0) up to, not
	/// including, stop; the bounds are cut to the list, so a page past the end is empty (the
	/// seeker pages its results with it: page 1 of 20 is subsequence(20, 40)).
	/// </summary>
	public class Ocl_Subsequence : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("subsequence", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.IntegerType, Support.IntegerType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			int start = Math.Max(0, Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1])));
			int stop = Math.Min(elements.Count, Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[2])));
			for (int i = start; i < stop; i++)
				result.Add(elements[i]);
		}
	}
}
