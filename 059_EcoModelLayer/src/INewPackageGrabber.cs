/*
 * Defines callbacks an implementer receives when a package is created, renamed or being deleted.
 */
using Eco.Interfaces;

namespace Eco.ModelLayer
{
	public interface INewPackageGrabber
	{
		void NewPackage(Package p);
		void Renamed(Package p, string oldName);
		void Deleting(Package p);
	} 
}
