using System.Collections;
using System.Windows.Media.Media3D;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace NorviRen.WPF.Media3D
{
    public partial class TetrahedronsDNAWindow
    {
        /// <summary>
        /// Expands, without a refresh, every association end of the holder's object whose value is
        /// in memory already (not invalid, not empty), placed around the circle as the context
        /// menu places them; the objects found follow their loaded ends for followloadedlevels - 1
        /// more levels.
        /// </summary>
        public static void AddAlreadyLoadedNoInvalidation(Point3D pointstart, ObjectHolderAndPossibleRelationInstances objectholder, int followloadedlevels)
        {
            IObject obj = objectholder.TheIElement as IObject;
            if (obj == null || obj.UmlClass == null || followloadedlevels <= 0)
                return;
            IStateService state = obj.GetStateService();
            int index = 0;
            int count = obj.UmlClass.AllStructuralFeatures.Count;
            foreach (IStructuralFeature f in obj.UmlClass.AllStructuralFeatures)
            {
                IAssociationEnd ae = f as IAssociationEnd;
                IProperty p = ae == null ? null : obj.Properties[ae];
                if (p != null && !state.IsInvalid(p) && p.AsObject != null && !(p.AsObject is ICollection && ((ICollection)p.AsObject).Count == 0) && !objectholder.expandedrelations.ContainsKey(ae.Name))
                    AddVectorNoInvalidation(pointstart, objectholder, (double)index / count, ae, ae.Name, null, null, followloadedlevels - 1);
                index++;
            }
        }
    }
}
