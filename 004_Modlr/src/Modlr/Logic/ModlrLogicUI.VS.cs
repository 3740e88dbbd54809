using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.ModelEditor.Wrappers;
using ModlrExtendedModelLayer;
using TelmeVan;

/// <summary>
/// ModlrLogic's members for the editor hosted in Visual Studio (046): the model space a pane opens,
/// its first package and diagram, the requests the pane and tool window subscribe to, and work
/// handed to the UI thread.
/// </summary>
public static partial class ModlrLogicUI
{
	private static Action<EcoModelLayerSpace, Class> _onDocumentation;
	private static EventHandler<CloudForm.OnOpenModelArgs> _onOpenModel;
	private static Action<object> _onSelectedElementChanged;
	private static readonly Dictionary<EcoModelLayerSpace, Package> _mostLikelyIntendedPackage = new Dictionary<EcoModelLayerSpace, Package>();

	extension(ModlrLogic)
	{
		/// <summary>Asks the host to show the documentation of a class of the model.</summary>
		public static Action<EcoModelLayerSpace, Class> OnDocumentation { get { return _onDocumentation; } set { _onDocumentation = value; } }
		/// <summary>Asks the host to open a model file (a downloaded one) in place of its current model.</summary>
		public static EventHandler<CloudForm.OnOpenModelArgs> OnOpenModel { get { return _onOpenModel; } set { _onOpenModel = value; } }
		public static Action<object> OnSelectedElementChanged { get { return _onSelectedElementChanged; } set { _onSelectedElementChanged = value; } }

		/// <summary>Runs the action on the UI thread (at once when already on it).</summary>
		public static void ExecuteOnMainThread(Action action)
		{
			Dispatcher dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
			if (dispatcher == null || dispatcher.CheckAccess())
				action();
			else
				dispatcher.Invoke(action);
		}

		/// <summary>A new, active model space; with a package and a diagram when addPackageAndDiagram.</summary>
		public static EcoModelLayerSpace_WithDiagrams CreateNewEmptyModel(bool addPackageAndDiagram, ITypeResolutionService typeResolutionService)
		{
			EcoModelLayerSpace_WithDiagrams es = new EcoModelLayerSpace_WithDiagrams(AppCompleteGenericCommon.Common.LoadTypeDictionary(), null, typeResolutionService);
			es.Active = true;
			if (addPackageAndDiagram)
			{
				ModlrLogic.CreatePackage(es);
				ModlrLogic.CreateDiagram(es);
			}
			return es;
		}

		public static Package GetFirstPackage(EcoModelLayerSpace es)
		{
			return es.TopLevelPackages.FirstOrDefault();
		}

		public static Package CreatePackage(EcoModelLayerSpace es)
		{
			return new Package(es) { Name = "Package1" };
		}

		public static Diagram GetFirstDiagram(EcoModelLayerSpace es)
		{
			return es.AllInstances<Diagram>().FirstOrDefault();
		}

		public static Diagram CreateDiagram(EcoModelLayerSpace es)
		{
			return new Diagram(es) { Name = "Diagram1" };
		}

		/// <summary>The package new classes go to: the one last selected, else the first.</summary>
		public static Package MostLikelyIntendedPackage(EcoModelLayerSpace es)
		{
			Package p;
			if (_mostLikelyIntendedPackage.TryGetValue(es, out p) && p != null && !p.AsIObject().Deleted)
				return p;
			return ModlrLogic.GetFirstPackage(es);
		}

		public static void MostLikelyIntendedPackage_Install(Package p, EcoModelLayerSpace es)
		{
			if (p != null)
				_mostLikelyIntendedPackage[es] = p;
		}

		/// <summary>
		/// The property-grid object for a model element: its own wrapper where there is one, else the
		/// plain wrapper over its members; anything else is shown as it is.
		/// </summary>
		public static object GetObjectWrapper(object obj, NotifyChangedObject notifyChanged)
		{
			if (obj is Report) return new ReportWrapper((Report)obj, notifyChanged);
			if (obj is ReportColumn) return new ReportColumnWrapper((ReportColumn)obj, notifyChanged);
			if (obj is Category) return new CategoryWrapper((Category)obj, notifyChanged);
			if (obj is PlacedNote) return new PlacedNoteWrapper((PlacedNote)obj, notifyChanged);
			if (obj is PlacedDiagram) return new PlacedDiagramWrapper((PlacedDiagram)obj, notifyChanged);
			if (obj is PlacedViewModel) return new PlacedViewModelWrapper((PlacedViewModel)obj, notifyChanged);
			if (obj is PlacedClass) return new PlacedClassWrapper((PlacedClass)obj, notifyChanged);
			if (obj is ClassAction) return new ClassActionWrapper((ClassAction)obj, notifyChanged);
			if (obj is GlobalAction) return new GlobalActionWrapper((GlobalAction)obj, notifyChanged);
			if (obj is ContextAction) return new ContextActionWrapper((ContextAction)obj, notifyChanged);
			if (obj is VACDefinition) return new VACDefinitionWrapper((VACDefinition)obj, notifyChanged);
			if (obj is VACDiagram) return new VACDiagramWrapper((VACDiagram)obj, notifyChanged);
			if (obj is PlacedVAC) return new PlacedVACWrapper((PlacedVAC)obj, notifyChanged);
			if (obj is VACStep) return new VACStepWrapper((VACStep)obj, notifyChanged);
			if (obj is PlacedVACStep) return new PlacedVACStepWrapper((PlacedVACStep)obj, notifyChanged);
			if (obj is Constraint) return new ConstraintWrapper2((Constraint)obj, notifyChanged);
			if (obj is Parameter) return new ParameterWrapper((Parameter)obj, notifyChanged);
			if (obj is SpanVariable) return new SpanVariableWrapper((SpanVariable)obj, notifyChanged);
			if (obj is Transition) return new TransitionWrapper((Transition)obj, notifyChanged);
			if (obj is Eco.ObjectRepresentation.IEcoObject) return new EcoObjectWrapper((Eco.ObjectRepresentation.IEcoObject)obj, notifyChanged);
			return obj;
		}

		/// <summary>Navigates to a model element given as an object (a tree node's); anything else is ignored.</summary>
		public static void HandleStandardNavigationForObject(EcoModelLayerSpace es, object obj, string seekParam)
		{
			if (obj is MdrSuper)
				ModlrLogic.HandleStandardNavigationForObject(es, (MdrSuper)obj, seekParam);
		}

		public static void InstallDataTypesPath(string path)
		{
			AppCompleteGenericCommon.Common.DataTypesPath = path;
		}
	}
}
