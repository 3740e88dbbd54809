using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.ObjectRepresentation.Impl;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->collect(x | expression): the values of the expression for each element; values that are
	/// lists are flattened and null objects are left out.
	/// </summary>
	public class Ocl_Collect : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("collect", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = (IElementCollection)oclParameters.Result.Element;
			OclNode body = oclParameters.Values[1];
			UmlTupleType row = ((ICollectionType)oclParameters.Result.OclType.UMLType).ElementType as UmlTupleType;
			if (row != null && body.OclType.UMLType != row)
			{
				// collect(x | a, b, c): one tuple of the values a row
				object[] values = new object[row.AllStructuralFeatures.Count];
				for (int i = 0; i < values.Length; i++)
					values[i] = oclParameters.Values[i + 1].Element;
				result.Add(new TupleImpl(Support.VariableFactory, row, values, true, false));
				return;
			}
			if (body.Element == null)
				return;
			if (body.OclType != null && body.OclType.IsListType())
			{
				foreach (IElement element in OclValueHelper.Elements(body))
					result.Add(element);
			}
			else
			{
				IObjectInstance instance = body.Element as IObjectInstance;
				if (instance == null || !instance.IsNullInstance)
					result.Add(body.Element);
			}
		}
	}
}
