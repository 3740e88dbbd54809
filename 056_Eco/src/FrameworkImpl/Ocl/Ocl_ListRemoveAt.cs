/*
 * Registers "removeAt", which deletes the element at an integer position from a changeable
 * collection in place and returns the collection.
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
	/// list->removeAt(i): removes the element at the 0-based index i; the result is the list.
	/// </summary>
	public class Ocl_ListRemoveAt : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("removeAt", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.IntegerType }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElementCollection list = oclParameters.Values[0].Element as IElementCollection;
			if (list == null || !list.Mutable || list.ReadOnly)
				throw OclValueHelper.Error(oclParameters, Name + " needs a list that can be changed");
			// A null index becomes -1, which the range check below always rejects, so a missing
			// index raises an error instead of removing anything.
			int index = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1]) ?? -1, CultureInfo.InvariantCulture);
			// Unlike insertAt, Count is out of range here: a list of three accepts 0 to 2, and an
			// empty list rejects every index, with the message showing 0..-1.
			if (index < 0 || index >= list.Count)
				throw OclValueHelper.Error(oclParameters, string.Format(CultureInfo.InvariantCulture, "Index {0} is outside the list (0..{1})", index, list.Count - 1));
			list.RemoveAt(index);
			oclParameters.Result.SetReferenceElement(list);
		}
	}
}
