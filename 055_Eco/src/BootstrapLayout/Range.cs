/*
 * Closed integer interval with value equality plus intersection and union helpers; Rectangle is
 * built from two of these, one per axis. The constructor rejects inverted bounds, so IsValidValues
 * lets callers test a pair first instead of catching the exception.
 */
using System;

namespace Eco.BootstrapLayout
{
    public class Range
    {
        public readonly int Start;
        public readonly int End;

        //Immutable class - no sychronization
        public Range(int Start, int End) //Start and End inclusive
        {
            // Equal bounds are allowed: Range(3, 3) holds the single value 3.
            if (Start > End)
                throw new InvalidOperationException(string.Format("Invalid Range Start ({0}) and End ({1}) values", Start, End));
            this.Start = Start;
            this.End = End;
        }
        public static bool IsValidValues(int Start, int End)
        {
            return Start <= End;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var r = obj as Range;
            if ((object)r == null)
                return false;
            return Start == r.Start && End == r.End;
        }
        public bool Equals(Range r)
        {
            if ((object)r == null)
                return false;
            return Start == r.Start && End == r.End;
        }
        public override int GetHashCode()
        {
            // XOR of the two bounds, so equal ranges give equal hashes.
            return Start ^ End;
        }
        public static bool operator ==(Range a, Range b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return a.Start == b.Start && a.End == b.End;
        }
        public static bool operator !=(Range a, Range b)
        {
            return !(a == b);
        }
        public bool Contains(int aValue)
        {
            return aValue >= Start && aValue <= End;
        }
        public bool Intersects(Range aRange)
        {
            // Touching ranges intersect because both ends are inclusive: (1, 3) and (3, 5) share
            // the value 3.
            return GetIntersection(this, aRange) != null;
        }
        public Range Intersection(Range aRange)
        {
            return GetIntersection(this, aRange);
        }
        public Range Union(Range aRange)
        {
            return GetUnion(this, aRange);
        }
        internal static Range GetIntersection(Range range1, Range range2)
        {
            // The overlap starts at the larger start and ends at the smaller end. For example, (1,
            // 5) and (3, 8) give (3, 5). With (1, 2) and (4, 6), the start 4 is above the end 2,
            // so the method returns null instead of letting the constructor throw.
            int ustart = range1.Start > range2.Start ? range1.Start : range2.Start;
            int uend = range1.End < range2.End ? range1.End : range2.End;
            if (ustart > uend) //No intersection
                return null;
            return new Range(ustart, uend);
        }
        internal static Range GetUnion(Range range1, Range range2)
        {
            // Takes the smaller start and the larger end, so any gap is filled: (1, 2) and (4, 6)
            // give (1, 6), which also contains 3.
            int ustart = range1.Start < range2.Start ? range1.Start : range2.Start;
            int uend = range1.End > range2.End ? range1.End : range2.End;
            return new Range(ustart, uend);
        }
    }
}
