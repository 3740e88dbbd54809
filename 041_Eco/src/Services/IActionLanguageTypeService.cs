namespace Eco.Services
{
	/// <summary>
	/// Type checking of action language expressions, the OCL superset with side effects that the
	/// <see cref="IActionLanguageService"/> runs.
	/// </summary>
	public interface IActionLanguageTypeService : ITypeService
	{
	}
}
