/*
 * Mutable record of one link row's ids and order value, used while sorting.
 */
using Eco.DataRepresentation;
namespace Eco.Persistence.Impl
{
	public class TTempLinkValues
	{
        public ObjectId ObjectId;
        public int Ordervalue=0;
        public ObjectId ClosestId;
        public int ClosestClassid=0;
        public ObjectId RemoteId;
	}
}
