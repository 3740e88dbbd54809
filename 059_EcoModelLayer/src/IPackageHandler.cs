namespace Eco.ModelLayer
{
	// Interface for abstract package handling - easily switch between them
	public interface IPackageHandler
	{
		/// <summary>
		/// Returns true when the package is referenced, letting callers switch between handler
		/// implementations.
		/// </summary>
		bool IsReferencedPackage(Package p);
	}
}
