namespace Eco.Persistence
{	
	/// <summary>
	/// Pairs a member index with the column index holding its value, and tells whether the column is an order column.
	/// </summary>
	public class MemberIndexColumnIndex
	{
		/// <summary>
		/// Plain value holder; all three values are fixed at construction.
		/// </summary>
		private int m_MemberIndex;
		private int m_ColumnIndex;
		private bool m_IsOrderColumn;
		public MemberIndexColumnIndex(int memberIndex, int columnIndex, bool isOrderColumn)
		{
			this.m_MemberIndex = memberIndex;
			this.m_ColumnIndex = columnIndex;
			this.m_IsOrderColumn = isOrderColumn;
		}
		public int MemberIndex
		{
			get
			{
				return m_MemberIndex;
			}
		}
		public int ColumnIndex
		{
			get
			{
				return m_ColumnIndex;
			}
		}
		public bool IsOrderColumn
		{
			get 
			{
				return m_IsOrderColumn;
			}
		}
	}
}
