/*
 * Maps a short attribute to a SMALLINT column that the generator and trigger from AbstractAutoInc
 * fill. Reading returns null for DBNull or null and otherwise the column value as it is.
 */
using System;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Summary description for Int16AsAutoInc.
	/// </summary>
    public sealed class Int16AsAutoInc : AbstractAutoInc, IAutoIncAttributemapping, ISingleColumnAttributemapping
	{
        public Type ValueType(){
			return typeof(short);
		}
		
		public string ColumnType(int length){
			return "SMALLINT";
		}

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (short));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
