using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Base of the nodes of the light OCL tree that an OCL expression is turned into before it is
    /// sent to the persistence mapper and translated to SQL (see TBoldOclCondition.RootNode).
    /// Position is the place of the node's text in the expression, kept for error messages.
    /// </summary>
    [Serializable]
    public class TBoldOLWNode
    {
        private int fPosition = 0;

        public int Position
        {
            get { return fPosition; }
        }

        public TBoldOLWNode(int Position)
        {
            fPosition = Position;
        }
    }
}
