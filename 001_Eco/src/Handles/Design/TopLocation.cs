/*
 * Shared static row position for placing new components, starting at y 16. Each IncreaseVal moves
 * it down 20 pixels and wraps it back to the top near the bottom.
 */
using System.Drawing;

namespace Eco.Handles.Design
{
	public class TopLocation
	{
		private static int nextVal;

		static TopLocation()
		{	Reset();	}

		public static int NextVal
		{ get { return nextVal; } }

		public static void IncreaseVal(int maxHeight)
		{
			nextVal += 20;
			// Example: with maxHeight 200, the position resets to 16 once it exceeds 150.
			if(nextVal > maxHeight - 50) 
				Reset();
		}

		public static void Reset()
		{
			nextVal = DefaultY;
		}

		public const int DefaultX = 90;
		public const int DefaultY = 16 ;

		public static Point Location
		{
			get { return new Point(DefaultX, NextVal); }
		}
	}
}
