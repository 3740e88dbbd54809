/*
 * Registers the mutating "remove" operation. It scans a changeable collection from the front,
 * deletes the first element whose value matches the argument and returns the collection itself.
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
	/// list->remove(x): removes the first element equal to x (for a link, unlinks x); the result is the
	/// list.
	/// </summary>
	public class Ocl_ListRemove : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("remove", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElementCollection list = oclParameters.Values[0].Element as IElementCollection;
			if (list == null || !list.Mutable || list.ReadOnly)
				throw OclValueHelper.Error(oclParameters, Name + " needs a list that can be changed");
			// The argument may be null, in which case whether an element matches is left to
			// ValuesEqual.
			object value = OclValueHelper.Value(oclParameters.Values[1]);
			for (int i = 0; i < list.Count; i++)
			{
				if (OclValueHelper.ValuesEqual(OclValueHelper.Value(list[i]), value))
				{
					list.RemoveAt(i);
					// Breaking right after RemoveAt removes only one match and never reads an
					// index shifted by the removal; from [a, b, a], removing a leaves [b, a].
					break;
				}
			}
			oclParameters.Result.SetReferenceElement(list);
		}
	}
}
