namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Node flags for the AST
    /// </summary>
    public static class NodeFlags
    {
        #region Constants
        /// <summary>This node needs list coercion</summary>
        public const int NeedsListCoercion = 1;
        /// <summary>This node is considered constant</summary>
        public const int IsConstant = 2;
        /// <summary>This node requires resubscription</summary>
        public const int Resubscribe = 4;
        /// <summary>The Temporary value of literals held somewhere</summary>
        public const int HastemporaryDummyValue = 8;
        /// <summary>Does the node own Bold value (eg Collections)</summary>
        public const int OwnsValue = 16;

        #endregion
    }
}
