using TelmeVan;

namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>
		/// "Child items to Columnar-Layout": the container lays its items side by side (a row); each
		/// column it holds directly moves into a child container of its own, stacked (a column), as
		/// do the child containers it has.
		/// </summary>
		public static void PlacingContainerColumnarLayout(PlacingContainer pc)
		{
			pc.Type = PlacingContainerType.Row;
			foreach (PlacingContainer child in pc.ChildContainers)
				child.Type = PlacingContainerType.Column;
			foreach (Column c in new System.Collections.Generic.List<Column>(pc.Columns))
			{
				var child = new PlacingContainer(pc.AsIObject().ServiceProvider) { Type = PlacingContainerType.Column };
				pc.ChildContainers.Add(child);
				pc.Columns.Remove(c);
				child.Columns.Add(c);
			}
		}
	}
}
