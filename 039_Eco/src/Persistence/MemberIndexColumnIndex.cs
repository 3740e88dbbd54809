/*
 * Pairs a member index with a column index, plus a flag marking order columns. The constructor
 * sets all three values, which can't be changed from outside the class.
 */
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence {
    public class MemberIndexColumnIndex
    {
        public MemberIndexColumnIndex(int memberIndex, int columnIndex, bool isOrderColumn) {
            MemberIndex = memberIndex;
            ColumnIndex = columnIndex;
            IsOrderColumn = isOrderColumn;
        }

        public int MemberIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public bool IsOrderColumn { get; private set; }
    }
}
