using System.Collections;
using System.Text;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.DataRepresentation;
using Collections.Pooled;
using Debug = System.Diagnostics.Debug;

namespace Eco.Persistence.Impl
{
/// <summary>
/// A list of TInexactIds belonging to a TPersistenceManager.
/// </summary>
public class InexactIdList : Hashtable
{
	TInexactId fFirstId = null;

	#region Constructor
	public InexactIdList() : base()
	{
		fFirstId = null;
	}
	#endregion

	#region Properties
	public bool IsEmpty { get { return (Count == 0); } }
	#endregion

	#region Methods
	/// <summary>
	/// Adds an element to the list, if it is not allready there.
	/// </summary>
	/// <param name="id">The element to add.</param>
	public void Add(TInexactId id)
	{
		// The first id ever added is remembered, even if it is a duplicate, and Any returns it. It
		// is not cleared by Hashtable removals.
		if (fFirstId == null)
		{
			fFirstId = id;
		}
		// Hashtable.Add throws on a duplicate key, so the key is checked first. Keys compare
		// through TInexactId.Equals and GetHashCode.
		if (!ContainsKey(id))
		{
			Add(id, id);
		}
	}

	/// <summary>
	/// Returns a copy of the list. The copy holds the same elements as this list.
	/// </summary>
	public InexactIdList Clone()
	{
		InexactIdList retValue = new InexactIdList();
		// The copy does not keep fFirstId; its Any returns whichever value enumerates first, and
		// Hashtable order is not defined.
		foreach (TInexactId inexactId in this.Values)
		{
			retValue.Add(inexactId);
		}
		return retValue;
	}

	public ObjectIdList CloneToIdList()
	{
		ObjectIdList retValue = new ObjectIdList();
		foreach (TInexactId inexactId in this.Values)
		{
			retValue.Add(inexactId.InnerId);
		}
		return retValue;
	}

	public ObjectIdCollection CloneToIdCollection()
	{
		ObjectIdCollection retValue = new ObjectIdCollection();
		foreach (TInexactId inexactId in this.Values)
		{
			retValue.Add(inexactId.InnerId);
		}
		return retValue;
	}

	public TInexactId Any()
	{
		return fFirstId;
	}

	public string CommaSeparatedIdList()
	{
		StringBuilder sb = new StringBuilder();
		foreach (TInexactId TempId in this.Values)
		{
			if (sb.Length > 0)
			{
				sb.Append(", ");
			}
			sb.Append(TempId.InnerId.Key);
		}
		return sb.ToString();
	}

	public TInexactId FindIdIgnoreDescr(TInexactId Id)
	{
		// This is a linear scan, because the match ignores the class id while the hash code
		// includes it.
		foreach (TInexactId tempId in this.Keys)
		{
			if (tempId.CompareWithoutClassId(Id))
				return tempId;
		}
		return null;
	}
	#endregion
}
}
