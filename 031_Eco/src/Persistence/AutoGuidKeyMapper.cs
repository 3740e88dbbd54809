using System;

namespace Eco.Persistence
{
	/// <summary>
	/// Base IKeyMapper for autogenerating pkeys with Guids from the attributemapper. This will collapse if used in conjuntion with 
	/// VersioningPersistenceMapper or AktivatorHandledPersistenceMapper 
	/// </summary>
	public class AutoGuidKeyMapper : AbstractAutoGuidKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		/// <summary>
		/// Mapping that makes the database generate the GUID.
		/// </summary>
		protected override string AutoGuidAttributeMapperName
		{
			get
			{
				return "AutoGuid";
			}
		}
		protected override string GuidAttributeMapperName
		{
			get
			{
				// The key column is typed through the mapping registered under the type name.
				return "System.Guid";
			}
		}
	}

}
