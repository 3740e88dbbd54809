/*
 * Groups read-only accessors to a type system, three type services, an external variable list and
 * a static UML classifier.
 */
namespace Eco.Services
{
	using UmlRt;
	using ObjectRepresentation;

	public interface IStaticContext {
		IEcoTypeSystem TypeSystem { get; }
		IOclTypeService OclTypeService { get; }
		IOclPsTypeService OclPsTypeService { get; }
		IActionLanguageTypeService ActionLanguageTypeService { get; }
		IExternalVariableList VariableList { get; }
		IClassifier StaticUmlType { get; }
	}
}
