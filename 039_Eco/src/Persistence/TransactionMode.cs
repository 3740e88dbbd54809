namespace Eco.Persistence
{
	/// <summary>
	/// How PersistenceMapperMultiDb runs an update over its databases when no DistributedTransactionManager
	/// is assigned: in an Enterprise Services transaction, or through its own LocalTransactionManager.
	/// </summary>
	public enum TransactionMode
	{
		Distributed,
		Local
	}
}
