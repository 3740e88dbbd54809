/*
 * A named method parameter with settable direction and type, and the typed collection in which
 * Method keeps its parameters.
 */
namespace Eco.UmlRt.Impl {
	public sealed class Parameter : SimpleUmlRtElement, IParameter {
		private ParameterDirectionKind m_Kind;
		private IClassifier m_Type;

		public Parameter(string name) : base(name) { }

		public ParameterDirectionKind Kind { get { return m_Kind; } set { m_Kind = value; } }

		public IClassifier Type { get { return m_Type; } set { m_Type = value; } }
	}

	public class ParameterCollection : ModelElementCollectionBaseY<IParameter>, IParameterCollection {
		public ParameterCollection() : base() { }
	}
}
