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
	/// list->union(other): the elements of the list followed by those of the other list (without
	/// repeats when the list type is a set).
	/// </summary>
	public class Ocl_Union : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("union", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
		}

		/// <summary>
		/// The type of the first list, unless the second list's elements are not of its element type:
		/// then a list of the least common type of both (Attribute->union(AssociationEnd) is a list of
		/// StructuralFeature).
		/// </summary>
		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IOclType first = oclParameters.Values[0].OclType;
			IOclType second = oclParameters.Values[1].OclType;
			IOclType firstElement = first != null && first.IsListType() ? first.ElementType : null;
			IOclType secondElement = second != null && second.IsListType() ? second.ElementType : null;
			if (firstElement == null || secondElement == null || !firstElement.HasUmlType() || !secondElement.HasUmlType() || secondElement.ConformsTo(firstElement))
				return first;
			Eco.UmlRt.IClassifier common = firstElement.UMLType.LeastCommonType(secondElement.UMLType);
			return common == null ? first : Support.GetOclTypeFor(common.CollectionType);
		}

		private static IEnumerable<IElement> ToEnumerable(IElementCollection list)
		{
			for (int i = 0; i < list.Count; i++)
				yield return list[i];
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			bool isSet = oclParameters.Result.OclType.UMLType is ISetType;
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
				result.Add(element);
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[1]))
			{
				if (!isSet || !OclValueHelper.Contains(ToEnumerable(result), element))
					result.Add(element);
			}
		}
	}
}
