/*
 * Holds a mutable pair of double coordinates, X then Y.
 */
namespace TelmeVan
{
	public struct PointNoUI
	{
		public double X;
		public double Y;
		public PointNoUI(double x,double y)
		{
			X=x;
			Y=y;
		}
	}
}
