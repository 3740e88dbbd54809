using Eco.Exceptions;
namespace Eco.Services
{
    /// <summary>
    /// Implements a chained undo-service, which passes all calls to an undo-service placed upstream from this service.
    /// This class is intended to be used as a base class when implementing IUndoserviceExtensions.
    /// </summary>
	public class ChainedUndoServiceBase : IUndoService
	{
		/// <summary>
		/// Every member forwards unchanged to this service; overriding a member is how a subclass
		/// changes one behaviour while keeping the rest.
		/// </summary>
		private IUndoService m_NextUndoService = null;

		/// <summary>
		/// Initializes a new instance of the ChainedUndoServiceBase class, using the specified next service in the chain.
		/// </summary>
		/// <param name="nextUndoService">
		/// The undo-service placed upstream from this service.
		/// </param>
		public ChainedUndoServiceBase(IUndoService nextUndoService)
		{
			// Not checked for null; a null service makes every forwarding call throw when it is
			// used.
			m_NextUndoService = nextUndoService;
		}

		/// <summary>
		/// Gets the undo-service placed upstream from this service.
		/// </summary>
		public IUndoService NextUndoService
		{
			get
			{
				return m_NextUndoService;
			}
		}

		/// <summary>
		/// Calls GetUniqueBlockName for the upstream undo-service.
		/// </summary>
		/// <param name="suggestedName">
		/// The suggested name of the block.
		/// </param>
		/// <returns>
		/// The unique block name returned by the upstream undo-service.
		/// </returns>
		public virtual string GetUniqueBlockName(string suggestedName)
		{
			// The upstream service decides uniqueness, so names stay unique across the whole
			// chain.
			return NextUndoService.GetUniqueBlockName(suggestedName);
		}

		/// <summary>
		/// Calls CanUndoBlock for the upstream undo-service.
		/// </summary>
		/// <param name="blockName">
		/// The name of the block to undo.
		/// </param>
		/// <returns>
		/// True if the block can be undone, false otherwise.
		/// </returns>
		/// <seealso cref="IUndoService.CanUndoBlock"/>
		public virtual bool CanUndoBlock(string blockName)
		{
			return NextUndoService.CanUndoBlock(blockName);
		}

		/// <summary>
		/// Calls CanRedoBlock for the upstream undo-service.
		/// </summary>
		/// <param name="blockName">
		/// The name of the block to redo.
		/// </param>
		/// <returns>
		/// True if the block can be redone, false otherwise.
		/// </returns>
		/// <seealso cref="IUndoService.CanRedoBlock"/>
		public virtual bool CanRedoBlock(string blockName)
		{
			return NextUndoService.CanRedoBlock(blockName);
		}

		/// <summary>
		/// Calls UndoLatest for the upstream undo-service.
		/// </summary>
		/// <seealso cref="IUndoService.UndoLatest"/>
		public virtual void UndoLatest()
		{
			NextUndoService.UndoLatest();
		}

		/// <summary>
		/// Calls RedoLatest for the upstream undo-service.
		/// </summary>
		/// <seealso cref="IUndoService.RedoLatest"/>
		public virtual void RedoLatest()
		{
			NextUndoService.RedoLatest();
		}

		/// <summary>
		/// Calls UndoBlock for the upstream undo-service.
		/// </summary>
		/// <param name="blockName">
		/// The name of the block to undo.
		/// </param>
		/// <seealso cref="IUndoService.UndoBlock"/>
		public virtual void UndoBlock(string blockName)
		{
			NextUndoService.UndoBlock(blockName);
		}

		/// <summary>
		/// Calls RedoBlock for the upstream undo-service.
		/// </summary>
		/// <param name="blockName">
		/// The name of the block to redo.
		/// </param>
		/// <seealso cref="IUndoService.RedoBlock"/>
		public virtual void RedoBlock(string blockName)
		{
			NextUndoService.RedoBlock(blockName);
		}

		/// <summary>
		/// Calls StartUndoBlock for the upstream undo-service.
		/// </summary>
		/// <param name="blockName">
		/// The name of the block to start.
		/// </param>
		/// <seealso cref="IUndoService.StartUndoBlock"/>
		public virtual void StartUndoBlock(string blockName)
		{
			// Both overloads are forwarded separately, so a subclass that intercepts block starts
			// must override each.
			NextUndoService.StartUndoBlock(blockName);
		}

		/// <summary>
		/// Calls StartUndoBlock for the upstream undo-service.
		/// </summary>
		/// <seealso cref="IUndoService.StartUndoBlock"/>
		public virtual void StartUndoBlock()
		{
			NextUndoService.StartUndoBlock();
		}

		/// <summary>
		/// Calls ClearAllUndoBlocks for the upstream undo-service.
		/// </summary>
		public virtual void ClearAllUndoBlocks()
		{
			// Clearing goes upstream, so the lists shared through UndoList and RedoList are
			// emptied too.
			NextUndoService.ClearAllUndoBlocks();
		}

		/// <summary>
		/// Returns the undo-list of the upstream undo-service.
		/// </summary>
		public virtual IUndoBlockList UndoList
		{
			get
			{
				return NextUndoService.UndoList;
			}
		}

		/// <summary>
		/// Returns the redo-list of the upstream undo-service.
		/// </summary>
		public virtual IUndoBlockList RedoList
		{
			get
			{
				return NextUndoService.RedoList;
			}
		}

		/// <summary>
		/// Calls StartTransaction for the upstream undo-service.
		/// </summary>
		public virtual void StartTransaction()
		{
			// Transaction calls go straight upstream; a subclass overriding one should keep start,
			// commit and rollback paired so nesting stays consistent.
			NextUndoService.StartTransaction();
		}

		/// <summary>
		/// Calls CommitTransaction for the upstream undo-service.
		/// </summary>
		public virtual void CommitTransaction()
		{
			NextUndoService.CommitTransaction();
		}

		/// <summary>
		/// Calls RollbackTransaction for the upstream undo-service.
		/// </summary>
		public virtual void RollbackTransaction()
		{
			NextUndoService.RollbackTransaction();
		}

		/// <summary>
		/// Returns the IsInTransaction property of the upstrewam undo-service.
		/// </summary>
		public virtual bool IsInTransaction
		{
			get
			{
				return NextUndoService.IsInTransaction;
			}
		}

		/// <summary>
		/// Returns the TransactionNesting property of the upstrewam undo-service.
		/// </summary>
		public virtual int TransactionNesting
		{
			get
			{
				// Nesting depth comes entirely from the upstream service; this class keeps no
				// transaction state of its own.
				return NextUndoService.TransactionNesting;
			}
		}
	}

}
