/*
 * Base for link member mappers. It exposes an overridable other-end class mapper that defaults to
 * null, and looks up class mappers by index in the system mapper.
 */
using Eco.UmlRt;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Impl
{
/// <summary>
/// Base class for the definitive various link mapper classes
/// </summary>
public abstract class TBoldLinkDefaultMapper : TBoldMemberPersistenceMapper
{
	#region Properties
	public virtual ClassPersistenceMapper OtherEndObjectMapper => null;
	#endregion


	#region Constructors
	public TBoldLinkDefaultMapper(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature)
		: base(umlClass, Owner, MemberIndex, StructuralFeature)
	{
	}
	#endregion

	public ClassPersistenceMapper GetObjectPersistenceMapper(int Index)
	{
		return SystemPersistenceMapper.ObjectPersistenceMappers[Index];
	}
}
}
