/*
 * Two component filters admit only components that expose a static UML type. The first passes
 * components whose type is a collection, and the second passes components whose type is a class. A
 * component that lacks IStaticContext or has no resolved type is rejected by both.
 */
using System.ComponentModel;
using Eco.Services;

namespace Eco.Handles.Design
{
	internal class FilterAllowLists : IComponentSetFilter
	{
		bool IComponentSetFilter.Allow(IComponent component)
		{
			IStaticContext iHasUmlType = component as IStaticContext;
			if (iHasUmlType==null) return false;
			Eco.UmlRt.IClassifier ifeaturedType = iHasUmlType.StaticUmlType;
			if (ifeaturedType==null) return false;

			return (ifeaturedType.ClassifierType == Eco.UmlRt.ClassifierType.Collection);
		}
	}
	internal class FilterAllowClass : IComponentSetFilter
	{
		bool IComponentSetFilter.Allow(IComponent component)
		{
			IStaticContext iHasUmlType = component as IStaticContext;

			if (iHasUmlType==null) return false;
			Eco.UmlRt.IClassifier ifeaturedType = iHasUmlType.StaticUmlType;
			if (ifeaturedType==null) return false;

			return (ifeaturedType.ClassifierType == Eco.UmlRt.ClassifierType.Class);
		}
	}

}
