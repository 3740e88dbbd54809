namespace Eco.Persistence
{
	/// <summary>
	/// Base IKeyMapper for autogenerating ids with AutoInc from the attributemapper. This will collapse if used in conjuntion with 
	/// VersioningPersistenceMapper or AktivatorHandledPersistenceMapper 
	/// </summary>
	public class AutoIncKeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
	
		/// <summary>
		/// Selects the attribute mapping registered under this name for an int-style autoinc
		/// column.
		/// </summary>
		protected override string AutoIncAttributeMapperName
		{
			get
			{
				return "AutoInc";
			}
		}

	}
}
