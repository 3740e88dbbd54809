using System;
using Eco.Framework.Impl.Frontside;
using Eco.ObjectImplementation;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Lets generated *_Extender classes navigate an association end that the class of the object
    /// does not declare in code (its other end sits in a class of another package): the end is found
    /// in the type system from the loopback index of the declared end on the target type, and read
    /// or written through the object's properties.
    /// </summary>
    public static class OtherEndExtenderHelper
    {
        /// <summary>
        /// The index (in AllStructuralFeatures) of the end opposite to the end that the target type
        /// declares with the given loopback index.
        /// </summary>
        public static int GetMemberIndexOfOtherEnd(IEcoObject obj, Type targetType, int loopbackIndexInTarget)
        {
            IClass target = obj.AsIObject().UmlClass.TypeSystem.GetClassifierByType(targetType) as IClass;
            if (target == null)
                throw new InvalidOperationException(targetType.FullName + " is not a class of the type system");
            int index = target.GetStructuralFeatureIndexByLoopbackIndex(loopbackIndexInTarget);
            IAssociationEnd end = target.AllStructuralFeatures[index] as IAssociationEnd;
            if (end == null)
                throw new InvalidOperationException("Member " + loopbackIndexInTarget + " of " + targetType.FullName + " is not an association end");
            return end.OppositeEnd.IndexInAllStructuralFeatures;
        }

        public static T GetSingleLink<T>(IEcoObject obj, int memberIndex) where T : class
        {
            return obj.AsIObject().Properties[memberIndex].AsObject as T;
        }

        public static void SetSingleLink<T>(IEcoObject obj, int memberIndex, T newValue) where T : class
        {
            obj.AsIObject().Properties[memberIndex].AsObject = newValue;
        }

        public static IEcoList<T> GetMultiLink<T>(IEcoObject obj, int memberIndex) where T : class
        {
            return new EcoListAdapter<T>((IObjectList)obj.AsIObject().Properties[memberIndex]);
        }
    }
}
