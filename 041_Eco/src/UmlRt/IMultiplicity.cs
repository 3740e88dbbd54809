namespace Eco.UmlRt
{
    /// <summary>
    /// The bounds of a structural feature's multiplicity.
    /// </summary>
    public interface IMultiplicity
    {
        int Lower { get; }
        /// <summary>Int32.MaxValue when unbounded.</summary>
        int Upper { get; }
        /// <summary>True when at most one value is allowed.</summary>
        bool IsSingle { get; }
        bool IsUnbounded { get; }
    }
}
