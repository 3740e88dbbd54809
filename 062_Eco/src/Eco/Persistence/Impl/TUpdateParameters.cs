/*
 * Bundles an update's databases, per-database runtime state, ids, values, translation list, result
 * and sync data into public fields; Timestamp starts at 0.
 */
using Eco.DataRepresentation;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Impl
{
/// <summary>
/// A container for update parameters.
/// </summary>
public class TUpdateParameters
{
	#region Fields
	public IDatabaseCollection Databases;

	public TDatabaseCollection DatabasesRT;

	public ObjectIdList IdList;

	public Datablock ValueSpace;

	public UpdatePrecondition Precondition;

	public IdTranslationList TranslationList;

	public UpdateResult aResult;

	public SyncVersion aSyncVersion;

	public ISyncSink SyncSink;

	public Datablock SecKeyDatablock;

	public int Timestamp = 0;
	#endregion
}
}
