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
	/// list->dictionary(x | key, value): the elements of the list whose key equals value, found through
	/// an index the evaluator builds once per list and keeps until the list or a key changes. The
	/// evaluator does the lookup; this symbol gives the iterator its name and signature.
	/// </summary>
	public class Ocl_Dictionary : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("dictionary", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "key", "value" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			throw OclValueHelper.Error(oclParameters, Name + " is evaluated by the evaluator");
		}
	}
}
