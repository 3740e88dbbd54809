/*
 * Maps a Boolean attribute to an Interbase Boolean column. ValueToParameter writes the value with
 * DbType Boolean, or DBNull for null, and StringToParameter converts text to a Boolean before
 * calling it. ColumnToValue returns null for DBNull or null and otherwise the stored bool.
 * TrueString supplies the text true.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
    /// <summary>
	/// Summary description for BooleanAsBoolean.
	/// </summary>
	public sealed class BooleanAsBoolean : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof(Boolean);
		}
		
		public string ColumnType(int length)
		{
			return "Boolean";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// An absent or empty modeled default becomes true, not null. Any other text is used as
			// written.
			if (modeledValue == null || modeledValue.Length==0)
				return "true";
			else
				return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(Boolean));
			parameter.DbType = DbType.Boolean;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = (bool)value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (bool));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (bool) columnValue;
        }

	    public string TrueString { get { return "true"; } }
	}
}
