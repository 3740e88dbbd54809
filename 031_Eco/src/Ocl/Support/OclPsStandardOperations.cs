using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Class implementing primitive numeric ocl operations 
	/// </summary>
	public class OclPsStandardOperations
	{
		/// <summary>
		/// Addition multiple operation. adds two integers
		/// </summary>
		/// <param name="a">First Integer</param>
		/// <param name="b">Second Integer</param>
		/// <returns>The sum of the two integers</returns>
		public static int op_Addition(int a, int b)
		{
			// Unchecked int arithmetic: int.MaxValue + 1 wraps to int.MinValue with no exception.
			return (a + b);
		}

		/// <summary>
		/// Addition multiple operation. adds two longs
		/// </summary>
		/// <param name="a">First long</param>
		/// <param name="b">Second long</param>
		/// <returns>The sum of the two longs</returns>
		public static long op_Addition(long a, long b)
		{
			return (a + b);
		}

		/// <summary>
		/// Addition multiple operation. adds two doubles
		/// </summary>
		/// <param name="a">First double</param>
		/// <param name="b">Second double</param>
		/// <returns>The sum of the two doubles</returns>
		public static double op_Addition(double a, double b)
		{
			return (a + b);
		}

		/// <summary>
		/// Subtraction  operation. Subtract two integers
		/// </summary>
		/// <param name="a">First Integer</param>
		/// <param name="b">Second Integer</param>
		/// <returns>The difference of the two integers</returns>
		public static int op_Subtraction(int a, int b)
		{
			return (a - b);
		}

		/// <summary>
		/// Subtraction  operation. Subtract two longs
		/// </summary>
		/// <param name="a">First long</param>
		/// <param name="b">Second long</param>
		/// <returns>The difference of the two longs</returns>
		public static long op_Subtraction(long a, long b)
		{
			return (a - b);
		}

		/// <summary>
		/// Subtraction  operation. Subtract two doubles
		/// </summary>
		/// <param name="a">First double</param>
		/// <param name="b">Second double</param>
		/// <returns>The difference of the two doubles</returns>
		public static double op_Subtraction(double a, double b)
		{
			return (a - b);
		}

		/// <summary>
		/// Multiply operation. Multiply two integers
		/// </summary>
		/// <param name="a">First Integer</param>
		/// <param name="b">Second Integer</param>
		/// <returns>The product of the two integers</returns>
		public static int op_Multiply(int a, int b)
		{
			// Wraps when the result is too big, as with addition: 65536 * 65536 gives 0.
			return (a * b);
		}

		 /// <summary>
        /// Multiply operation. Multiply two longs
        /// </summary>
        /// <param name="a">First long</param>
        /// <param name="b">Second long</param>
        /// <returns>The product of the two longs</returns>
        public static long op_Multiply(long a, long b)
        {
            return(a * b);
        }

        /// <summary>
        /// Multiply operation. Multiply two doubles
        /// </summary>
        /// <param name="a">First double</param>
        /// <param name="b">Second double</param>
        /// <returns>The product of the two doubles</returns>
        public static double op_Multiply(double a, double b)
        {
            return (a * b);
        }

		/// <summary>
		/// Division operation. Create quotient from two integers
		/// </summary>
		/// <param name="a">First integer</param>
		/// <param name="b">Second integer</param>
		/// <returns>The quotient of the two integers</returns>
		public static double op_Division(int a, int b)
		{
			// Converting to double keeps fractions (7/2 gives 3.5), and division by zero gives
			// Infinity or NaN instead of throwing.
			return (a / ((double) b));
		}

		/// <summary>
		/// Division operation. Creates quotient from two longs
		/// </summary>
		/// <param name="a">First long</param>
		/// <param name="b">Second long</param>
		/// <returns>The quotient of the two longs</returns>
		public static double op_Division(long a, long b)
		{
			// Longs above 2^53 lose precision when converted to double.
			return (a / ((double) b));
		}

		/// <summary>
		/// Division operation. Create quotient from two doubles
		/// </summary>
		/// <param name="a">First double</param>
		/// <param name="b">Second double</param>
		/// <returns>The quotient of the two doubles</returns>
		public static double op_Division(double a, double b)
		{
			return (a / b);
		}

		/// <summary>
		/// Unary minus operation. 
		/// </summary>
		/// <param name="b">Integer</param>
		/// <returns> minus integer</returns>
		public static int op_UnaryNegation(int b)
		{
			// Negating int.MinValue gives int.MinValue again.
			return (-b);
		}

		/// <summary>
		/// Unary minus operation. 
		/// </summary>
		/// <param name="b">Integer</param>
		/// <returns> minus integer</returns>
		public static long op_UnaryNegation(long b)
		{
			return (-b);
		}

		/// <summary>
		/// Unary minus operation. 
		/// </summary>
		/// <param name="b">double</param>
		/// <returns> minus double</returns>
		public static double op_UnaryNegation(double b)
		{
			return (-b);
		}

		//-------------------------- minValue ----------------------------

		/// <summary>
		/// minValue of a list of int
		/// </summary>
		/// <param name="list">list of int</param>
		/// <returns>minimum value in list</returns>
		public static int minValue(IList<int> list)
		{
			// An empty list gives 0, not an error; a list [5, 8] compares the first element with
			// itself first.
			int min = (list.Count > 0) ? list[0] : 0;
			foreach (int value in list)
				min = Math.Min(value, min);
			return min;
		}

		/// <summary>
		/// minValue of a list of long
		/// </summary>
		/// <param name="list">list of long</param>
		/// <returns>minimum value in list</returns>
		public static long minValue(IList<long> list)
		{
			long min = (list.Count > 0) ? list[0] : 0;
			foreach (long value in list)
				min = Math.Min(value, min);
			return min;
		}

		/// <summary>
		/// minValue of a list of double
		/// </summary>
		/// <param name="list">list of double</param>
		/// <returns>minimum value in list</returns>
		public static double minValue(IList<double> list)
		{
			// Math.Min returns NaN if any element is NaN.
			double min = (list.Count > 0) ? list[0] : 0;
			foreach (double value in list)
				min = Math.Min(value, min);
			return min;
		}

		/// <summary>
		/// minValue of a list of decimals
		/// </summary>
		/// <param name="list">list of decimal</param>
		/// <returns>minimum value in list</returns>
		public static decimal minValue(IList<decimal> list)
		{
			decimal min = (list.Count > 0) ? list[0] : 0;
			foreach (decimal value in list)
				min = Math.Min(value, min);
			return min;
		}
		//-------------------------- maxValue ----------------------------

		/// <summary>
		/// maxValue of a list of int
		/// </summary>
		/// <param name="list">list of int</param>
		/// <returns>maximum value in list</returns>
		public static int maxValue(IList<int> list)
		{
			// An empty list gives 0, so a list of only negatives differs from an empty one: [-3]
			// gives -3.
			int max = (list.Count > 0) ? list[0] : 0;
			foreach (int value in list)
				max = Math.Max(value, max);
			return max;
		}

		/// <summary>
		/// maxValue of a list of long
		/// </summary>
		/// <param name="list">list of long</param>
		/// <returns>maximum value in list</returns>
		public static long maxValue(IList<long> list)
		{
			long max = (list.Count > 0) ? list[0] : 0;
			foreach (long value in list)
				max = Math.Max(value, max);
			return max;
		}

		/// <summary>
		/// maxValue of a list of double
		/// </summary>
		/// <param name="list">list of double</param>
		/// <returns>maximum value in list</returns>
		public static double maxValue(IList<double> list)
		{
			double max = (list.Count > 0) ? list[0] : 0;
			foreach (double value in list)
				max = Math.Max(value, max);
			return max;
		}

		/// <summary>
		/// maxValue of a list of decimals
		/// </summary>
		/// <param name="list">list of decimal</param>
		/// <returns>maximum value in list</returns>
		public static decimal maxValue(IList<decimal> list)
		{
			decimal max = (list.Count > 0) ? list[0] : 0;
			foreach (decimal value in list)
				max = Math.Max(value, max);
			return max;
		}

		//---------------------------- average ----------------------------
		/// <summary>
		/// Calculates the average of a list of decimal
		/// </summary>
		/// <param name="list">IList of decimal</param>
		/// <returns>IList average</returns>
		public static decimal average(IList<decimal> list)
		{
			// An empty list returns 0 rather than throwing on division by zero.
			if (list.Count == 0)
				return 0;

			decimal sum = 0;
			foreach(decimal value in list)
				sum += value;
			// Summing decimals can overflow and throw OverflowException for very large lists.
			return (sum / list.Count);
		}

		/// <summary>
		/// Calculates the average of a list of double
		/// </summary>
		/// <param name="list">IList of double</param>
		/// <returns>IList average</returns>
		/// <remarks>Double was originally specified to be precision number 
		/// for ocl. However it might be preferable to change to decimal</remarks>
		public static double average(IList<double> list)
		{
			if (list.Count == 0)
				return 0;

			double sum = 0;
			foreach(double value in list)
				sum += value;
			return (sum / list.Count);
		}

		/// <summary>
		/// Calculates the average of a list of int
		/// </summary>
		/// <param name="list">IList of int</param>
		/// <returns>IList average</returns>
		/// <remarks>Double was originally specified to be precision number 
		/// for ocl. However it might be preferable to change to decimal</remarks>
		public static double average(IList<int> list)
		{
			if (list.Count == 0)
				return 0;

			// The sum is a double, so large int lists don't overflow: [1, 2] gives 1.5.
			double sum = 0;
			foreach(int value in list)
				sum += value;
			return (sum / list.Count);
		}

		/// <summary>
		/// Calculates the average of a list of long
		/// </summary>
		/// <param name="list">IList of long</param>
		/// <returns>IList average</returns>
		public static double average(IList<long> list)
		{
			if (list.Count == 0)
				return 0;

			// The long sum can wrap before it is divided.
			long sum = 0;
			foreach(long value in list)
				sum += value;
			return (sum / (double) list.Count);
		}

		//----------------------- sum -------------------------------

		/// <summary>
		/// Calculates the sum of a list of int
		/// </summary>
		/// <param name="list">IList of int</param>
		/// <returns>The sum of the IList</returns>
		public static int sum(IList<int> list)
		{
			// An int sum wraps on overflow; an empty list gives 0.
			int sum = 0;
			foreach(int value in list)
				sum += value;
			return (sum);
		}

		/// <summary>
		/// Calculates the sum of a list of double
		/// </summary>
		/// <param name="list">IList of double</param>
		/// <returns>The sum of the IList</returns>
		public static double sum(IList<double> list)
		{
			double sum = 0;
			foreach(double value in list)
				sum += value;
			return (sum);
		}

		/// <summary>
		/// Calculates the sum of a list of long
		/// </summary>
		/// <param name="list">IList of long</param>
		/// <returns>The sum of the IList</returns>
		public static long sum(IList<long> list)
		{
			long sum = 0;
			foreach(long value in list)
				sum += value;
			return (sum);
		}

		/// <summary>
		/// Calculates the sum of a list of decimal
		/// </summary>
		/// <param name="list">IList of decimals</param>
		/// <returns>The sum of the IList</returns>
		public static decimal sum(IList<decimal> list)
		{
			decimal sum = 0;
			foreach(decimal value in list)
				sum += value;
			return (sum);
		}
	}
}
