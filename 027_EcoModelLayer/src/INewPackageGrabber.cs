/*
 * Declares a model-change event delegate and callbacks for package creation, renaming and
 * deletion.
 */
namespace Eco.ModelLayer
{
	public delegate void EcoModelChangeEventHandler(object sender, EcoModelChangeEventArgs e);

	public interface INewPackageGrabber
	{
		void NewPackage(Package p);
		void Renamed(Package p, string oldName);
		void Deleting(Package p);
	}
}
