/*
 * Keeps the undo or redo blocks ordered from oldest to newest, with the last entry as the top.
 * Blocks are found by exact ordinal name, and the first match wins. Push, MoveToTop and MoveBlock
 * reorder the list. MergeBlocks folds one block into another, telling the destination whether the
 * source is older so that the earliest recorded values are kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The undo or the redo blocks of an UndoImpl; index 0 is the oldest block and TopBlock the
    /// newest (the one UndoLatest or RedoLatest takes).
    /// </summary>
    internal sealed class UndoBlockList : IUndoBlockList
    {
        private readonly List<UndoBlock> m_Blocks = new List<UndoBlock>();

        internal void Push(UndoBlock block)
        {
            // Removing the block first means pushing it again moves it to the top instead of
            // listing it twice.
            m_Blocks.Remove(block);
            m_Blocks.Add(block);
        }

        internal void Clear()
        {
            m_Blocks.Clear();
        }

        internal UndoBlock Find(string blockName)
        {
            int index = IndexOf(blockName);
            return index < 0 ? null : m_Blocks[index];
        }

        internal bool Remove(UndoBlock block)
        {
            return m_Blocks.Remove(block);
        }

        public int Count
        {
            get { return m_Blocks.Count; }
        }

        public IUndoBlock this[int index]
        {
            get { return m_Blocks[index]; }
        }

        public IUndoBlock this[string name]
        {
            get { return Find(name); }
        }

        public IUndoBlock TopBlock
        {
            get { return m_Blocks.Count == 0 ? null : m_Blocks[m_Blocks.Count - 1]; }
        }

        public int IndexOf(string blockName)
        {
            for (int i = 0; i < m_Blocks.Count; i++)
                if (string.Equals(m_Blocks[i].Name, blockName, StringComparison.Ordinal))
                    return i;
            return -1;
        }

        public void RenameBlock(string oldName, string newName)
        {
            UndoBlock block = Find(oldName);
            if (block == null)
                throw new ArgumentException("No undo block " + oldName, "oldName");
            // Renaming a block to its own name is allowed; any other new name must not be in use.
            if (oldName != newName && IndexOf(newName) >= 0)
                throw new ArgumentException("There is already an undo block " + newName, "newName");
            block.Name = newName;
        }

        public bool RemoveBlock(string blockName)
        {
            UndoBlock block = Find(blockName);
            // An unknown name gives false instead of throwing.
            return block != null && m_Blocks.Remove(block);
        }

        public void MoveToTop(string blockName)
        {
            UndoBlock block = Find(blockName);
            if (block == null)
                throw new ArgumentException("No undo block " + blockName, "blockName");
            Push(block);
        }

        /// <summary>
        /// Two blocks can be merged when both exist and differ.
        /// </summary>
        public bool CanMergeBlock(int curIndex, int newIndex)
        {
            return curIndex >= 0 && curIndex < m_Blocks.Count && newIndex >= 0 && newIndex < m_Blocks.Count && curIndex != newIndex;
        }

        public bool CanMoveBlock(int curIndex, int newIndex)
        {
            return curIndex >= 0 && curIndex < m_Blocks.Count && newIndex >= 0 && newIndex < m_Blocks.Count;
        }

        /// <summary>
        /// Moves the changes of the source block into the destination block and removes the source.
        /// </summary>
        public void MergeBlocks(string destinationBlockName, string sourceBlockName)
        {
            UndoBlock destination = Find(destinationBlockName);
            UndoBlock source = Find(sourceBlockName);
            if (destination == null)
                throw new ArgumentException("No undo block " + destinationBlockName, "destinationBlockName");
            if (source == null)
                throw new ArgumentException("No undo block " + sourceBlockName, "sourceBlockName");
            if (destination == source)
                return;
            // otherIsOlder is true when the source sits at a lower index. For example, with [A,
            // B], MergeBlocks("B", "A") finds A at 0 and B at 1, so for members both blocks hold,
            // A's earlier values replace B's.
            destination.MergeIn(source, m_Blocks.IndexOf(source) < m_Blocks.IndexOf(destination));
            // The source is removed only after its entries are merged, and the destination keeps
            // its place.
            m_Blocks.Remove(source);
        }

        public void MoveBlock(int curIndex, int newIndex)
        {
            if (!CanMoveBlock(curIndex, newIndex))
                throw new ArgumentOutOfRangeException("newIndex");
            UndoBlock block = m_Blocks[curIndex];
            // newIndex refers to the list after the removal; for example, [A, B, C] with
            // MoveBlock(0, 2) becomes [B, C, A].
            m_Blocks.RemoveAt(curIndex);
            m_Blocks.Insert(newIndex, block);
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates the underlying list, so changing the blocks during the enumeration makes
            // the enumerator throw.
            return m_Blocks.GetEnumerator();
        }
    }
}
