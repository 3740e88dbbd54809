using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->subSequence(lower, upper): the elements from number lower up to and including number
	/// upper (1-based), as far as the list reaches: subSequence(1, 1) of an empty list is empty (008's
	/// pages of a list rely on that).
	/// </summary>
	public class Ocl_SubSequence : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("subSequence", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.IntegerType, Support.IntegerType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			int lower = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1]) ?? 0, CultureInfo.InvariantCulture);
			int upper = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[2]) ?? 0, CultureInfo.InvariantCulture);
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			for (int i = Math.Max(lower, 1); i <= Math.Min(upper, elements.Count); i++)
				result.Add(elements[i - 1]);
		}
	}
}
