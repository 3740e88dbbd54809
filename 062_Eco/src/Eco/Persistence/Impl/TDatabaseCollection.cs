/*
 * Holds runtime state for each database of a configured database collection, keyed by name. One
 * TDatabaseRT is created per name at construction. For an unknown name, GetDatabaseRT and
 * GetDatabase both return null, and enumeration yields the TDatabaseRT values.
 */
using System.Collections;
using System.Collections.Generic;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Impl
{
public class TDatabaseCollection : IEnumerable
{
	#region Fields
	private Hashtable fHashTable = new Hashtable();
	#endregion

	#region Properties
	public IDatabaseCollection Databases { get; private set; }

	/// <summary>
	/// Caller-supplied object carried alongside the databases; this class never reads it.
	/// </summary>
	public object TransactionContext { get; set; }
	#endregion

	#region Constructors
	public TDatabaseCollection(IDatabaseCollection databases)
	{
		Databases = databases;
		foreach (string name in databases.GetNames())
		{
			TDatabaseRT dbrt = new TDatabaseRT();
			dbrt.Name = name;
			dbrt.Database = databases.GetDatabase(name);
			fHashTable[name] = dbrt;
		}
	}
	#endregion

	#region Methods

	public IEnumerator GetEnumerator()
	{
		return (fHashTable.Values.GetEnumerator());
	}

	public IDatabase GetDatabase(string name)
	{
		TDatabaseRT dbrt = GetDatabaseRT(name);
		return dbrt?.Database;
	}

	public IList<string> GetNames()
	{
		IList<string> nameList = new List<string>(fHashTable.Count);
		foreach (string name in fHashTable.Keys)
		{
			nameList.Add(name);
		}
		return nameList;
	}

	public int Count
	{
		get { return fHashTable.Count; }
	}

	#endregion


	public TDatabaseRT GetDatabaseRT(string name)
	{
		return (TDatabaseRT) fHashTable[name];
	}
}
}
