/*
 * Builds the tooltip for a PersistenceMapperProvider from two hints, each passed to HintHelper
 * with a condition flag. Any other component gets String.Empty.
 */
using System;
using System.Text;

using Eco.DesignTimeAttributes;
using Eco.Handles.Design;

namespace Eco.Persistence.Design
{
	internal sealed class PersistenceMapperProviderInspector : Inspector
	{
		public PersistenceMapperProviderInspector()
		{
		}

		public override string RetrieveToolTip(object component)
		{
			PersistenceMapperProvider persistenceMapperProvider = component as PersistenceMapperProvider;
			if (persistenceMapperProvider == null)
				return String.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            // This flag is true only when EcoSpaceTypeName is the empty string. A null name gives
            // false.
            HintHelper.AddHintString(stringBuilder, persistenceMapperProvider.EcoSpaceTypeName == "", DesignStringRes.sHelpEcoSpaceType);
            HintHelper.AddHintString(stringBuilder, persistenceMapperProvider.PersistenceMapper != null, DesignStringRes.sHelpMakePersistent);
    	    return stringBuilder.ToString();
		}
	}
}
