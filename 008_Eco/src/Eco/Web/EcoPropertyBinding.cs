/*
 * Common base through which CheckBoxAsBooleanBinding's Apply, Refresh and AppendToFilter are
 * called.
 */
namespace Eco.Web
{
	public abstract class EcoPropertyBinding
	{
		public abstract void Apply();

		public abstract void Refresh();

		public abstract string AppendToFilter();
	}
}
