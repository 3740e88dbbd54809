/*
 * Builds the design-time tool tip for a PersistenceMapperXml. Whether FileName is non-empty is
 * passed to HintHelper together with the set-filename hint, and any other component gets an empty
 * tip.
 */
using Eco.DesignTimeAttributes;
using Eco.Handles;
using Eco.Handles.Design;
using System.Text;

namespace Eco.Persistence.Xml.Design
{
	internal sealed class PersistenceMapperXmlInspector : Inspector
	{
		public PersistenceMapperXmlInspector()
		{
		}

		public override string RetrieveToolTip(object component)
		{
			PersistenceMapperXml persistenceMapperXml = component as PersistenceMapperXml;

			if (persistenceMapperXml == null)
				return string.Empty;

			StringBuilder toolTip = new StringBuilder();

			HintHelper.AddHintString(toolTip,
				persistenceMapperXml.FileName != null && persistenceMapperXml.FileName.Length > 0,
				HandlesStringRes.sHelpSetFilename);
			
			return toolTip.ToString();
		}
	}
}
