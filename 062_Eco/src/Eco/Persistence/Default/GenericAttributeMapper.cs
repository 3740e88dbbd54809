namespace Eco.Persistence.Default
{
	using System;
	using System.Data;

	/// <summary>
	/// Do not use. This class is a placeholder used in the reflection-mapping, until it is updated with a real mapping.
	/// </summary>
	public class GenericAttributeMapper : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		#region ISingleColumnAttributemapping Members

		/// <summary>
		/// Placeholder mapping: no value type, no real column type, and values pass through
		/// unconverted.
		/// </summary>
		public Type ValueType()
		{
			return null;
		}

		public String ColumnType(int length)
		{
			return "<UNKNOWN>";
		}

		public string DefaultDbValue(string modeledValue, Eco.Persistence.Configuration.SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (modeledValue == null)
				return "";
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// String input is rejected outright because this mapping has no known target type.
			throw new NotSupportedException("GenericAttributeMapper can't convert strings to parameters");
		}
		#endregion

		public override object ColumnToValue(object columnValue)
		{
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
		}
	}
}
