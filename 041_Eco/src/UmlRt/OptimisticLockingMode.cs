namespace Eco.UmlRt
{
    /// <summary>
    /// Which members of an object are checked against the database before an update (tag
    /// Eco.OptimisticLocking). OnFieldByTimestamp is another name of TimeStamp.
    /// </summary>
    public enum OptimisticLockingMode
    {
        Off,
        ModifiedMembers,
        AllMembers,
        TimeStamp,
        OnFieldByTimestamp = TimeStamp
    }
}
