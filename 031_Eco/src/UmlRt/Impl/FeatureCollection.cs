/*
 * Collection of features that can return its contents as a new list sorted by feature name, plus a
 * static Empty instance.
 */
using System.Collections.Generic;

namespace Eco.UmlRt.Impl {

	public class FeatureCollection : ModelElementCollectionBaseY<IFeature>, IFeatureCollection {
		private class NameComparer : IComparer<IFeature> {
			public int Compare(IFeature x, IFeature y) {
				return string.Compare(x.Name, y.Name);
			}
		}

		public static FeatureCollection Empty { get { return m_Empty; } }
		static FeatureCollection m_Empty = new FeatureCollection();

		public IList<IFeature> OrderedByName() {
			List<IFeature> sortedList = new List<IFeature>();

			foreach(IFeature feature in this)
				sortedList.Add(feature);

			// string.Compare is culture-sensitive and puts null names first; List.Sort is not
			// stable, so features with equal names may come out in any order.
			sortedList.Sort(new NameComparer());
			return sortedList;
		}
	}
}
