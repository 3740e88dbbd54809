/*
 * Typed collection of constraints, with a static Empty property that returns the same instance on
 * every call.
 */
namespace Eco.UmlRt.Impl {
	public class ConstraintCollection : ModelElementCollectionBaseY<IConstraint>, IConstraintCollection {

		public static ConstraintCollection Empty { get { return ConstraintCollection.m_Empty; } }
		static ConstraintCollection m_Empty = new ConstraintCollection();
	}

}
