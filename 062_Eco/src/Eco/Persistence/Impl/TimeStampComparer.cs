using System.Collections.Generic;
using Eco.DataRepresentation;

namespace Eco.Persistence.Impl
{
/// <summary>
/// Orders object ids by their timestamp.
/// </summary>
public class TimeStampComparer : IComparer<ObjectId>
{
	#region IComparer Members

	public int Compare(ObjectId x, ObjectId y)
	{
		// Subtracting the timestamps can overflow when they lie far apart, for example
		// int.MaxValue minus -1.
		return (x.Timestamp - y.Timestamp);
	}

	#endregion
}
}
