/*
 * Builds the design-time tooltip for a DefaultEcoSpace: a checklist line that is ticked once
 * PersistenceMapper is set. Any other component gets empty text.
 */
using Eco.Handles;

namespace Eco.Handles.Design
{
	internal sealed class EcoSpaceInspector:Eco.DesignTimeAttributes.Inspector
	{
		public EcoSpaceInspector()
		{
		}

		public override string RetrieveToolTip(object component)
		{
			DefaultEcoSpace ecoSpace = component as DefaultEcoSpace;
			if( ecoSpace == null )
				return string.Empty;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			HintHelper.AddHintString( sb, ecoSpace.PersistenceMapper != null, DesignStringRes.sHelpMakePersistent );
			return sb.ToString();
		}
	}
}
