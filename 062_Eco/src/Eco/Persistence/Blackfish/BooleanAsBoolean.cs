/*
 * Maps a Boolean attribute to a Blackfish BOOLEAN column. Outgoing values go through
 * ValueToParameter, which sets the parameter's DbType to Boolean and writes DBNull for null.
 * StringToParameter converts text to a Boolean first and then takes the same path. ColumnToValue
 * reads values back, turning DBNull or null into null and otherwise returning the stored bool.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.Blackfish
{
	/// <summary>
	/// Summary description for BooleanAsBoolean.
	/// </summary>
	public sealed class BooleanAsBoolean : AbstractSingleColumnAttribute, ISingleColumnAttributemapping,  IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(Boolean);
		}
		
		public string ColumnType(int length)
		{
			return "BOOLEAN";
		}

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            // An absent or empty modeled default becomes the SQL literal null. Any other text,
            // such as true, is passed through as written.
            if (modeledValue == null || modeledValue.Length==0)
                return "null";
            else
                return modeledValue;
        }

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(Boolean));
			parameter.DbType = DbType.Boolean;
			// A parameter needs DBNull.Value to send SQL NULL, so null maps to it. A non-null
			// value is unboxed and stored as a fresh true or false.
			if (value==null)
				parameter.Value = DBNull.Value;
			else if ((bool)value)
				parameter.Value = true;
			else
				parameter.Value = false;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (bool));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                if ((bool) columnValue)
                    return true;
                else
                    return false;
        }
	}
}
