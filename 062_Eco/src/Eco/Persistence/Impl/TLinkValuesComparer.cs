/*
 * Orders temporary link rows by owner id, then order value, then remote id, then closest id. Each
 * later key is used only while all earlier ones tie, and an id key is skipped when either side is
 * null.
 */
using System;
using Eco.DataRepresentation;
using System.Collections;
namespace Eco.Persistence.Impl
{
	public class TLinkValuesComparer : IComparer
	{
        public int Compare(Object Item1, Object Item2)
        {
            int result = 0;

            TTempLinkValues x = Item1 as TTempLinkValues;
            TTempLinkValues y = Item2 as TTempLinkValues;
            if (x.ObjectId!=null && y.ObjectId!=null)
            {
                result = x.ObjectId.Compare(y.ObjectId);
            }
            if (result==0)
            {
                // The subtraction gives the sign of the order difference, so order values 3 and 5
                // give -2.
                result = x.Ordervalue-y.Ordervalue;
            }
            if (result==0 && x.RemoteId!=null && y.RemoteId!=null)
            {
                result = x.RemoteId.Compare(y.RemoteId);
            }
            if (result==0 && x.ClosestId!=null && y.ClosestId!=null)
            {
                result = x.ClosestId.Compare(y.ClosestId);
            }
            return result;
        }
	}
}
