using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
	/// <summary>
	/// Base class for the pseudo members that are stored in the root table.
	/// </summary>
	public abstract class TBoldRootTableMembers : TBoldSingleColumnMember
	{
		/// <summary>
		/// The constructor only passes its arguments on to TBoldSingleColumnMember.
		/// </summary>
		public TBoldRootTableMembers(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature)
			: base(umlClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
}
