/*
 * Three comparers that order model elements by string keys, using case-sensitive invariant-culture
 * comparison. FeatureComparer keys each feature by its owner's inheritance depth followed by the
 * feature id. The two AssociationEnd comparers sort by the end's own id or by its association's
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.ModelLayer {
	public class FeatureComparer : IComparer<Feature> {
		private string GetCompareStringThatRespectPlacementInClass(Feature z) {
			return GetClassString(z.Owner) + "." + z.id;
		}
		/// <summary>
		/// The key depends only on depth, not on which class it is. For example, a root class gives
		/// "AAAAAAAAAS", its subclass "AAAAAAAAASS" and the next level "AAAAAAAAASSS"; padding only
		/// affects keys shorter than ten characters.
		/// </summary>
		private string GetClassString(Classifier classifier) {
			string res = "S";
			if (classifier.Superclass != null)
				res = GetClassString(classifier.Superclass) + res;
			return res.PadLeft(10, 'A');
		}
		#region IComparer Members

		int IComparer<Feature>.Compare(Feature x, Feature y) {
			return String.Compare(GetCompareStringThatRespectPlacementInClass(x), GetCompareStringThatRespectPlacementInClass(y), false, System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion
	}
	public class AssocEndComparer : IComparer<AssociationEnd> {
		#region IComparer Members

		int IComparer<AssociationEnd>.Compare(AssociationEnd x, AssociationEnd y) {
			return String.Compare(x.id, y.id, false, System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion
	}
	public class AssocEndComparer_ButThisSortsOnAssociationID_NotEndId : IComparer<AssociationEnd> {
		#region IComparer Members

		int IComparer<AssociationEnd>.Compare(AssociationEnd x, AssociationEnd y) {
			return String.Compare(x.Association.id, y.Association.id, false, System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion
	}

}
