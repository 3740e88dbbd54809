namespace Eco.Collections
{
  /// <summary>
  /// Interface for elements kept in a generic HashBase
  /// </summary>
	public interface IHashBaseElement
	{
    /// <summary>
    /// This method must return an object used as the hash key. E.g. the Name string of an object
    /// </summary>
    /// <returns>A key</returns>
    object GetHashKey();
	}
}
