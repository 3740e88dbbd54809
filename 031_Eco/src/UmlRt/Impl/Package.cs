/*
 * Package of a runtime model. It holds classes, associations and subpackages in typed lists, plus
 * one name-indexed list of owned elements. Each Add method throws if the element already belongs
 * to a package. Otherwise it records the element, usually registers it as an owned element and
 * sets the element's back-reference to this package. A subpackage is also added to the type
 * system's list of all packages. Name clashes among owned elements are reported as initialization
 * errors, not thrown.
 */
using System;
using System.Text;

namespace Eco.UmlRt.Impl {
	public class Package : UmlRtElementWithSystem, IEcoPackage {
		private readonly AssociationCollection m_Associations = new AssociationCollection();
		private readonly ClassCollection m_Classes = new ClassCollection();
		private readonly ModelElementNamedCollectionBase m_OwnedElements = new ModelElementNamedCollectionBase();
		private readonly PackageCollection m_Packages = new PackageCollection();

		public Package(string name, IEcoTypeSystem typeSystem) : base(name, typeSystem) { }

		public IModelElementCollection OwnedElements { get { return m_OwnedElements; } }

		public IEcoPackage EcoPackage { get { return this; } }

		public IClassCollection Classes { get { return m_Classes; } }

		public IPackageCollection Packages { get { return m_Packages; } }

		public IAssociationCollection Associations { get { return m_Associations; } }

		/// <summary>The class that the package's classes without a superclass inherit from (Eco.DefaultSuperClass).</summary>
		public UmlClass DefaultSuperClass { get; set; }

		private void AddOwnedElement(IModelElement element) {
			if (m_OwnedElements.GetItemByName(element.Name) == null)
				m_OwnedElements.Add(element);
			else
				InitializationError(true, Interfaces.InterfacesStringRes.sMultiplePackageElementsSameName(this.Name, element.Name));
		}

		override protected string GetUmlClassName() {
			return "Package";
		}

		public void AddClass(UmlClass class_) {
			if (class_.Package != null)
				throw new ArgumentException(Interfaces.InterfacesStringRes.sClassAlreadyBelongsToPackage(class_.Name, class_.Package.Name));

			// The class enters Classes before the name check, so on a duplicate name the error is
			// reported while the class still stays in Classes and is given this package.
			m_Classes.Add(class_);
			AddOwnedElement(class_);
			class_.Package = this;
		}

		public void AddAssociation(UmlAssociation Association) {
			if (Association.Package != null)
				throw new ArgumentException(Interfaces.InterfacesStringRes.sAssociationAlreadyBelongsToPackage(Association.Name, Association.Package.Name));

			m_Associations.Add(Association);

			// An association named like its association class is left out of OwnedElements, so
			// that shared name is not reported as a clash.
			if (Association.AssociationClass == null || (Association.AssociationClass.Name != Association.Name))
				AddOwnedElement(Association);

			Association.Package = this;
		}

		public void AddPackage(Package package) {
			if (package.Package != null)
				throw new ArgumentException(Interfaces.InterfacesStringRes.sPackageAlreadyBelongsToPackage(package.Name, package.Package.Name));

			m_Packages.Add(package);
			AddOwnedElement(package);
			package.Package = this;

			((EcoTypeSystem)TypeSystem).AddToAllPackages(package);
		}

		public override void CollectCheckSumData(StringBuilder sb) {
			base.CollectCheckSumData(sb);
			// Elements are taken in the order OrderedByName gives, not in the order they were
			// added; each must be a UmlRtElementBase, or the foreach cast throws
			// InvalidCastException.
			foreach (UmlRtElementBase element in m_OwnedElements.OrderedByName()) {
				element.CollectCheckSumData(sb);
			}
		}
	}

}
