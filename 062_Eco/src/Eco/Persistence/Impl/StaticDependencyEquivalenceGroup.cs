using System.Collections;
using System.Diagnostics;

namespace Eco.Persistence.Impl
{
/// <summary>
/// A StaticDependencyEquivalenceGroup is a collection of ClassPersistenceMappers that needs to have their
/// persistent collections flushed together (because of some type of dependency relationship). It may either be a single mapper,
/// or it can be several mappers that have dependencies in both directions (bidirectional asso-ends etc.)
/// The latter case is flagged by ContainsCycles.
/// This Type is NOT thread safe, no memory protection when multiple threads are accessing it.
/// </summary>
public class StaticDependencyEquivalenceGroup
{
	#region Fields
	private int					fGeneration = -1;
	private ArrayList			fSubGroups = new ArrayList();
	private ArrayList			fSuperGroups = new ArrayList();
	private ArrayList			fMappers = new ArrayList();
	private bool				fCalculatingGeneration;
	#endregion

	#region Properties
	/// <summary>
	/// The maxdistance to a root.
	/// </summary>
	public int Generation
	{
		// Computed lazily and cached; -1 means not yet computed. The assert catches re-entry,
		// which happens if the subgroup graph contains a cycle.
		get
		{
			Debug.Assert(!fCalculatingGeneration);
			if (fGeneration == -1)
			{
				fCalculatingGeneration = true;
				// A group with no subgroups has generation 0; otherwise it is one more than its
				// deepest subgroup. For example, subgroups with generations 0 and 2 give 3.
				fGeneration = 0;
				for (int i = 0; i < fSubGroups.Count; i++)
				{
					StaticDependencyEquivalenceGroup group = (StaticDependencyEquivalenceGroup) fSubGroups[i];
					if (group.Generation + 1 > fGeneration)
					{
						fGeneration = group.Generation + 1;
					}
				}
				fCalculatingGeneration = false;
			}
			return (fGeneration);
		}
	}

	public bool ContainsCycles { get; internal set; }

	public string GroupName { get; private set; }
	#endregion

	#region Constructor
	public StaticDependencyEquivalenceGroup(string GroupName, ClassPersistenceMapper mapper)
	{
		this.GroupName = GroupName;
		fMappers.Add(mapper);
	}
	#endregion

	#region Methods
	public void AddDependency(StaticDependencyEquivalenceGroup SubGroup)
	{
		// Duplicate edges are ignored, and the back link in the subgroup is kept in step with this
		// list.
		if (fSubGroups.IndexOf(SubGroup) == -1)
		{
			fSubGroups.Add(SubGroup);
			SubGroup.fSuperGroups.Add(this);
		}
	}

	public void Merge(StaticDependencyEquivalenceGroup Group)
	{
		// The merged group takes over all of Group's edges and mappers, and Group is removed from
		// its neighbours' lists. Group itself is left unchanged and should not be used afterwards.
		GroupName = $"{GroupName}, {Group.GroupName}";
		foreach (StaticDependencyEquivalenceGroup subGroup in Group.fSubGroups)
		{
			subGroup.fSuperGroups.Remove(Group);
			if (subGroup != this)
				AddDependency(subGroup);
		}
		foreach (StaticDependencyEquivalenceGroup StaticDependencyEquivalenceGroup in Group.fSuperGroups)
		{
			StaticDependencyEquivalenceGroup.fSubGroups.Remove(Group);
			if (StaticDependencyEquivalenceGroup != this)
				StaticDependencyEquivalenceGroup.AddDependency(this);
		}
		foreach (ClassPersistenceMapper ObjectPersistenceMapper in Group.fMappers)
		{
			fMappers.Add(ObjectPersistenceMapper);
		}
		// A merge happens only for mutual dependencies, so the result is always flagged as cyclic.
		ContainsCycles = true;
	}

	public bool Contains(ClassPersistenceMapper mapper)
	{
		return (fMappers.IndexOf(mapper) != -1);
	}
	#endregion
}
}
