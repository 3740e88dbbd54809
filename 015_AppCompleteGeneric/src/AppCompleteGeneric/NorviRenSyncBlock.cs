using System.Runtime.Serialization;

namespace AppCompleteGeneric
{
	/// <summary>
	/// One block of changes a sync round hands on (NorviRenSyncBlockResult.Blocks).
	/// </summary>
	[DataContract]
	public class NorviRenSyncBlock
	{
	}
}
