using System;

namespace Eco.Persistence.Configuration
{
	/// <summary>
	/// Container for information about mapping classes.
	/// </summary>
	public class MapperDefinition
	{
		private DataBaseEngine m_DatabaseEngine;
		private string m_TypeName;
		private Type m_MapperType;

		/// <summary>
		/// Constructs a new IMapper-definition object.
		/// </summary>
		/// <param name="databaseEngine">The database engine the mapper supports</param>
		/// <param name="typeName">The name of the type</param>
		/// <param name="mapperType">The .NET Type that defines the mapping class.</param>
		public MapperDefinition(DataBaseEngine databaseEngine, string typeName, Type mapperType) 
		{
			m_DatabaseEngine = databaseEngine;
			m_TypeName = typeName;
			m_MapperType = mapperType;
		}

		/// <summary>
		/// Gets the database engine the mapper supports.
		/// </summary>
		public DataBaseEngine DatabaseEngines
		{
			get { return m_DatabaseEngine; }
		}

		/// <summary>
		/// Gets the name of the type.
		/// </summary>
		public string TypeName
		{
			get { return m_TypeName; }
		}

		/// <summary>
		/// Gets the mapper type for the database engine.
		/// </summary>
		public Type MapperType
		{
			get { return m_MapperType; }
		}
	}
}
