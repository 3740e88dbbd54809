/*
 * Filters a collection by type. CalculateReturnType makes the result a collection of the type
 * argument, and Evaluate adds each element whose UML type is that type or conforms to it.
 */
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->filterOnType(T): the elements of the list that are a T (or a subtype), as a list of T.
	/// </summary>
	public class Ocl_FilterOnType : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("filterOnType", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
		}

		/// <summary>
		/// This is used because Init chose ViaOverloadedDeducer. A missing or unresolved type
		/// argument yields a null return type.
		/// </summary>
		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[1]);
			return type == null ? null : Support.GetOclTypeFor(type.CollectionType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[1]);
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				// A null value gets no type, so null elements are always dropped, even when the
				// element's declared type would match.
				IClassifier actual = OclValueHelper.Value(element) != null ? element.UmlType : null;
				// The check runs per element, so a list typed by a superclass can hold mixed
				// subclasses, and only the conforming ones are kept. A null type argument drops
				// every element.
				if (actual != null && type != null && (actual == type || actual.ConformsTo(type)))
					result.Add(element);
			}
		}
	}
}
