namespace Eco.Services
{
	/// <summary>
	/// Type checking of OCL expressions as executed in persistent storage by the
	/// <see cref="IOclPsService"/>; only the subset that can be turned into a query is accepted.
	/// </summary>
	public interface IOclPsTypeService : ITypeService
	{
	}
}
