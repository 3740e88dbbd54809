using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.Blackfish
{
	/// <summary>
	/// Summary description for GenericByteArrayAsVarBinary.
	/// </summary>
	public class GenericByteArrayAsVarBinary : AbstractSingleColumnAttribute
	{
	    /// <summary>
	    /// DBNull is turned into null. Any other column value is returned unchanged.
	    /// </summary>
	    public override object ColumnToValue(object columnValue) {
	        if (DBNull.Value.Equals(columnValue) || columnValue == null) {
	            return null;
	        }
	        else
	            return columnValue;
	    }

        /// <summary>
        /// A length of -1 gives an unbounded VARBINARY. Lengths above 64 give VARBINARY(n,64), for
        /// example VARBINARY(200,64). Otherwise both arguments equal the length, for example
        /// VARBINARY( 10,10).
        /// </summary>
        public string ColumnType(int length)
		{
            if (length == -1)
            {
                return "VARBINARY";

            }
            else
            {
                if (length > 64)
                {
                    return "VARBINARY(" + length.ToString(CultureInfo.InvariantCulture) + ",64)";
                }
                else
                {
                    return "VARBINARY( " + length.ToString(CultureInfo.InvariantCulture) + "," + length.ToString(CultureInfo.InvariantCulture) + ")";
                }
            }
		}

		/// <summary>
		/// The modeled default is used verbatim.
		/// </summary>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		/// <summary>
		/// Byte arrays have no text form here, so conversion from a string always throws.
		/// </summary>
		public void StringToParameter(string value, IDataParameter parameter)
		{
		    throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToByteArray);
		}

        /// <summary>
        /// IsEqual - compares Value with a columnValue.
        /// Defined at Mapper level and is used by Proxy.GetState
        /// </summary>
        /// <param name="value">enitity Value</param>
        /// <param name="columnValue">database value</param>
        /// <returns>Both values are considered Equal or not</returns>
        public override bool IsEqual(object value, object columnValue) {
			// The column value is normalised first, so DBNull compares like null.
			return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }
	}
}
