/*
 * Wraps an object id with a key definition so that ids whose concrete class is not yet settled can
 * still be matched. Equality requires the same key definition, key, class id and timestamp. It
 * then also requires that one class mapper is an EcoIsA of the other.
 */
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.DataRepresentation;

namespace Eco.Persistence.Impl
{
/// <summary>
/// An id where the concrete class has not been determined, and the ObjectId has a valueZ
/// </summary>
public class TInexactId
{
	#region Fields
	private SystemPersistenceMapper fSystemMapper;
	#endregion

	#region Properties

	public ObjectId InnerId { get; private set; }

	public KeyDefinition KeyDef { get; private set; }
	#endregion

	#region Constructor
	public TInexactId(ObjectId InnerId, KeyDefinition KeyDef, SystemPersistenceMapper SystemMapper)
	{
		fSystemMapper = SystemMapper;
		this.InnerId = InnerId;
		this.KeyDef = KeyDef;
	}
	#endregion

	#region Methods
	public override bool Equals(object obj)
	{
		if (obj is TInexactId compareId)
		{
			bool result = (compareId.KeyDef == KeyDef);
			result &= (compareId.InnerId.Key.Equals(InnerId.Key));
			result &= (compareId.InnerId.ClassId.Equals(InnerId.ClassId));
			result &= (compareId.InnerId.Timestamp == InnerId.Timestamp);

			if (result)
			{
				ClassPersistenceMapper lhs = fSystemMapper.ObjectPersistenceMappers[InnerId.ClassId];
				ClassPersistenceMapper rhs = fSystemMapper.ObjectPersistenceMappers[compareId.InnerId.ClassId];
				return (lhs.EcoIsA(rhs) || rhs.EcoIsA(lhs));
			}
		}
		return false;
	}

	public override int GetHashCode()
	{
		// XOR of key hash, timestamp and class id; this agrees with Equals, since all three must
		// match for two ids to be equal.
		return (InnerId.Key.GetHashCode() ^ InnerId.Timestamp ^ InnerId.ClassId);
	}
	#endregion


	internal bool CompareWithoutClassId(TInexactId CompareId)
	{
		// Unlike Equals, this ignores the class id and the class hierarchy check.
		bool result = (CompareId.KeyDef == KeyDef);
		result &= (CompareId.InnerId.Key.Equals(InnerId.Key));
		result &= (CompareId.InnerId.Timestamp == InnerId.Timestamp);
		return result;
	}
}
}
