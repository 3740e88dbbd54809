/*
 * Builds the tooltip for a PersistenceMapperDb from five hints. Each hint is passed to HintHelper
 * together with a flag for whether its setting is present, and the results are appended to one
 * StringBuilder. Any other component gets an empty string.
 */
using System.Text;
using Eco.DesignTimeAttributes;
using Eco.Handles.Design;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Design
{
	public class PersistenceMapperInspector : Inspector
	{
		public PersistenceMapperInspector()
		{
		}

		public override string RetrieveToolTip(object component)
		{
            PersistenceMapperDb persistenceMapperDb = component as PersistenceMapperDb;
			if (persistenceMapperDb == null)
				return "";
            StringBuilder stringBuilder = new StringBuilder();
            // SqlDatabaseConfig is dereferenced without a check, so it must be non-null. The flag
            // counts its persistence mappers; zero gives false.
            HintHelper.AddHintString(stringBuilder, persistenceMapperDb.SqlDatabaseConfig.PersistenceMappers.Count > 0, PersistenceStringRes.sHelpSqlDatabaseConfig);
            HintHelper.AddHintString(stringBuilder, persistenceMapperDb.OldMappingProvider != null, PersistenceStringRes.sHelpOldMapperProvider);
    	    HintHelper.AddHintString(stringBuilder, persistenceMapperDb.NewMappingProvider != null, PersistenceStringRes.sHelpNewMapperProvider);
            HintHelper.AddHintString(stringBuilder, persistenceMapperDb.RunTimeMappingProvider != null, PersistenceStringRes.sHelpRunTimeMapperProvider);
            HintHelper.AddHintString(stringBuilder, persistenceMapperDb.HasConnection, PersistenceStringRes.sHelpSpecifyConnection);
            return stringBuilder.ToString();
		}
	}
}
