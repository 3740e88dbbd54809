/*
 * Holds the name, SQL type, nullability and default database value of one column, all fixed at
 * construction and exposed only through read-only properties.
 */
namespace Eco.Persistence
{
	/// <summary>
	/// Basic helper class to hold, exchange and set up columns.
	/// </summary>
	public class ColumnDescription
	{
		private string m_DefaultDbValue;
		private string m_ColumnName;
		private string m_ColumnType;
		private bool m_AllowNull;
		/// <summary>
		/// Arguments are stored exactly as given and are not checked, so null or empty strings
		/// reach callers unchanged.
		/// </summary>
		public ColumnDescription(string columnName, string columnType, bool allowNull, string defaultDbValue)
		{
			m_ColumnName = columnName;
			m_ColumnType = columnType;
			m_AllowNull = allowNull;
			m_DefaultDbValue = defaultDbValue;
		}
		public string ColumnName
		{
			get
			{
				return m_ColumnName;
			}
		}
		public string ColumnType
		{
			get
			{
				return m_ColumnType;
			}
		}
		public bool AllowNull
		{
			get
			{
				return m_AllowNull;
			}
		}
		public string DefaultDBValue
		{
			get
			{
				return m_DefaultDbValue;
			}
		}
	}
}
