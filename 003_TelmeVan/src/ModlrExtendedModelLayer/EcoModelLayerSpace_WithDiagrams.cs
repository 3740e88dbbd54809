using System.ComponentModel.Design;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace ModlrExtendedModelLayer
{
	/// <summary>
	/// The model editor's object space: the model layer (EcoModelLayerSpace's four UML packages)
	/// plus the designer's own model (diagrams, view models, actions, styles, reports) of the
	/// ExtendedModelLayer package and PackageForStuffWithoutMdrSuper.
	/// </summary>
	[EcoSpace]
	[EcoSpacePackage(typeof(TelmeVan.ExtendedModelLayerPackage))]
	[EcoSpacePackage(typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage))]
	public class EcoModelLayerSpace_WithDiagrams : EcoModelLayerSpace
	{
		public EcoModelLayerSpace_WithDiagrams(TypeDictionary dictionary, INewPackageGrabber newPackageGrabber = null, ITypeResolutionService typeResolutionService = null)
			: base(dictionary, newPackageGrabber)
		{
			if (typeResolutionService != null)
				EcoServiceProvider.RegisterEcoService<ITypeResolutionService>(typeResolutionService);
		}

		private static ITypeSystemService c_TypeSystemProvider;
		/// <summary>
		/// One type service for all instances, built once (the base class keeps its own for the
		/// model layer alone).
		/// </summary>
		public static new ITypeSystemService GetTypeSystemService()
		{
			if (c_TypeSystemProvider == null) {
				lock (typeof(EcoModelLayerSpace_WithDiagrams)) {
					if (c_TypeSystemProvider == null)
						c_TypeSystemProvider = DefaultEcoSpace.MakeTypeService(typeof(EcoModelLayerSpace_WithDiagrams));
				}
			}
			return c_TypeSystemProvider;
		}

		protected override ITypeSystemService GetTypeSystemProvider()
		{
			return GetTypeSystemService();
		}
	}
}
