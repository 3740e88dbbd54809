using Eco.UmlRt;

namespace Units
{
	public class BoldOclLightWeightNodeMaker
	{
        /// <summary>
        /// True only for role ends whose main association end is persistent. Attributes and other
        /// end kinds give false.
        /// </summary>
        public static bool MainRolePersistent(IStructuralFeature Member)
        {
            bool Result = false;
            if (Member.FeatureType == FeatureType.AssociationEnd)
            {
                IAssociationEnd AssociationEnd = (IAssociationEnd)Member;
                if (AssociationEnd.AssociationEndKind == AssociationEndKind.Normal)
                    Result = AssociationEnd.MainAssociationEnd.Persistent;
            }
            return Result;
        }
	}
}
