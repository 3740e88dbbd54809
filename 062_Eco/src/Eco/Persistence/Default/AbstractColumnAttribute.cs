namespace Eco.Persistence.Default
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Eco.Persistence.Configuration;

	/// <summary>
	/// Maps between a bold system property and one column in a database table.
	/// </summary>
	public abstract class AbstractSingleColumnAttribute
	{
		#region ISingleColumnAttributemapping Members

		public abstract object ColumnToValue(object columnValue);

		public string ColumnName(string name)
		{
			return name;
		}
		#endregion

		#region Help stuff to subclasses: throw typeerror if you got something unexpected as an input param

		private void ThrowTypeError(object value, Type t) {
			throw new InvalidFieldTypeException(PersistenceStringRes.sInvalidType(
				GetType().ToString(),
				t.ToString(),
				value.ToString(),
				value.GetType().ToString()));
		}

		/// <summary>
		/// Null and DBNull always pass; otherwise the runtime type must match exactly, so
		/// subclasses or boxed different numeric types fail.
		/// </summary>
		protected void EnsureType(object value, Type t) {
			// null is allways acceptable
			if (value != DBNull.Value && value != null) 
				if (value.GetType() != t)
					ThrowTypeError(value, t);
		}

		protected TypeConverter EnsureConvertibleType(object value, Type t) {
			if (value == DBNull.Value || value == null) 
				return null;
			TypeConverter converter = null;
			converter = TypeDescriptor.GetConverter(value);
			if(!converter.CanConvertTo(t))
				ThrowTypeError(value, t);
			return converter;
		}

		protected object ConvertFromConverter(object value, Type type) {
			TypeConverter converter = EnsureConvertibleType(value, type);
			if (converter != null)
				return  converter.ConvertTo(value, type);
			ThrowTypeError(value, type);
			return null;
		}
		#endregion

		/// <summary>
		/// The column value is converted first, so equality is tested between model values, not raw
		/// column values.
		/// </summary>
		public virtual bool IsEqual(object value, object columnValue)
		{
			object columnObj = ColumnToValue(columnValue);
			if (value == null)
				return columnObj == null;
			if (columnObj == null)
				return false;
			return value.Equals(columnObj);
		}
	}

	
	public abstract class AbstractNumericSingleColumnAttribute: AbstractSingleColumnAttribute {
		public virtual string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig
			) {
			// Null or empty numeric defaults become the literal 0.
			if (modeledValue == null || modeledValue.Length == 0)
				return "0";
			return modeledValue;
		}
	}

	public abstract class AbstractStringSingleColumnAttribute: AbstractSingleColumnAttribute {
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (sqlDatabaseConfig == null)
				throw new ArgumentNullException("sqlDatabaseConfig");
			return sqlDatabaseConfig.MakeStringLiteral(modeledValue);
		}
	}
	/// <summary>
	/// maps a bold system type to enter into an SQL CHAR(1) field.
	/// 'X' is a valid input value.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
	public sealed class CharAsChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {

		public Type ValueType() {
			return typeof(char);
		}
   
		public String ColumnType(int length) {
			// the database type will always be CHAR(1), no matter what.
			return "CHAR(1)";
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(char));
			parameter.DbType = DbType.StringFixedLength;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = new String((char)value,1); 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(MappingUtils.ConvertStringToChar(value), parameter);
		}

		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			// An empty string read from a CHAR column is returned as a space rather than null.
			if (((string)columnValue).Length == 0)
				return ' ';
			char colChar = ((string)columnValue)[0];
			return colChar;
		}
	}

	/// <summary>
	/// maps a bold system type to enter into an SQL NCHAR(1) field.
	/// 'X' is a valid input value.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
	public sealed class CharAsNChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {

		public Type ValueType() {
			return typeof(char);
		}
   
		public String ColumnType(int length) {
			// the database type will always be NCHAR(1), no matter what.
			return "NCHAR(1)";
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {

			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(char));
			parameter.DbType = DbType.StringFixedLength;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = new String((char)value,1); 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(MappingUtils.ConvertStringToChar(value), parameter);
		}

		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			if (((string)columnValue).Length == 0)
				return ' ';

			char result = ((String) columnValue)[0];
			return result;
		}
	}

	/// <summary>
	/// maps a bold system type to enter into an SQL CHAR(x) field.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
	public sealed class StringAsChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {

		public Type ValueType() {
			return typeof(string);
		}

		public String ColumnType(int length) {
			// the database type will always be CHAR(n), where n is the descriptor length.
			if (length > 0)
				return String.Format(CultureInfo.InvariantCulture, "CHAR({0:d})", length);
			else
				return "CHAR";
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(string));
			parameter.DbType = DbType.StringFixedLength;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value; 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue) {
            // Non-string column values, such as numbers from a driver, are converted to text
            // before the type check so they are not rejected.
            if (columnValue != null && columnValue != DBNull.Value && !(columnValue is string)) {
                columnValue = Convert.ToString(columnValue);
            }
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}
	}

	/// <summary>
	/// maps a bold system type to enter into an SQL NCHAR(x) field.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
	public sealed class StringAsNChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping {

		public Type ValueType() {
			return typeof(string);
		}

		/// <summary>
		/// No length guard here, so length 0 yields NCHAR(0).
		/// </summary>
		public String ColumnType(int length) {
			// the database type will always be NCHAR(n), where n is the descriptor length.
			return string.Format(CultureInfo.InvariantCulture, "NCHAR({0:d})", length);
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(string));
			parameter.DbType = DbType.StringFixedLength;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value; 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(string));
			if(DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}
	}

	/// <summary>
	/// maps a bold system type to enter into an SQL VARCHAR(x) field.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
    public sealed class StringAsVarChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {
		#region ISingleColumnAttributemapping Members

		public Type ValueType() {
			return typeof(string);
		}
    
		public String ColumnType(int length) {
			// the database type will always be VARCHAR(n), where n is the descriptor length.
			if (length > 0)
				return String.Format(CultureInfo.InvariantCulture, "VARCHAR({0:d})", length);
			else
				return "VARCHAR";
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(string));
			parameter.DbType = DbType.String;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value; 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(value, parameter);
		}
		#endregion

		public override object ColumnToValue(object columnValue) {
            if (columnValue != null && columnValue != DBNull.Value && !(columnValue is string)) {
                columnValue = Convert.ToString(columnValue);
            }
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}
	}

	/// <summary>
	/// maps a bold system type to enter into an SQL GUIDbasedValue(32) field.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
    public class GuidAsNVarChar32 : GuidAsVarChar32
    {
        public override string ColumnType(int length)
        {
            return "NVARCHAR(32)";
        }
    }

    /// <summary>
    /// maps a bold system type to enter into an SQL GUIDbasedValue(32) field.
    /// Subclasses may inherit free.
    /// This class is thread safe since there are no non-readonly member variables.
    /// </summary>
    public class GuidAsVarChar32 : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping {

		#region ISingleColumnAttributemapping Members

		public Type ValueType() {
			return typeof(Guid);
		}
    
		public virtual string ColumnType(int length) {
			// the database type will always be GUIDbasedValue(32), where 32 is the guid length.
			return "VARCHAR(32)";
		}
    
		public void ValueToParameter(object value, IDataParameter parameter)     
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(Guid));
			parameter.DbType = DbType.String;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = ((Guid)value).ToString("N");
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			object guidValue = null;
			if (value != null) { 
				value = value.Trim();
				// A blank or whitespace-only string maps to Guid.Empty, while null maps to DBNull.
				if (value.Length == 0)
					guidValue = Guid.Empty;
				else
					guidValue = new Guid(value);
			}	            
			ValueToParameter(guidValue, parameter);
		} 
		#endregion

		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			string str = (columnValue == null ? String.Empty : ((string) columnValue).Trim());
			// Blank stored text reads back as Guid.Empty, matching how StringToParameter writes
			// blanks.
			if (String.IsNullOrEmpty(str))
				return Guid.Empty;
			else
				return new Guid(str);
		}
	}


	/// <summary>
	/// maps a bold system type to enter into an SQL NVARCHAR(x) field.
	/// Subclasses may inherit free.
	/// This class is thread safe since there are no non-readonly member variables.
	/// </summary>
	public sealed class StringAsNVarChar: AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {
		#region ISingleColumnAttributemapping Members

		public Type ValueType() {
			return typeof(string);
		}
    
		public String ColumnType(int length) {
			// the database type will always be NVARCHAR(n), where n is the descriptor length.
			return string.Format(CultureInfo.InvariantCulture, "NVARCHAR({0:d})", length);
		}
    
		public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			// ColumnParamSetter.ValueToParameter is circumvented in this method for performance reasons.
			EnsureType(value, typeof(string));
			parameter.DbType = DbType.String;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value; 
		}

		public void StringToParameter(string value, IDataParameter parameter) {
			// ColumnParamSetter.StringValueToParameter is circumvented in this method for performance reasons.
			ValueToParameter(value, parameter);
		}
		#endregion

		public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof(string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}
	}
}
