using System;
using System.Collections.Generic;
using System.Text;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Class implementing primitive string and time ocl operations 
	/// </summary>
	public class OclStandardOperations
	{
		/// <summary>
		/// Addition  operation. Concatenates two strings
		/// </summary>
		/// <param name="a">First string</param>
		/// <param name="b">Second String</param>
		/// <returns>The sum of the two strings</returns>
		public static string op_Addition(string a, string b)
		{
			return (a + b);
		}

		/// <summary>
		/// sumTime operation. Adds a list of timespans
		/// </summary>
		/// <param name="list">list of timespans to sum up</param>
		/// <returns>The sum of the timespans</returns>
		public static TimeSpan sumTime(IList<TimeSpan> list)
		{
			// TimeSpan addition throws OverflowException on overflow instead of wrapping; an empty
			// list gives zero.
			TimeSpan sum = TimeSpan.Zero;
			foreach (TimeSpan value in list)
				sum += value;
			return sum;
		}

		/// <summary>
		/// inDateRange operation.returns true if dt is in the range of start to stop inclusive
		/// </summary>
		/// <param name="dt">Datetime to examine</param>
		/// <param name="start">Daterange start</param>
		/// <param name="stop">Daterange stop</param>
		/// <returns>true if in range inclusive </returns>
		[EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpInDateRange")]
		public static bool inDateRange(DateTime dt, DateTime start, DateTime stop)
		{
			// Both ends are included; if start is after stop the result is always false.
			return ((dt >= start) && (dt <= stop));
		}

		/// <summary>
		/// inTimeRange operation.returns true if ts is in the range of start to stop inclusive
		/// </summary>
		/// <param name="ts">timespan to examine</param>
		/// <param name="start">timerange start</param>
		/// <param name="stop">timerange stop</param>
		/// <returns>true if in range inclusive </returns>
		[EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpInTimeRange")]
		public static bool inTimeRange(TimeSpan ts, TimeSpan start, TimeSpan stop)
		{
			return ((ts >= start) && (ts <= stop));
		}

		/// <summary>
		/// Return the list asee a comma seperated list of the individual stringrepresentation of the elements 
		/// </summary>
		/// <param name="list">The list</param>
		/// <returns>comma seperated list of the individual strings</returns>
		public static string asCommaList(IList<string> list)
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;
			// The separator goes only between items: ["a","b"] gives "a, b", and an empty list
			// gives "".
			foreach (string s in list)
			{
				if (!first)
					builder.Append(", ");
				first = false;
				// A null item is appended as nothing, so ["a", null] gives "a, ".
				builder.Append(s);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Return the list asee a seperated list of the individual stringrepresentation of the elements 
		/// </summary>
		/// <param name="list">The list</param>
		/// <param name="separator">The seperator</param>
		/// <returns>seperator seperated list of the individual strings</returns>
		public static string asSeparatedList(IList<string> list, string separator)
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;
			foreach (string s in list)
			{
				if (!first)
					builder.Append(separator);
				first = false;
				builder.Append(s);
			}
			return builder.ToString();
		}
	}
}
