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
	/// list->orderGeneric(x | key1, #OclLowHigh, key2, #OclHighLow...): the elements sorted by each key
	/// in its direction. The evaluator sorts (it reads RepeatParameters to step from key to key);
	/// Evaluate is not called for sorting iterators.
	/// </summary>
	public class Ocl_OrderGeneric : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("orderGeneric", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType, Support.OclSortDirection }, OclResultTypeDeduceMethod.SameAsSource);
			RepeatParameters = 2;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			throw OclValueHelper.Error(oclParameters, Name + " is evaluated by the evaluator");
		}
	}
}
