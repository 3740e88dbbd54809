using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->subSequence(lower, upper): the elements from number lower up to and including number
	/// upper, counted from 1 (BoldOclConst.OclHelpSubSequence); the bounds are cut to the list, so a
	/// page past the end is empty.
	/// </summary>
	public class Ocl_Subsequence : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("subSequence", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.IntegerType, Support.IntegerType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			int lower = Math.Max(1, Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1])));
			int upper = Math.Min(elements.Count, Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[2])));
			for (int i = lower; i <= upper; i++)
				result.Add(elements[i - 1]);
		}
	}
}
