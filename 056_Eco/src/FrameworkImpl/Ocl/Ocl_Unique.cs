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
	/// list->unique(x | key): true when no two elements have equal keys. The evaluator seeds the result
	/// with true and calls Evaluate once per element; the keys seen so far are kept per result element,
	/// which is new for every evaluation.
	/// </summary>
	public class Ocl_Unique : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("unique", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, Support.BooleanType);
		}

		private readonly System.Runtime.CompilerServices.ConditionalWeakTable<IElement, List<object>> m_Seen =
			new System.Runtime.CompilerServices.ConditionalWeakTable<IElement, List<object>>();

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement result = oclParameters.Result.Element;
			List<object> seen = m_Seen.GetOrCreateValue(result);
			object key = OclValueHelper.Value(oclParameters.Values[1]);
			foreach (object other in seen)
			{
				if (OclValueHelper.ValuesEqual(other, key))
				{
					result.AsObject = false;
					return;
				}
			}
			seen.Add(key);
		}
	}
}
