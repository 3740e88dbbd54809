using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
	/// <summary>
	/// Summary description for SingleAsSingle.
	/// </summary>
	public sealed class SingleAsSingle : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    /// <summary>
	    /// Object-model values of this mapping are always float.
	    /// </summary>
	    public Type ValueType() {
	        return typeof(float);
	    }
		
	    public string ColumnType(int length) {
	        return "FLOAT";
	    } 

		/// <summary>
		/// Null becomes DBNull. Any non-null value must already be a float, which EnsureType checks
		/// before the value is bound as-is.
		/// </summary>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(float));
            // The parameter type is set before the null check, so a null value still binds as a
            // typed Single parameter.
            parameter.DbType = DbType.Single;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
                parameter.Value = value;
		}

        /// <summary>
        /// The text is parsed as a double and narrowed to float before it is passed on, so it gets
        /// past the float type check in ValueToParameter.
        /// </summary>
        public void StringToParameter(string value, IDataParameter parameter) {
            object parsed = MappingUtils.ConvertStringToDouble(value);
            ValueToParameter(parsed == null ? null : Convert.ToSingle(parsed), parameter);
        }

        /// <summary>
        /// The column is read back as decimal and narrowed to float. For example, 1.5m becomes
        /// 1.5f. DBNull or null gives null.
        /// </summary>
        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (float)(decimal) columnValue;
        }
	}
}
