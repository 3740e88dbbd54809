/*
 * Holds the messages of the undo block list and of nested transactions as string constants.
 */
namespace UndoConst.Units
{
	public class UndoConst
	{
        /// <summary>
        /// Three placeholders: {0}.{1} first, then {2} is the block name that is already taken.
        /// </summary>
        public const string sNameInUse = "{0}.{1}: A block named {2} is already defined";
        public const string sInvalidBlockName = "{0} is not a valid block name for this operation";
        public const string sCannotMoveToTop = "{0} Cannot be moved to top";
        public const string sCannotMoveBlock = "Cannot move block";
        public const string sCannotRenameBlock = "Cannot rename block";
        public const string sCannotMergeBlock = "Cannot merge blocks";
        /// <summary>
        /// A name, not an error text; it has no placeholders.
        /// </summary>
        public const string sUnnamedBlockName = "Unnamed";
        public const string sNoSuchBlock = "There is no block named {0}";
        public const string sNoBlockWithIndex = "There is no block with index {0}";
        public const string sNotACallableOperation = "Operation not supposed to be called";

        /// <summary>
        /// Commit and rollback must each match an earlier transaction start, and a commit also
        /// fails once any sub-transaction was rolled back.
        /// </summary>
        public const string sUnmatchedCallToCommitTransaction = "Unmatched call to CommitTransaction";
        public const string sCannotCommit_SubtransactionRolledBack = "Cannot commit transaction - a sub-transaction was rolled back.";
        public const string sUnmatchedCallToRollbackTransaction = "Unmatched call to RollbackTransaction";

    }
}
