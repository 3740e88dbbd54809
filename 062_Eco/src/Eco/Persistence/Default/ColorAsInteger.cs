/*
 * Maps a Color model value to an INTEGER column by storing its 32-bit ARGB value and reading it
 * back with Color.FromArgb. Text from the model, whether a default or a parameter string, is
 * parsed first as a KnownColor name and then as a hexadecimal number. When parsing fails,
 * DefaultDbValue falls back to Transparent and StringToParameter falls back to a null parameter.
 */
namespace Eco.Persistence.Default
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Globalization;
	using Eco.Persistence.Configuration;

	/// <summary>
	/// A class to map a BoldSystem integer attribute to a <see cref="Color"/>.
	/// </summary>
	/// <remarks>
	/// This class is thread safe since there are no non-readonly member variables.
	/// </remarks>
	public sealed class ColorAsInteger : AbstractSingleColumnAttribute, ISingleColumnAttributemapping 
	{
		#region ISingleColumnAttributemapping Members

		/// <summary>
		/// The column must hold a boxed Int32, or EnsureType throws InvalidFieldTypeException.
		/// DBNull and null both give null. For example, -16777216 (0xFF000000 as a signed int)
		/// reads back as opaque black.
		/// </summary>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(Int32));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			int colorValue = (int)columnValue;
			return Color.FromArgb(colorValue);
		}

		public String ColumnType(int length)
		{
			return "INTEGER";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// A null or unparseable modeledValue leaves this Transparent, so the default becomes
			// Transparent's ARGB number written as decimal text.
			Color color = Color.Transparent;
			TryParseColor(modeledValue, ref color);
			return color.ToArgb().ToString();
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			var colorValue = Color.Transparent;
			// An empty or unparseable string produces a DBNull parameter rather than Transparent.
			if (!string.IsNullOrEmpty(value) && TryParseColor(value, ref colorValue))
				ValueToParameter(colorValue, parameter);
			else
				ValueToParameter(null, parameter);
		}

		public void ValueToParameter(object value, IDataParameter parameter)         
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(Color));                
			// EnsureType requires exactly Color. The colour travels as the Int32 from ToArgb, so
			// alpha is kept in the top byte.
			parameter.DbType = DbType.Int32;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
			{
				Color f = (Color)value; 
				parameter.Value = (f).ToArgb();
			}
		}

		public Type ValueType()
		{
			return typeof(Color);
		}
		#endregion



		private bool TryParseColor(string value, ref Color result)
		{
			// The name lookup runs first. Enum.Parse is case-sensitive here and also accepts
			// decimal digits, so an all-digit string such as "12" is taken as a KnownColor number
			// before the hex parse is tried.
			if (!TryParseKnownColor(value, ref result) && !TryParseHexValue(value, ref result))
				return false;
			return true;
		}

		private bool TryParseKnownColor(string name, ref Color result)
		{
			KnownColor knownColor = KnownColor.Transparent;
			try
			{
				knownColor = (KnownColor)Enum.Parse(typeof(KnownColor), name);
			}
			catch (ArgumentException)
			{
				return false;
			}
			result = Color.FromKnownColor(knownColor);
			return true;
		}

		private bool TryParseHexValue(string hexValue, ref Color result)
		{
			Int32 intValue;
			// HexNumber takes no "0x" prefix. "FF0000" parses to 0x00FF0000, which has alpha 0 and
			// so is a fully transparent red. "FFFF0000" parses to -65536, which is opaque red.
			if (!Int32.TryParse(hexValue, NumberStyles.HexNumber, null, out intValue))
				return false;
			result = Color.FromArgb(intValue);
			return true;
		}
	}
}
