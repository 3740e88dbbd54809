/*
 * Holds a lower and an upper bound plus the text they came from. The object is built either from
 * two numbers, which Format renders as text, or by parsing text in GetMultiplicity. Both paths end
 * in the private constructor, which rejects a negative lower bound or an upper bound below the
 * lower. Parsing trims the text, splits it on "..", and reads each side with ParseBound, which
 * maps "*", "n" and "N" to int.MaxValue.
 */
using System;
using System.Globalization;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Bounds of a structural feature, written as in UML: "0..1", "1", "0..*", "1..*", "*" or
    /// "2..5". An unbounded upper bound is Int32.MaxValue.
    /// </summary>
    public sealed class MultiplicityImpl : IMultiplicity
    {
        private const int UnboundedUpper = int.MaxValue;
        /// <summary>
        /// Returned for every null or empty input, so all those calls share one instance.
        /// </summary>
        private static readonly MultiplicityImpl m_Single = new MultiplicityImpl(0, 1);

        private readonly int m_Lower;
        private readonly int m_Upper;
        private readonly string m_Multiplicity;

        public MultiplicityImpl(int lower, int upper)
            : this(lower, upper, Format(lower, upper))
        {
        }

        private MultiplicityImpl(int lower, int upper, string multiplicity)
        {
            // Example: "5..2" parses to lower 5 and upper 2 and is rejected here with
            // ArgumentOutOfRangeException, not with the ArgumentException the parser throws.
            if (lower < 0 || upper < lower)
                throw new ArgumentOutOfRangeException("upper", string.Format(CultureInfo.InvariantCulture, "Invalid multiplicity {0}", multiplicity));
            m_Lower = lower;
            m_Upper = upper;
            m_Multiplicity = multiplicity;
        }

        /// <summary>
        /// "0..1": at most one value, none required.
        /// </summary>
        public static MultiplicityImpl Single
        {
            get { return m_Single; }
        }

        /// <summary>
        /// Parses a UML multiplicity. Null or empty text gives "0..1"; "*" (or "n") stands for no
        /// upper bound. Text in any other form throws ArgumentException.
        /// </summary>
        public static MultiplicityImpl GetMultiplicity(string multiplicity)
        {
            string text = multiplicity == null ? "" : multiplicity.Trim();
            if (text.Length == 0)
                return m_Single;
            int lower;
            int upper;
            int separator = text.IndexOf("..", StringComparison.Ordinal);
            if (separator < 0)
            {
                upper = ParseBound(text, multiplicity);
                // A single bound means exactly that many, so "3" gives 3..3, while "*" alone gives
                // lower 0 and upper int.MaxValue.
                lower = upper == UnboundedUpper ? 0 : upper;
            }
            else
            {
                lower = ParseBound(text.Substring(0, separator).Trim(), multiplicity);
                upper = ParseBound(text.Substring(separator + 2).Trim(), multiplicity);
                // A star on the left, as in "*..3", is rejected.
                if (lower == UnboundedUpper)
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid multiplicity {0}", multiplicity), "multiplicity");
            }
            // The trimmed input text is kept as it is, so " 0 .. 1 " reports "0 .. 1" rather than
            // a reformatted "0..1".
            return new MultiplicityImpl(lower, upper, text);
        }

        private static int ParseBound(string bound, string multiplicity)
        {
            if (bound == "*" || bound == "n" || bound == "N")
                return UnboundedUpper;
            int result;
            // NumberStyles.None allows digits only. Signs, spaces and thousands separators fail,
            // as does a number above int.MaxValue, and each failure gives ArgumentException.
            if (!int.TryParse(bound, NumberStyles.None, CultureInfo.InvariantCulture, out result))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid multiplicity {0}", multiplicity), "multiplicity");
            return result;
        }

        private static string Format(int lower, int upper)
        {
            string upperText = upper == UnboundedUpper ? "*" : upper.ToString(CultureInfo.InvariantCulture);
            // Equal bounds print as one number: (1, 1) gives "1", while (0, int.MaxValue) gives
            // "0..*".
            if (lower == upper)
                return upperText;
            return lower.ToString(CultureInfo.InvariantCulture) + ".." + upperText;
        }

        /// <summary>
        /// The multiplicity as text, as given when parsed.
        /// </summary>
        public string Multiplicity
        {
            get { return m_Multiplicity; }
        }

        public int Lower
        {
            get { return m_Lower; }
        }

        public int Upper
        {
            get { return m_Upper; }
        }

        public bool IsSingle
        {
            // An upper bound of 0 or 1 counts as single, so "0..0", "1" and "0..1" are all single.
            get { return m_Upper <= 1; }
        }

        public bool IsUnbounded
        {
            get { return m_Upper == UnboundedUpper; }
        }

        public override string ToString()
        {
            return m_Multiplicity;
        }
    }
}
