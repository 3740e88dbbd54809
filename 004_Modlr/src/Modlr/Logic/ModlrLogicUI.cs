using System;
using System.IO;
using System.Linq;
using Modlr.Logic;

/// <summary>
/// The editor's (UI) members of Modlr.Logic.ModlrLogic, whose UI-free half is built in the model
/// layer (Eco.ModelLayer). A partial class cannot span two assemblies, so they are static
/// extension members of ModlrLogic: callers write ModlrLogic.X as before. In the global namespace
/// so that every caller sees them.
/// </summary>
public static partial class ModlrLogicUI
{
	private static string _appCompleteCloudGuid = "";
	private static string _appCompleteCloudName = "";
	private static EventHandler<OnLoadingAnimationArgs> _onLoadingAnimation;
	private static Func<System.Threading.Tasks.Task> _codeGeneratorCallback;
	private static Func<System.Threading.Tasks.Task> _forceCodeGeneratorCallback;
	private static Action<Eco.ModelLayer.EcoModelLayerSpace, Eco.ModelLayer.Class, TelmeVan.PlacedClass, string> _onShowAutoClassDiagram;

	/// <summary>The edition limit of the prototype run: models of at most this many classes.</summary>
	private const int PrototypeClassLimit = 50;

	extension(ModlrLogic)
	{
		/// <summary>The folder of the loaded model file ("" when none is loaded).</summary>
		public static string GetLoadedFilePath()
		{
			string file = ModlrLogic.GetLoadedFile();
			return string.IsNullOrEmpty(file) ? "" : Path.GetDirectoryName(file);
		}

		/// <summary>The model element's id in the editor's space ("" for what is no object of it).</summary>
		public static string ResolveToIdFromModelElement(object modelElement)
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			if (modelElement is Eco.ObjectRepresentation.IObject o)
				modelElement = o.AsObject;
			if (es == null || !(modelElement is Eco.ObjectRepresentation.IEcoObject eo))
				return "";
			return es.ExternalIds.IdForObject(eo);
		}

		/// <summary>The object an id of ResolveToIdFromModelElement names, null for an empty id.</summary>
		public static Eco.ObjectRepresentation.IObject ResolveToModelElementFromId(string id)
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			if (es == null || string.IsNullOrEmpty(id))
				return null;
			return es.ExternalIds.ObjectForId(id);
		}

		/// <summary>
		/// Shows a class (or the class owning a feature) in its auto diagram, through
		/// OnShowAutoClassDiagram, which the ModelEditor handles.
		/// </summary>
		public static void ShowAndFocusAnObject(Eco.ObjectRepresentation.IObject o)
		{
			object target = o?.AsObject;
			if (target is Eco.ModelLayer.Feature f)
				target = f.Owner;
			if (target is Eco.ModelLayer.Class c)
				ModlrLogic.ShowAutoClassDiagram(GA.Singleton.GetCurrentEcoSpace(), c, null, "");
		}

		public static Action<Eco.ModelLayer.EcoModelLayerSpace, Eco.ModelLayer.Class, TelmeVan.PlacedClass, string> OnShowAutoClassDiagram
		{
			get { return _onShowAutoClassDiagram; }
			set { _onShowAutoClassDiagram = value; }
		}

		/// <summary>The model's one NorviRenStartSingleton (bookmarks); made when the model has none.</summary>
		public static PackageForStuffWithoutMdrSuper.NorviRenStartSingleton GetTheNorviRenStartSingleton(Eco.Handles.EcoSpace es)
		{
			var s = es.GetEcoService<Eco.Services.IExtentService>().AllInstances<PackageForStuffWithoutMdrSuper.NorviRenStartSingleton>().FirstOrDefault();
			return s ?? new PackageForStuffWithoutMdrSuper.NorviRenStartSingleton(es);
		}

		/// <summary>The host's code generation (changed classes only); the generate-code command runs it.</summary>
		public static Func<System.Threading.Tasks.Task> CodeGeneratorCallback
		{
			get { return _codeGeneratorCallback; }
			set { _codeGeneratorCallback = value; }
		}

		/// <summary>The host's code generation of every class, checksums or not.</summary>
		public static Func<System.Threading.Tasks.Task> ForceCodeGeneratorCallback
		{
			get { return _forceCodeGeneratorCallback; }
			set { _forceCodeGeneratorCallback = value; }
		}

		/// <summary>A superclass may not be the class itself or one of its subclasses (no inheritance cycle).</summary>
		public static bool IsOkSuperclass(Eco.ModelLayer.Class cls, Eco.ModelLayer.Class superclass)
		{
			return superclass == null || cls == null || !superclass.AllSuperClassesAndSelf.Contains(cls);
		}

		/// <summary>A class can be the association class of one association only.</summary>
		public static bool IsOkAssociationClass(Eco.ModelLayer.Association association, Eco.ModelLayer.Class cls)
		{
			return cls == null || cls.Association == null || cls.Association == association;
		}

		public static string GetAppCompleteCloudGuid() { return _appCompleteCloudGuid; }

		public static string GetAppCompleteCloudName() { return _appCompleteCloudName; }

		public static void SetAppCompleteCloudGuid(string guid, string name)
		{
			_appCompleteCloudGuid = guid ?? "";
			_appCompleteCloudName = name ?? "";
		}

		/// <summary>
		/// The edition check before a prototype run: the model may hold at most 50 classes. A
		/// larger model is refused, with a message.
		/// </summary>
		public static bool OkEvenWith50Limit()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			int classes = es == null ? 0 : es.Extents.AllInstances<Eco.ModelLayer.Class>().Count();
			if (classes <= PrototypeClassLimit)
				return true;
			System.Windows.MessageBox.Show("Prototyping is limited to " + PrototypeClassLimit + " classes; this model has " + classes + ".");
			return false;
		}

		/// <summary>Raised when a long operation starts (Start true) and ends; the editor shows a busy animation.</summary>
		public static EventHandler<OnLoadingAnimationArgs> OnLoadingAnimation
		{
			get { return _onLoadingAnimation; }
			set { _onLoadingAnimation = value; }
		}

		public static void LoadingAnimation(bool start)
		{
			_onLoadingAnimation?.Invoke(null, new OnLoadingAnimationArgs(start));
		}
	}
}
