using System;

namespace Eco.Persistence
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public class MemberIndexColumnIndex
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MemberIndexColumnIndex"/> class.
		/// </summary>
		/// <param name="memberIndex">Index of the member.</param>
		/// <param name="columnIndex">Index of the column.</param>
		/// <param name="isOrderColumn">if set to <c>true</c> [is order column].</param>
		public MemberIndexColumnIndex(int memberIndex,int columnIndex,bool isOrderColumn)
		{
			// Pairs an object's member index with its key column position; IsOrderColumn selects
			// the association order number instead of the key.
			MemberIndex=memberIndex;
			ColumnIndex=columnIndex;
			IsOrderColumn=isOrderColumn;
		}

		/// <summary>
		/// Gets the index of the member.
		/// </summary>
		/// <value>The index of the member.</value>
		public int  MemberIndex{ get; private set;	}

		/// <summary>
		/// Gets the index of the column.
		/// </summary>
		/// <value>The index of the column.</value>
		public int  ColumnIndex{ get; private set;	}

		/// <summary>
		/// Gets the is order column.
		/// </summary>
		/// <value>The is order column.</value>
		public bool IsOrderColumn{ get; private set;	}
	}
}
