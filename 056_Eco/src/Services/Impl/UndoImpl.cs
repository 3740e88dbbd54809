/*
 * Before each write passes on, UndoableCache calls BeforeValueChange or BeforeExistenceChange,
 * which record the old value and persistence state in the block chosen by RecordingBlock. That
 * block is the innermost open transaction, else the current undo block. Undo and redo replay a
 * block's entries through Restore straight onto Cache, the next cache in the chain, with
 * m_Applying set so nothing is recorded meanwhile. They capture the values they overwrite into a
 * new block for the opposite list. Block names stay unique across both lists, and undo or redo is
 * refused while a transaction is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Internal.CoreGate;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Undo and redo of the changes made through UndoableCache. Each change is recorded in the
    /// current undo block (a block is started when a change comes and none is open; a change
    /// also clears the redo list). Undoing a block restores the recorded values and moves the
    /// block, now holding the values undone, to the redo list; redoing moves it back.
    /// Transactions group changes: a committed transaction joins the enclosing transaction or
    /// the current undo block, a rolled back one is undone at once.
    /// The undo history is not serialized with the EcoSpace; a deserialized space starts with
    /// empty undo and redo lists.
    /// </summary>
    public class UndoImpl : EcoSpacePartWithTypeSystem, IDefaultUndoImpl, IUndoService
    {
        /// <summary>
        /// Base for generated names: GetUniqueBlockName gives "UndoBlock", then "UndoBlock1",
        /// "UndoBlock2" as names get taken.
        /// </summary>
        private const string DefaultBlockName = "UndoBlock";
        private readonly UndoBlockList m_UndoList = new UndoBlockList();
        private readonly UndoBlockList m_RedoList = new UndoBlockList();
        /// <summary>
        /// Stack of open transactions, innermost last; its count is the nesting depth, and
        /// RecordingBlock writes into the last one.
        /// </summary>
        private readonly List<UndoBlock> m_Transactions = new List<UndoBlock>();
        private readonly UndoableCache m_UndoableCache;
        /// <summary>
        /// Block that changes go to when no transaction is open; null means the next recorded
        /// change starts a new block through StartUndoBlock().
        /// </summary>
        private UndoBlock m_CurrentBlock;
        /// <summary>
        /// True only while Restore runs, which makes Recording false.
        /// </summary>
        private bool m_Applying;

        public UndoImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
            // The undoable cache keeps this instance so its setters can report each change before
            // passing it on.
            m_UndoableCache = new UndoableCache(this);
        }

        /// <summary>
        /// The cache undo restores values in; the undoable cache passes its calls on to it.
        /// </summary>
        public ICache Cache
        {
            // Cache is the cache after the undoable one in the chain, so Restore writing here does
            // not pass through UndoableCache.
            get { return m_UndoableCache.NextCache; }
            set { m_UndoableCache.NextCache = value; }
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        /// <summary>The cache that records changes for undo; writes go through it.</summary>
        public ICache UndoableCache
        {
            get { return m_UndoableCache; }
        }

        public IUndoService UndoService
        {
            get { return this; }
        }

        public IUndoBlockList UndoList
        {
            get { return m_UndoList; }
        }

        public IUndoBlockList RedoList
        {
            get { return m_RedoList; }
        }

        protected override void DoActivate()
        {
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
        }

        protected override void DoDeactivate()
        {
            // Deactivation drops the whole history and any open transactions.
            ClearAllUndoBlocks();
            m_Transactions.Clear();
        }

        private static object Copy(object value)
        {
            // Nulls, locators and strings are kept as they are; a sequence of locators is copied
            // into a new list, so later changes to the live collection leave the recorded value
            // alone.
            if (value == null || value is Locator || value is string)
                return value;
            IEnumerable<Locator> locators = value as IEnumerable<Locator>;
            return locators == null ? value : new List<Locator>(locators);
        }

        /// <summary>
        /// The block a change is recorded in: the innermost transaction, else the current block
        /// (started when there is none).
        /// </summary>
        private UndoBlock RecordingBlock()
        {
            // An open transaction takes the change before the current undo block does.
            if (m_Transactions.Count > 0)
                return m_Transactions[m_Transactions.Count - 1];
            if (m_CurrentBlock == null)
                StartUndoBlock();
            return m_CurrentBlock;
        }

        private bool Recording
        {
            // Nothing is recorded while restoring, while the part is inactive, or when no Cache is
            // set.
            get { return !m_Applying && State != EcoSpacePartState.Inactive && Cache != null; }
        }

        internal void BeforeValueChange(Locator locator, IStructuralFeature feature)
        {
            // An object that Cache does not hold has no old value to record.
            if (!Recording || locator == null || feature == null || !Cache.Contains(locator))
                return;
            RecordingBlock().RecordMember(locator, feature, Copy(Cache.GetCurrentValue(locator, feature)), Cache.GetMemberPersistenceState(locator, feature));
            m_RedoList.Clear();
        }

        /// <summary>
        /// Before an object is created it did not exist, which undo restores as Deleted.
        /// </summary>
        internal void BeforeExistenceChange(Locator locator, ExistenceState newState)
        {
            if (!Recording || locator == null)
                return;
            // An object Cache does not hold is also recorded as Deleted; otherwise its present
            // existence state is kept, so undoing a deletion brings that state back.
            ExistenceState old = newState == ExistenceState.Created || !Cache.Contains(locator) ? ExistenceState.Deleted : Cache.GetExistenceState(locator);
            RecordingBlock().RecordExistence(locator, old);
            m_RedoList.Clear();
        }

        /// <summary>
        /// Restores the entries (newest first); when target is given, the values replaced are
        /// recorded there.
        /// </summary>
        private void Restore(UndoBlock block, UndoBlock target)
        {
            m_Applying = true;
            try
            {
                List<UndoBlock.Entry> entries = block.Entries;
                // Walking from the newest entry back leaves each member at its oldest value: after
                // A→B→C the entries hold A then B, so B is restored first and A last.
                for (int i = entries.Count - 1; i >= 0; i--)
                {
                    UndoBlock.Entry entry = entries[i];
                    if (entry.Feature == null)
                    {
                        // The state about to be overwritten goes into target so the opposite
                        // operation can reapply it.
                        if (target != null)
                            target.RecordExistence(entry.Locator, Cache.GetExistenceState(entry.Locator));
                        Cache.SetExistenceState(entry.Locator, entry.Existence);
                    }
                    else
                    {
                        if (target != null)
                            target.RecordMember(entry.Locator, entry.Feature, Copy(Cache.GetCurrentValue(entry.Locator, entry.Feature)), Cache.GetMemberPersistenceState(entry.Locator, entry.Feature));
                        // The value is set before its persistence state, so the recorded state is
                        // the one left on the member.
                        Cache.SetCurrentValue(entry.Locator, entry.Feature, entry.Value);
                        Cache.SetMemberPersistenceState(entry.Locator, entry.Feature, entry.State);
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception during restore does not leave recording
                // switched off.
                m_Applying = false;
            }
        }

        private UndoBlock EnsuredBlock(UndoBlockList list, string blockName)
        {
            UndoBlock block = list.Find(blockName);
            if (block == null)
                throw new ArgumentException("No undo block " + blockName, "blockName");
            return block;
        }

        public string GetUniqueBlockName(string suggestedName)
        {
            string name = string.IsNullOrEmpty(suggestedName) ? DefaultBlockName : suggestedName;
            string result = name;
            // Both lists are checked because blocks move between them: with "Edit" in the undo
            // list and "Edit1" in the redo list, "Edit" becomes "Edit2".
            for (int i = 1; m_UndoList.IndexOf(result) >= 0 || m_RedoList.IndexOf(result) >= 0; i++)
                result = name + i;
            return result;
        }

        public bool CanUndoBlock(string blockName)
        {
            UndoBlock block = m_UndoList.Find(blockName);
            // False inside a transaction, matching the refusal in EnsureNoTransaction.
            return block != null && block.ContainsChanges && m_Transactions.Count == 0;
        }

        public bool CanRedoBlock(string blockName)
        {
            UndoBlock block = m_RedoList.Find(blockName);
            return block != null && block.ContainsChanges && m_Transactions.Count == 0;
        }

        private void EnsureNoTransaction()
        {
            if (m_Transactions.Count > 0)
                throw new InvalidOperationException("Undo and redo are not possible inside a transaction");
        }

        public void UndoBlock(string blockName)
        {
            EnsureActive();
            EnsureNoTransaction();
            UndoBlock block = EnsuredBlock(m_UndoList, blockName);
            // The redo block keeps the name of the undone block and collects the values that undo
            // overwrites.
            UndoBlock redo = new UndoBlock(this, block.Name);
            Restore(block, redo);
            m_UndoList.Remove(block);
            // With the current block undone, the next change starts a new block instead of joining
            // one no longer in the undo list.
            if (m_CurrentBlock == block)
                m_CurrentBlock = null;
            // A redo block with nothing recorded is dropped.
            if (redo.ContainsChanges)
                m_RedoList.Push(redo);
        }

        public void RedoBlock(string blockName)
        {
            EnsureActive();
            EnsureNoTransaction();
            UndoBlock block = EnsuredBlock(m_RedoList, blockName);
            UndoBlock undo = new UndoBlock(this, block.Name);
            Restore(block, undo);
            m_RedoList.Remove(block);
            if (undo.ContainsChanges)
                m_UndoList.Push(undo);
            // After a redo, the next change starts a fresh block rather than joining an earlier
            // one.
            m_CurrentBlock = null;
        }

        private static UndoBlock LatestWithChanges(UndoBlockList list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                UndoBlock block = (UndoBlock)list[i];
                // Blocks started but never given a change are passed over.
                if (block.ContainsChanges)
                    return block;
            }
            return null;
        }

        public void UndoLatest()
        {
            // Does nothing when no block has changes; inside a transaction, UndoBlock still
            // throws.
            UndoBlock block = LatestWithChanges(m_UndoList);
            if (block != null)
                UndoBlock(block.Name);
        }

        public void RedoLatest()
        {
            UndoBlock block = LatestWithChanges(m_RedoList);
            if (block != null)
                RedoBlock(block.Name);
        }

        /// <summary>
        /// Makes the named block the current block (at the top of the undo list), creating it
        /// when there is none of that name.
        /// </summary>
        public void StartUndoBlock(string blockName)
        {
            if (string.IsNullOrEmpty(blockName))
                throw new ArgumentException("A block name is needed", "blockName");
            // A name already in the undo list reuses that block, so later changes join it.
            UndoBlock block = m_UndoList.Find(blockName);
            if (block == null)
            {
                // A new name drops any redo block of that name, keeping names unique across both
                // lists.
                m_RedoList.RemoveBlock(blockName);
                block = new UndoBlock(this, blockName);
            }
            m_UndoList.Push(block);
            m_CurrentBlock = block;
        }

        public void StartUndoBlock()
        {
            StartUndoBlock(GetUniqueBlockName(DefaultBlockName));
        }

        public void ClearAllUndoBlocks()
        {
            m_UndoList.Clear();
            m_RedoList.Clear();
            m_CurrentBlock = null;
        }

        public bool IsInTransaction
        {
            get { return m_Transactions.Count > 0; }
        }

        public int TransactionNesting
        {
            get { return m_Transactions.Count; }
        }

        public void StartTransaction()
        {
            EnsureActive();
            // Named by depth: Transaction1 for the outermost, Transaction2 for the next.
            m_Transactions.Add(new UndoBlock(this, "Transaction" + (m_Transactions.Count + 1)));
        }

        private UndoBlock PopTransaction()
        {
            if (m_Transactions.Count == 0)
                throw new InvalidOperationException("No transaction is started");
            UndoBlock block = m_Transactions[m_Transactions.Count - 1];
            m_Transactions.RemoveAt(m_Transactions.Count - 1);
            return block;
        }

        public void CommitTransaction()
        {
            UndoBlock transaction = PopTransaction();
            // A transaction that recorded nothing leaves no trace.
            if (!transaction.ContainsChanges)
                return;
            // Runs after the pop, so RecordingBlock returns the enclosing transaction, or the
            // current undo block when this was the outermost.
            RecordingBlock().MergeIn(transaction, false);
        }

        public void RollbackTransaction()
        {
            UndoBlock transaction = PopTransaction();
            // No target block: the rolled back values go to neither list and the transaction
            // itself is discarded.
            Restore(transaction, null);
        }

        /// <summary>
        /// Saved objects: restoring recorded values now changes the saved state.
        /// </summary>
        public void ObjectsUpdated(object sender, LocatorCollectionEventArgs args)
        {
            if (args == null || Cache == null)
                return;
            // Every saved locator is passed on, and those no longer in Cache are passed
            // separately; each block in both lists and in every open transaction is told.
            HashSet<Locator> saved = new HashSet<Locator>(args.Locators);
            HashSet<Locator> removed = new HashSet<Locator>();
            foreach (Locator locator in args.Locators)
                if (!Cache.Contains(locator))
                    removed.Add(locator);
            foreach (UndoBlock block in m_UndoList)
                block.ObjectsSaved(saved, removed);
            foreach (UndoBlock block in m_RedoList)
                block.ObjectsSaved(saved, removed);
            foreach (UndoBlock block in m_Transactions)
                block.ObjectsSaved(saved, removed);
        }

        /// <summary>
        /// The distinct objects of the entries.
        /// </summary>
        internal IObjectList ObjectsOf(List<UndoBlock.Entry> entries)
        {
            IObjectList result = null;
            // The list comes from the frontside policy's variable factory when there is one, else
            // from the first object's service provider.
            IDefaultFrontsidePolicy frontside = ObjectRepresentationProvider as IDefaultFrontsidePolicy;
            if (frontside != null && frontside.VariableFactory != null)
                result = frontside.VariableFactory.CreateUntypedObjectList(false);
            HashSet<Locator> seen = new HashSet<Locator>();
            foreach (UndoBlock.Entry entry in entries)
            {
                // Each object is listed once, however many entries it has.
                if (!seen.Add(entry.Locator))
                    continue;
                IObjectInstance obj = ObjectRepresentationProvider.IObjectForLocator(entry.Locator);
                if (result == null)
                    result = obj.ServiceProvider.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(false);
                result.Add(obj);
            }
            // Reached only when there are no entries and no frontside factory.
            if (result == null)
                throw new InvalidOperationException("No variable factory to make the list of changed objects");
            return result;
        }

        public void Serialize(Stream target, EcoSpaceSerializationConfig config)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            BinaryWriter writer = new BinaryWriter(target);
            // No blocks are written: see the class summary.
            writer.Write(0);
            writer.Flush();
        }

        protected override void DoDeserialize(Stream source, BinaryReader reader)
        {
            int blockCount = reader.ReadInt32();
            // Any other count is rejected, and the space starts with empty lists.
            if (blockCount != 0)
                throw new InvalidDataException("Unexpected undo blocks in the stream");
            ClearAllUndoBlocks();
            m_Transactions.Clear();
        }

        public override void CleanForFree()
        {
            ClearAllUndoBlocks();
            m_Transactions.Clear();
            // References are released before the base part frees itself.
            Cache = null;
            ObjectRepresentationProvider = null;
            base.CleanForFree();
        }
    }
}
