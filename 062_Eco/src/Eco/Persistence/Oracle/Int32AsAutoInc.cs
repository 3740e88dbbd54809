/*
 * Maps an int attribute to an Oracle INTEGER column that the sequence and trigger from
 * AbstractAutoInc fill.
 */
using System;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
	/// <summary>
	/// Summary description for Int32AsAutoInc.
	/// </summary>
    public sealed class Int32AsAutoInc : AbstractAutoInc, IAutoIncAttributemapping, ISingleColumnAttributemapping
    {
        public Type ValueType()
        {
            return typeof(int);
        }

        public string ColumnType(int length) {
            return "INTEGER";
        }

        public override object ColumnToValue(object columnValue) {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            // The value is converted with Convert.ToInt32 before the type check, so any numeric
            // type passes. For example, decimal 5 becomes int 5, a fraction is rounded, and a
            // value outside int range throws OverflowException.
            object value = Convert.ToInt32(columnValue);
            EnsureType(value, typeof (int));
            return value;
        }
	}
}
