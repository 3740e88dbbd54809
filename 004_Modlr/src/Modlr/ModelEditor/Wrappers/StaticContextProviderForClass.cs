/*
 * Builds the static context an OCL editor needs for expressions written against the edited model.
 * The constructor fixes the type system service, taking one from ModlrLogic.ModelToTypeSystem when
 * none is passed, and looks up the context class by name. Each service the editor asks for is
 * fetched from that service's static services on every access. The variable list is set later
 * through SetVariableList and stays null until then.
 */
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// The static context of an OCL expression written in the edited model: the type system the
	/// model converts to, the named class as context ("" for none) and the variables set on it.
	/// </summary>
	public class StaticContextProviderForClass : IStaticContext
	{
		private readonly ITypeSystemService _typeSystemService;
		private readonly IClassifier _classifier;
		private IExternalVariableList _variableList;

		public StaticContextProviderForClass(string className)
			: this(className, null)
		{
		}

		public StaticContextProviderForClass(string className, ITypeSystemService typeSystemService)
		{
			if (typeSystemService == null)
				Modlr.Logic.ModlrLogic.ModelToTypeSystem(out typeSystemService);
			_typeSystemService = typeSystemService;
			// A null or empty name leaves no context class, so Classifier and StaticUmlType are
			// null.
			if (!string.IsNullOrEmpty(className))
				_classifier = typeSystemService.TypeSystem.GetClassifierByName(className);
		}

		public ITypeSystemService TypeSystemService { get { return _typeSystemService; } }
		public IClassifier Classifier { get { return _classifier; } }

		public void SetVariableList(IExternalVariableList variableList)
		{
			// Replaces any earlier list; ActionWrapper sets it just before handing the context
			// out.
			_variableList = variableList;
		}

		public IEcoTypeSystem TypeSystem { get { return _typeSystemService.TypeSystem; } }
		public IOclTypeService OclTypeService { get { return _typeSystemService.StaticEcoServices.GetEcoService<IOclTypeService>(); } }
		public IOclPsTypeService OclPsTypeService { get { return _typeSystemService.StaticEcoServices.GetEcoService<IOclPsTypeService>(); } }
		public IActionLanguageTypeService ActionLanguageTypeService { get { return _typeSystemService.StaticEcoServices.GetEcoService<IActionLanguageTypeService>(); } }
		public IExternalVariableList VariableList { get { return _variableList; } }
		public IVariableFactoryService VariableFactoryService { get { return _typeSystemService.StaticEcoServices.GetEcoService<IVariableFactoryService>(); } }
		/// <summary>
		/// The same classifier as Classifier, exposed under the interface's name.
		/// </summary>
		public IClassifier StaticUmlType { get { return _classifier; } }
	}
}
