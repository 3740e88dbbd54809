using System;

namespace Eco.Persistence
{
	/// <summary>
	/// Keeps a history of committed changes so that clients can fetch the changes made since a given version.
	/// </summary>
	[System.ComponentModel.TypeConverter("Eco.Persistence.SyncHandlerConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
	[System.ComponentModel.ToolboxItem(true)]
	[Eco.Globalization.LocalizableCategoryAttribute("Eco.Persistence.PersistenceStringRes", "ComponentCategoryPersistence")]
	public class SyncHandler : Eco.Persistence.AbstractSyncHandler, Eco.Persistence.ISyncSink
	{
		/// <summary>
		/// Once the block list exceeds HistoryLength by more than this many entries, this many of
		/// the oldest blocks are dropped at once. A Submit that leaves more than this many blocks
		/// queued drains the queue on the spot.
		/// </summary>
		private const int HistoryDelta = 100;


		/// <summary>
		/// Submit only enqueues here. The blocks move into m_Blocks lazily, when a version is read
		/// or changes are fetched. This object is also the ISyncSink.SyncRoot lock.
		/// </summary>
		private readonly System.Collections.Generic.Queue<Eco.Persistence.CommitBlockWrapper> m_CommitQueueOfNotYetAddedBlocks = new System.Collections.Generic.Queue<Eco.Persistence.CommitBlockWrapper>();
		/// <summary>
		/// Kept in ascending Id order. GetChangesSince finds version v at index v - m_FirstVersion,
		/// so the list must stay contiguous for that index to be correct.
		/// </summary>
		private readonly System.Collections.Generic.List<Eco.Persistence.CommitBlockWrapper> m_Blocks = new();
		/// <summary>
		/// Identifies this in-memory history. A client holding a different Guid gets changes.All.
		/// Once persisted blocks are involved it is switched to the fixed Guid, so versions stay
		/// comparable across restarts.
		/// </summary>
		private Guid m_Guid = System.Guid.NewGuid();
		private readonly Guid m_TheFixedGuidForPersistedCommitBlocks = Guid.Empty;


		/// <summary>
		/// A value of 1 means nothing has been set yet. The persisted-block paths overwrite it only
		/// while it still holds 1, or when a lower Id arrives.
		/// </summary>
		private int m_FirstVersion = 1;
		private int m_CurrentVersion = 0;

		private int m_HistoryLength = 10000;
		/// <summary>
		/// Defines number of versions that are kept in memory for transmission to clients.
		/// Can also be seen as number of updates that can be made from client in non disconnected operation. Default is 10000.
		/// </summary>
		[Eco.Globalization.LocalizableCategoryAttribute("Eco.Persistence.PersistenceStringRes", "sCategorySynchronization")]
		[Eco.Globalization.LocalizableDescriptionAttribute("Eco.Persistence.PersistenceStringRes", "sPropertyHistoryLength")]
		[System.ComponentModel.DefaultValue(100000)]
		public int HistoryLength
		{
			get { return m_HistoryLength; }
			set { m_HistoryLength = value; }
		}
		private int m_MaxSentChangesInOneGo = 1000;
		/// <summary>
		/// If set will limit the number of changes transmitted from this SyncHandler
		/// Will also separate changes from one transaction over more than one multiple transactions.
		/// </summary>
		[System.ComponentModel.DefaultValue(1000)]
		public int MaxSentChangesInOneGo
		{
			get {return m_MaxSentChangesInOneGo;}
			set { m_MaxSentChangesInOneGo = value; }
		}

		/// <summary>
		/// Moves queued blocks into m_Blocks. Blocks with Id -1 get the next version number; blocks
		/// with a persisted Id must be newer than the last block, otherwise they are dropped. After
		/// that, only the newly added blocks are pre-cooked, and the purge runs until the list is
		/// within bounds.
		/// </summary>
		private void EmptyCommitQueue(string caller, Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			lock (m_CommitQueueOfNotYetAddedBlocks)
			{
				// Index of the first newly appended block, so that only new blocks are pre-cooked
				// below.
				var fromIdx = m_Blocks.Count;
				while (m_CommitQueueOfNotYetAddedBlocks.Count > 0)
				{
					var wrapper = m_CommitQueueOfNotYetAddedBlocks.Dequeue();

					if (wrapper.Id == -1)
					{
						//normal runtime case, not making anny assumption on numbering
						m_Blocks.Add(wrapper);
						// ReSharper disable once NonAtomicCompoundOperator
						++m_CurrentVersion;
						wrapper.Id = m_CurrentVersion;
					}
					else
					{
						if (m_Blocks.Count == 0 || wrapper.Id > m_Blocks[m_Blocks.Count - 1].Id)
						{
							// A gap above 1 between the last Id and the incoming one means missing
							// versions. Example: last 10, incoming 13 asks for 11..12.
							if (m_Blocks.Count > 0 && wrapper.Id - m_Blocks[m_Blocks.Count - 1].Id > 1)
							{
								// Fix Hole(s)
								FixSyncHoles(m_Blocks[m_Blocks.Count - 1].Id + 1, wrapper.Id - 1);
							}
							m_Blocks.Add(wrapper);
							m_CurrentVersion = wrapper.Id;
							// The first persisted Id replaces the initial value 1, so the index
							// arithmetic starts from the real lowest version.
							if (m_FirstVersion == 1)
								m_FirstVersion = m_CurrentVersion;
						}
						else
						{
							//ignore older event, from multithreading - the reason for this is that we call FixSyncHoles and that looks like a disconnected case
						}

					}
				}

				for (var i = fromIdx; i < m_Blocks.Count; i++)
				{
					PreCookDBChangesAndFreeCommitBlock(m_Blocks[i], typeSystem);
				}
				// The purge removes one chunk of HistoryDelta per call, so it loops until the list
				// is within bounds.
				while (PurgeOldBlocks()) { }
			}
		}

		/// <summary>
		/// Turns the commit block into a compact change collection and then disposes the block.
		/// This keeps only the pre-cooked form in memory. It runs at most once per wrapper, because
		/// the collection is non-null afterwards.
		/// </summary>
		private void PreCookDBChangesAndFreeCommitBlock(CommitBlockWrapper commitBlockWrapper, Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			if (commitBlockWrapper.CommitBlock != null && commitBlockWrapper.PreCookedDBChangeCollection == null)
			{
				commitBlockWrapper.PreCookedDBChangeCollection = new DBChangeCollection();
				foreach (Eco.DataRepresentation.ObjectContents oc in commitBlockWrapper.CommitBlock.Changes)
				{
					var change = commitBlockWrapper.PreCookedDBChangeCollection[oc.ObjectId];
					if (oc.ExistenceState == Eco.DataRepresentation.ExistenceState.Created)
						change.ObjectCreated();
					else
						if (oc.ExistenceState == Eco.DataRepresentation.ExistenceState.Deleted)
						change.ObjectDeleted();
					else
						change.EmbeddedMembersChanged = true;
					AddNonEmbeddedChanges(commitBlockWrapper.PreCookedDBChangeCollection, oc, null, typeSystem);

				}
				// Old values are scanned too, so that objects that lost an association reference,
				// and not only those that gained one, get their opposite member marked.
				foreach (Eco.DataRepresentation.ObjectContents oc in commitBlockWrapper.CommitBlock.OldValues)
				{
					var oc2 = commitBlockWrapper.CommitBlock.Changes.GetObjectContents(oc.ObjectId);
					AddNonEmbeddedChanges(commitBlockWrapper.PreCookedDBChangeCollection, oc, oc2, typeSystem);
				}
				CommitBlock cb = commitBlockWrapper.CommitBlock;
				cb.Dispose();
				commitBlockWrapper.CommitBlock = null;
			}
		}


		#region ISyncSink
		object ISyncSink.SyncRoot
		{
			get { return m_CommitQueueOfNotYetAddedBlocks; }
		}

		/// <summary>
		/// Runs the handler outside the lock. A persisted Id from the handler switches to the fixed
		/// Guid. The returned version counts the still-queued blocks, so it matches the numbering
		/// they will get once drained.
		/// </summary>
		SyncVersion ISyncSink.Submit(
			CommitBlock commitBlock,
			object operationsParams, Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			var id = -1;
			if (OnSubmittedCommitBlock != null)
			{
				var checkSum = typeSystem.CheckSum.ToString();
				var args = new OnSubmittedCommitBlockArgs { CommitBlock = commitBlock, OperationsParams = operationsParams, ModelCheckSum = checkSum };

				OnSubmittedCommitBlock(this, args);
				if (args.ReturnedPersistedCommitBlockHighestId != -1)
				{
					m_Guid = m_TheFixedGuidForPersistedCommitBlocks;
					id = args.ReturnedPersistedCommitBlockHighestId;
				}
			}

			lock (m_CommitQueueOfNotYetAddedBlocks)
			{
				m_CommitQueueOfNotYetAddedBlocks.Enqueue(new CommitBlockWrapper { CommitBlock = commitBlock, Id = id });
			}

			// Count is read outside the queue lock, so the threshold is approximate.
			if (m_CommitQueueOfNotYetAddedBlocks.Count > HistoryDelta)
			{
				lock (this)
				{
					EmptyCommitQueue("Submit", typeSystem);
					PurgeOldBlocks();
				}

			}

			return new SyncVersion(m_CurrentVersion + m_CommitQueueOfNotYetAddedBlocks.Count, m_Guid);
		}
		#endregion


		/// <summary>
		/// Called when SyncHandler recieves changes, it is also the way to handle one to many conflicts.
		/// </summary>
		public event System.EventHandler<OnSubmittedCommitBlockArgs> OnSubmittedCommitBlock;

		/// <summary>
		/// used by persistence controller to handle disconnected mode and client update
		/// </summary>
		public event System.EventHandler<OnLoadPersistedCommitBlocksArgs> OnLoadPersistedCommitBlocks;


		/// <summary>
		/// Lets the handler supply older persisted blocks (BEFORE) and newer ones (AFTER) around
		/// the range held in memory. BEFORE blocks are prepended directly; AFTER blocks are queued
		/// and take the normal EmptyCommitQueue path.
		/// </summary>
		private void ConsiderPersistedSyncUpdateBlockQueue(SyncVersion fromVersion)
		{
			if (OnLoadPersistedCommitBlocks != null)
			{
				int minIdNewlyTransferred = int.MaxValue;
				var args = new OnLoadPersistedCommitBlocksArgs();
				args.RequestedFromVersion = fromVersion;
				args.CurrentFromVersion = m_FirstVersion;
				args.CurrentTopVersion = m_CurrentVersion;
				OnLoadPersistedCommitBlocks(this, args);

				lock (m_CommitQueueOfNotYetAddedBlocks)
				{
					if (args.OutListOfLoadedCommitBlocksBEFORE != null)
					{
						m_Guid = m_TheFixedGuidForPersistedCommitBlocks;
						// Walks the list backwards, so each Insert(0) keeps ascending order. This
						// assumes the list is in ascending Id order.
						for (int i = args.OutListOfLoadedCommitBlocksBEFORE.Count - 1; i >= 0; i--)
						{
							var wrapper = args.OutListOfLoadedCommitBlocksBEFORE[i];

							if (m_Blocks.Count == 0 || wrapper.Id < m_Blocks[0].Id)
							{
								//normal runtime case
								if (m_Blocks.Count > 0 && m_Blocks[0].Id - wrapper.Id > 1)
								{
									// Fix Hole(s)
									FixSyncHoles(wrapper.Id + 1, m_Blocks[0].Id - 1);
								}
								m_Blocks.Insert(0, wrapper);
								if (wrapper.Id < minIdNewlyTransferred)
									minIdNewlyTransferred = wrapper.Id;
							}
							else
							{
								// Ignore since we got some new data on another thread while fetching this
							}
						}
					}
					if (args.OutListOfLoadedCommitBlocksAFTER != null)
					{
						m_Guid = m_TheFixedGuidForPersistedCommitBlocks;
						foreach (var wrapper in args.OutListOfLoadedCommitBlocksAFTER)
						{
							if (wrapper.Id < minIdNewlyTransferred)
								minIdNewlyTransferred = wrapper.Id;
							m_CommitQueueOfNotYetAddedBlocks.Enqueue(wrapper);
						}
					}
				}
				if (m_Guid == m_TheFixedGuidForPersistedCommitBlocks)
				{
					// Lowers m_FirstVersion to the oldest block loaded here, or sets it if it
					// still holds the initial 1. int.MaxValue means nothing was loaded.
					if ((minIdNewlyTransferred < m_FirstVersion) || ((m_FirstVersion == 1) && (minIdNewlyTransferred != int.MaxValue)))
						m_FirstVersion = minIdNewlyTransferred;
					if (m_CurrentVersion < m_FirstVersion)
						m_CurrentVersion = m_FirstVersion;
				}
			}
		}


		/// <summary>
		/// Asks the handler for the blocks with Ids start..stop (inclusive) and splices them into
		/// m_Blocks by the first returned Id. Without a handler, or with an empty result, the hole
		/// stays and only a note is recorded.
		/// </summary>
		private void FixSyncHoles(int start, int stop)
		{
			if (OnLoadPersistedCommitBlocks != null)
			{
				//we will call the FixHole variant
				var args = new OnLoadPersistedCommitBlocksArgs() { FillHole = true, FillHoleStart = start, FillHoleStop = stop };
				OnLoadPersistedCommitBlocks(this, args);
				if (args.OutLoadedCommitBlocksFILLHOLE != null && args.OutLoadedCommitBlocksFILLHOLE.Count > 0)
				{
					int id = args.OutLoadedCommitBlocksFILLHOLE[0].Id;
					for (var i = 0; i < m_Blocks.Count; i++)
					{
						if (m_Blocks[i].Id > id)
						{
							if (i == 0)
								m_Blocks.InsertRange(0, args.OutLoadedCommitBlocksFILLHOLE);
							else
								m_Blocks.InsertRange(i - 1, args.OutLoadedCommitBlocksFILLHOLE);
							return;
						}
					}
					m_Blocks.AddRange(args.OutLoadedCommitBlocksFILLHOLE);
				}
			}
			_bugHuntInfo_BlockListHoles.Add("HoleCreating Prevention " + start.ToString() + " prior bottom:" + stop.ToString());
		}

		private System.Collections.Generic.List<string> _bugHuntInfo_BlockListHoles = new();

		/// <summary>
		/// For each persistent, in-object single association end assigned in oc, it marks the
		/// opposite end's member as changed on the referenced object. When orgOc is given, the
		/// member must be assigned there too. Any failure is rethrown with a "pos" marker showing
		/// how far it got.
		/// </summary>
		private static void AddNonEmbeddedChanges(
			DBChangeCollection changeCollection, Eco.DataRepresentation.ObjectContents oc, Eco.DataRepresentation.ObjectContents orgOc, Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			string pos = "";
			try
			{
				var classlInfo = typeSystem.AllClasses[oc.ObjectId.ClassId];
				pos = "pos1" + classlInfo.Name;
				for (var i = 0; i < oc.MemberCount; i++)
				{
					pos = "pos2 Getting feature " + i.ToString() + " from " + classlInfo.Name;
					var sf = classlInfo.AllStructuralFeatures[i];
					if (sf.FeatureType == Eco.UmlRt.FeatureType.AssociationEnd
						&& sf.Persistent
						&& sf.IsStoredInObject
						)
					{
						pos = "pos3";
						if (oc.IsMemberAssigned(i) && ((orgOc == null) || orgOc.IsMemberAssigned(i)))
						{
							var soe = (oc.GetMember(i) as Eco.DataRepresentation.SingleAssociationEnd);
							if (soe != null)
							{
								pos = "pos4";
								Eco.DataRepresentation.ObjectId id = soe.Id;
								if (id != null)
								{
									pos = "pos5";
									// ReSharper disable once HeapView.ObjectAllocation.Evident
									int sfId = ((Eco.UmlRt.IAssociationEnd)sf).OppositeEnd.MainAssociationEnd.IndexInAllStructuralFeatures;
									var change = changeCollection[id]; // this makes the change collection
									change.MemberChanged(sfId);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("SyncHandler.AddNonEmbeddedChanges " + pos, ex);
			}

		}


		private int _reentry = 0;

		/// <summary>
		/// Get current version of memory snapshot for updates/changes made to model
		/// </summary>
		/// <param name="typeSystem"></param>
		/// <returns></returns>
		public override SyncVersion CurrentSyncVersion(Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			// Version 0 means nothing is loaded yet, so persisted history is consulted first. The
			// _reentry counter stops a handler that calls back in here from recursing; the nested
			// call just returns version 0.
			if (m_CurrentVersion == 0)
			{
				_reentry++;
				try
				{
					if (_reentry > 1)
					{
						return new SyncVersion(m_CurrentVersion, m_Guid);
					}

					ConsiderPersistedSyncUpdateBlockQueue(new SyncVersion(m_CurrentVersion, m_Guid));
				}
				finally
				{
					_reentry--;
				}
			}

			EmptyCommitQueue("CurrentSyncVersion", typeSystem);
			return new SyncVersion(m_CurrentVersion, m_Guid);
		}


		/// <summary>
		/// For clientside online applications to fetch data from server.
		/// </summary>
		/// <param name="fromVersion"></param>
		/// <param name="exclude"></param>
		/// <param name="lastSyncVersionReturned"></param>
		/// <param name="typeSystem"></param>
		/// <returns></returns>
		public override Eco.Persistence.DBChangeCollection GetChangesSince(SyncVersion fromVersion, SyncVersion[] exclude,
			out SyncVersion lastSyncVersionReturned, Eco.UmlRt.IEcoTypeSystem typeSystem)
		{
			// Returns the merged changes for versions after fromVersion. When
			// MaxSentChangesInOneGo caps the result, lastSyncVersionReturned points back into a
			// partly sent block through BlockInnerIndex and IncompleteFetch.
			var list = new System.Collections.Generic.List<Eco.Persistence.CommitBlockWrapper>();
			var changes = new Eco.Persistence.DBChangeCollection();
			ConsiderPersistedSyncUpdateBlockQueue(fromVersion);

			if (fromVersion.Guid != m_Guid)
				changes.All = true;

			var excludeSorted = new System.Collections.Generic.Dictionary<int, SyncVersion>();
			// Scans exclude from the end and stops at the first version below fromVersion. This
			// assumes exclude is sorted ascending.
			for (int i = exclude.Length - 1; i >= 0; i--)
			{
				SyncVersion excludeSV = exclude[i];
				if (excludeSV.Guid != m_Guid)
					changes.All = true;
				if (excludeSV.Version >= fromVersion.Version)
					excludeSorted[excludeSV.Version] = excludeSV;
				else
					break;
			}

			lock (this)
			{
				EmptyCommitQueue("GetChangesSince", typeSystem);
				lastSyncVersionReturned = new SyncVersion(m_CurrentVersion, m_Guid);

				//if the fromVersion is older than the oldest versions we keep, then we return all changes
				if (fromVersion.Version + 1 < m_FirstVersion)
				{
					// Too old a version is moved into the kept range and All is set, so the client
					// reloads everything.
					fromVersion.Version = m_FirstVersion + 1;
					fromVersion.BlockInnerIndex = 0;
					changes.All = true;
				}

				//if the fromVersion is the newest that we have in memory, return an empty list
				if (fromVersion.Version >= m_CurrentVersion)
					return changes;

				for (int v = fromVersion.Version + 1; v <= m_CurrentVersion; v++)
				{
					// Maps the version to its list index. Example: m_FirstVersion 50, v 53 gives
					// index 3.
					var pos = v - m_FirstVersion;
					if (pos < m_Blocks.Count && pos >= 0 && !excludeSorted.ContainsKey(v))
					{
						list.Add(m_Blocks[pos]);
					}
				}
				PurgeOldBlocks();
			}

			// A nonzero inner index resumes the first block after a previous capped fetch. Later
			// blocks start at 0.
			int nBlockInnerIndex = fromVersion.BlockInnerIndex;
			var m_NumberOfPersistentObjectsInChangeCollections = 0;
			int changesCount = 0;
			bool iterationCountReached = false;
			foreach (var commitBlockWrapper in list)
			{
				int changeNo = 0;
				lastSyncVersionReturned.Version = commitBlockWrapper.Id;

				if (commitBlockWrapper.PreCookedDBChangeCollection != null && commitBlockWrapper.PreCookedDBChangeCollection.List != null)
				{
					foreach (var c in commitBlockWrapper.PreCookedDBChangeCollection.List)
					{
						iterationCountReached = false;
						if (nBlockInnerIndex <= changeNo)
						{
							var change = changes[c.ObjectId];
							if (c.Kind == DBChange.ChangeKind.ObjectCreated)
								change.ObjectCreated();
							else
								if (c.Kind == DBChange.ChangeKind.ObjectDeleted)
								change.ObjectDeleted();
							else
							{
								if (!change.EmbeddedMembersChanged)
									change.EmbeddedMembersChanged = c.EmbeddedMembersChanged;
								if (c.MemberIds != null)
								{
									foreach (var pos in c.MemberIds)
										change.MemberChanged(pos);
								}
							}

							m_NumberOfPersistentObjectsInChangeCollections++;
						}

						changeNo++;
						changesCount++;
						// A limit of 0 or below means no limit. Otherwise, the fetch stops once
						// the count of merged changes exceeds the limit.
						if ((m_NumberOfPersistentObjectsInChangeCollections > MaxSentChangesInOneGo) && MaxSentChangesInOneGo > 0)
							iterationCountReached = true;

						if (iterationCountReached)
						{
							// If we start having too many changes, then return
							break;
						}
					}
				}


				nBlockInnerIndex = 0;

				if (iterationCountReached)
				{
					if (changeNo != 0)
					{
						// Reports the previous version plus an inner index, so the next call
						// resumes inside this block. Example: cut at change 5 of block 42 gives
						// Version 41 with BlockInnerIndex 5.
						lastSyncVersionReturned.Version = lastSyncVersionReturned.Version - 1; // Ok this is somewhat ugly, but it didn't seem that easy to change the way GetChangesSince works
						lastSyncVersionReturned.BlockInnerIndex = changeNo;
						lastSyncVersionReturned.IncompleteFetch = true;
					}
					break; // must not reach the reset of BlockInnerIndex below
				}
				lastSyncVersionReturned.BlockInnerIndex = 0; // Next iteration should start from index 0
			}

			return changes;
		}


		/// <summary>
		/// Minimize CommitBlockList if it exceed max size
		/// We activate the subroutine only if we are m_HistoryLenght + HistoryDelta long before we call the purge
		/// </summary>
		private bool PurgeOldBlocks()
		{
			// Example: with HistoryLength 10000, a 10101st block triggers removal of the oldest
			// 100. m_FirstVersion then follows the new head.
			if (m_Blocks.Count > m_HistoryLength + HistoryDelta)
			{
				m_Blocks.RemoveRange(0, HistoryDelta);
				m_FirstVersion = m_Blocks[0].Id;
				return true;
			}
			return false;
		}
	}
}
