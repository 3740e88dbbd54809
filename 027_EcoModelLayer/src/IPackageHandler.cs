/*
 * Declares a package read-only event delegate and a referenced-package check.
 */
namespace Eco.ModelLayer
{
	public delegate void EcoPackageReadonlyEventHandler(object sender, EcoPackageReadonlyEventArgs e);
	public interface IPackageHandler
	{
		bool IsReferencedPackage(Package p);
	}
}
