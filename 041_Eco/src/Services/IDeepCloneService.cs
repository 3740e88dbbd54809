/*
 * View-model-driven operations on objects: deep cloning, transforming into a destination object,
 * producing TaJson, applying or merging TaJson, and reading one JSON property.
 */
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	public interface IDeepCloneService 
	{
		IObject DeepClone(IObject rootobject,string viewModelName);
		bool Transform(IObject rootobject, string viewModelName, IObject destinationObject); 
		string AsTaJson(IObject obj, string viewModelName, bool skipempties);
		string ApplyTaJson(IObject obj, string viewModelName,string thejson);
		string MergeTaJson(IObject obj, string viewModelName, string thejson);
		string JsonGetProp(string json, string propertyname);
	}
}
