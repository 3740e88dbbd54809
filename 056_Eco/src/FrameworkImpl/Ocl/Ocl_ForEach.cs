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
	/// list->forEach(x | action): evaluates the action for each element, for its side effects; the
	/// result is the list.
	/// </summary>
	public class Ocl_ForEach : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("forEach", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// The evaluator has evaluated the action for this element; nothing is collected.
		}
	}
}
