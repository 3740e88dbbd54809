using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
	/// <summary>
	/// Base class for those mappings that store their object data in one column in the database.
	/// </summary>
	public abstract class TBoldSingleColumnMember : TBoldMemberPersistenceMapper
	{
		/// <summary>
		/// The constructor only passes its arguments on; the single-column behaviour comes from the
		/// subclasses.
		/// </summary>
		public TBoldSingleColumnMember(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature)
			: base(umlClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
}
