/*
 * Registers "addReturnIndex0". It appends a value to a changeable collection and returns the
 * position the value then has, read back through IndexOf.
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
	/// list->addReturnIndex0(x): adds x at the end of the list and gives its 0-based index.
	/// </summary>
	public class Ocl_ListAddReturnIndexOf0 : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("addReturnIndex0", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, Support.IntegerType);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElementCollection list = oclParameters.Values[0].Element as IElementCollection;
			if (list == null || !list.Mutable || list.ReadOnly)
				throw OclValueHelper.Error(oclParameters, Name + " needs a list that can be changed");
			IElement element = oclParameters.Values[1].Element;
			// Unlike add, which skips a null value, this operation raises an error for it.
			if (OclValueHelper.Value(element) == null)
				throw OclValueHelper.Error(oclParameters, Name + " can not add null");
			list.Add(element);
			// The index is looked up with IndexOf after the add rather than taken from the count
			// before it, so the result is whatever position IndexOf reports for the element.
			OclValueHelper.SetResult(Support, oclParameters, list.IndexOf(element));
		}
	}
}
