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
	/// list->orderBy(x | key1, key2...): the elements sorted ascending by the keys. The evaluator sorts
	/// (it reads RepeatParameters to step from key to key); Evaluate is not called for sorting
	/// iterators.
	/// </summary>
	public class Ocl_OrderBy : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("orderBy", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			RepeatParameters = 1;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			throw OclValueHelper.Error(oclParameters, Name + " is evaluated by the evaluator");
		}
	}
}
