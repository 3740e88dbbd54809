/*
 * Describes a COM-visible, non-generic enumerable of IUndoBlock whose blocks can be reached both
 * by name and by integer index. Renaming, removing, merging and moving to top take names, while
 * the merge and move checks and MoveBlock take indices. IndexOf converts a name into an index for
 * those calls.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [Guid("D2EFF866-03E5-4FD8-BA14-A56EA0BB827D")]
    [ComVisible(true)]
    public interface IUndoBlockList : IEnumerable
	{
		void RenameBlock(string oldName, string newName);
		bool RemoveBlock(string blockName);
		void MoveToTop(string blockName);
		int IndexOf(string blockName);
		bool CanMergeBlock(int curIndex, int newIndex);
		bool CanMoveBlock(int curIndex, int newIndex);
		void MergeBlocks(string destinationBlockName, string sourceBlockName);
		void MoveBlock(int curIndex, int newIndex);
		int Count { get; }
		IUndoBlock this[int index] { get; }
		IUndoBlock this[string name] { get; }
		IUndoBlock TopBlock { get; }
	}
}
