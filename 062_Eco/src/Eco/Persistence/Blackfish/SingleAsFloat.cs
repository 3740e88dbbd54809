/*
 * Maps a Single attribute to a Blackfish FLOAT column, which is handled as a double on the
 * database side. ValueToParameter keeps the Single value but tags the parameter with DbType
 * Double. ColumnToValue expects a double from the column and narrows it back to float.
 * StringToParameter converts text to Single and reuses ValueToParameter.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Blackfish
{
	/// <summary>
	/// Summary description for SingleAsFloat.
	/// </summary>
	public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(Single);
		}
		
		public string ColumnType(int length)
		{
			return "FLOAT";
		}
		
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(Single));
			parameter.DbType = DbType.Double;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
                parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (double));
            // A non-null value is unboxed as double before the float cast, because unboxing a
            // boxed double straight to float would throw. For example, 0.1 read as a double
            // becomes 0.1f, and the extra precision is lost.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (float) (double) columnValue;
        }
	}
}
