namespace Eco.Services
{
	/// <summary>
	/// Type checking of OCL expressions as evaluated in memory by the <see cref="IOclService"/>.
	/// Registered as a service of its own, so static checks can be made without an evaluator.
	/// </summary>
	public interface IOclTypeService : ITypeService
	{
	}
}
