using System.Reflection;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Moves what a form posted into an offline object (a generated object made with its
    /// parameterless constructor, in no object space) over to the object it stands for.
    /// </summary>
    public static class EcoOfflineObjectHelper
    {
        /// <summary>
        /// Copies each changeable, not derived attribute of the online object's class from the
        /// offline object's property of the same name.
        /// </summary>
        public static void ApplyValues(IEcoObject offlineObject, IEcoObject onlineObject)
        {
            IObject online = onlineObject.AsIObject();
            foreach (IStructuralFeature feature in online.UmlClass.AllStructuralFeatures)
            {
                if (!(feature is IAttribute) || (feature.IsDerived && !feature.IsReverseDerived) || feature.Changeability == ChangeableKind.Frozen)
                    continue;
                PropertyInfo pi = offlineObject.GetType().GetProperty(feature.Name);
                if (pi == null || !pi.CanRead)
                    continue;
                online.Properties[feature.Name].AsObject = pi.GetValue(offlineObject, null);
            }
        }
    }
}
