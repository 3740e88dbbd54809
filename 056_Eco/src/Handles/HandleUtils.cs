/*
 * Maps a collection type to its element type; any other classifier, or null, is returned
 * unchanged.
 */
using Eco.UmlRt;
	
namespace Eco.Handles
{
	public static class HandleUtils
	{
		public static IClassifier ItemType(IClassifier classifier)
		{
			ICollectionType ctype = classifier as ICollectionType;
			return ctype != null ? ctype.ElementType : classifier;
		} 
	}
}
