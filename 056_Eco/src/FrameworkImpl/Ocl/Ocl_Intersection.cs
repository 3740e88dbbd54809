/*
 * Computes the intersection of two lists. Evaluate keeps, in source order, each source element
 * that OclValueHelper.Contains finds in the second list.
 */
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->intersection(other): the elements of the list that are also in the other list.
	/// </summary>
	public class Ocl_Intersection : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("intersection", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			// The other list is read once and reused. Each source element is tested on its own, so
			// duplicates in the source survive: 1, 1, 2 intersected with 1 gives 1, 1.
			var other = OclValueHelper.Elements(oclParameters.Values[1]);
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				if (OclValueHelper.Contains(other, element))
					result.Add(element);
			}
		}
	}
}
