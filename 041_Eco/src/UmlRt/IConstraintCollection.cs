namespace Eco.UmlRt
{
	/// <summary>
	/// Summary description for IConstraintCollection.
	/// </summary>
	public interface IConstraintCollection : System.Collections.ICollection
	{
		IConstraint GetItemByName(string name);

		IConstraint this[int index] { get; }

	}
}
