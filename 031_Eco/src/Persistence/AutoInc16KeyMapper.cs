namespace Eco.Persistence
{
	/// <summary>
	/// IKeyMapper for autogenerating ids with AutoInc16 from the attributemapper. This will collapse if used in conjuntion with 
	/// VersioningPersistenceMapper or AktivatorHandledPersistenceMapper 
	/// </summary>
	public class AutoInc16KeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		/// <summary>
		/// Same as AutoIncKeyMapper, but looks up the mapping registered as "AutoInc16".
		/// </summary>
		protected override string AutoIncAttributeMapperName
		{
			get
			{
				return "AutoInc16";
			}
		}
	}
}
