namespace Eco.Ocl.Support
{
	/// <summary>
	/// Direction of an ordering criterion, as given in OCL to orderGeneric
	/// (OclSortDirection::ascending, #descending).
	/// </summary>
	public enum OclSortDirection
	{
		ascending,
		descending
	}
}
