/*
 * Holds string constants for unit symbols in metric and imperial groups for distance, weight,
 * volume, temperature, area and speed, so code can name a symbol instead of repeating a literal.
 */
namespace NorviRen.Translation
{
	/// <summary>
	/// These are const fields, so their values are compiled into referencing assemblies, and
	/// changing one needs those callers rebuilt.
	/// </summary>
	public static class UnitSymbols
	{
		
		/// <summary>
		/// Distances
		/// </summary>
		public const string Millimeter = "mm";
		/// <summary>
		/// The summary above documents only Millimeter, and Inch is its imperial counterpart in the
		/// same group.
		/// </summary>
		public const string Inch = "in";
		
		/// <summary>
		/// Weight
		/// </summary>
		public const string Gram = "g";
		public const string Ounce = "oz";
		
		/// <summary>
		/// Volume
		/// </summary>
		public const string Milliliter = "ml";
		public const string FluidOunce = "fl oz";
		
		/// <summary>
		/// Temperature
		/// </summary>
		public const string Celsius = "°C";
		public const string Fahrenheit = "°F";
		
		/// <summary>
		/// Area
		/// </summary>
		public const string SquareKM = "km²";
		public const string SquareM = "m²";
		public const string SquareCM = "cm²";
		
		/// <summary>
		/// Imperial area symbols follow the metric ones without a summary of their own.
		/// </summary>
		public const string SquareIn = "in²";
		public const string SquareFeet = "ft²";
		public const string SquareMiles = "mi²";
		
		/// <summary>
		/// Speed
		/// </summary>
		public const string KmPerH = "km/h";
		public const string MPerSec = "m/s";
		
		/// <summary>
		/// Imperial speed symbols follow the metric pair.
		/// </summary>
		public const string MilesPerH = "mph";
		public const string FeetPerSec = "ft/s";
	}
}
