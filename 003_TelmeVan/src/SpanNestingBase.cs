/*
 * Keeps transient sub-column records on the columns of a Span or Nesting in step with column
 * naming conventions, and gives the element a placing container for its unplaced columns.
 * RefreshTransientSubColumnsBase first groups rows by lowercase base name. A row comes from a
 * suffix such as "_visible", or from a column's own style, visibility or read-only expression.
 * Then, for each column, MergeExistingTransientSubColsWithNewList keeps sub-columns that still
 * fit, deletes stale ones and creates records for unmatched rows. The flag field remembers the
 * previous display mode between calls.
 */
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
	public abstract partial class SpanNestingBase : ModelElement
	{
		/// <summary>
		/// Starts false and records the mode of each run past the early return, so the first call
		/// with display off does nothing.
		/// </summary>
		private bool _useSubColumnDisplayOnLastRun;

		public override string RuntimeNameDerive()
		{
			return Eco.Persistence.Configuration.Common.MapCharacters(Name, IdentifierCharacterMode.AllowUnicode);
		}

		/// <summary>
		/// Returns null for any other subtype, and the callers iterate the result without a check.
		/// </summary>
		private IList<Column> GetColumns()
		{
			if (this is Nesting)
				return (this as Nesting).OwnedColumns;
			if (this is Span)
				return (this as Span).OwnedColumns;
			return null;
		}

		public void RefreshTransientSubColumnsBase(bool useSubColumnDisplay){
			// Returns early only when both the previous and the current mode are off, so switching
			// from on to off still clears every column.
			if (!_useSubColumnDisplayOnLastRun && !(useSubColumnDisplay))
				// don't do anything when before the first layout is set
				return;
			_useSubColumnDisplayOnLastRun = useSubColumnDisplay;
			
			// Memoize the helping column structures
			Dictionary<String,Column> colsdict=null;
			Dictionary<String,List<ShortLivedGroupRow>> colsdictOfGroup=null;

			if (!useSubColumnDisplay){
			    foreach (var col in GetColumns()){
					col.AsTransientSubCol = null;// remove "self" as "used" column
					col.TransientSubCols.Clear();// and empty the list
				}
			}else{
				colsdict = new Dictionary<string, Column>();
				colsdictOfGroup = new Dictionary<String, List<ShortLivedGroupRow>>();
				foreach (var col in GetColumns()){
					// Lowercasing lets "Price_Visible" and "price" meet under the key "price".
					String lowname=col.Name.ToLower();
					colsdict[lowname]=col;

					// The suffix checks run on each column independently, so one column can feed
					// both a suffix group and its own standard rows.
					CheckPostFix(colsdictOfGroup,col,lowname,"_visible");
					CheckPostFix(colsdictOfGroup,col,lowname,"_readonly");
					CheckPostFix(colsdictOfGroup,col,lowname,"_label");
					CheckPostFix(colsdictOfGroup,col,lowname,"_style");
					CheckPostFix(colsdictOfGroup,col,lowname,"_placeholder");
					CheckPostFix(colsdictOfGroup,col,lowname,"_helpertext");


					// Standard rows are keyed by the column's own name and carry a fixed reason
					// text that the merge turns into a flag.
					if (!String.IsNullOrEmpty(col.StyleRef)){
						EnsureGroupListAndAdd(colsdictOfGroup,col,lowname,"STYLESTANDARD");
					}
					if (!String.IsNullOrEmpty(col.ExpressionForVisible)){
						EnsureGroupListAndAdd(colsdictOfGroup,col,lowname,"VISIBLESTANDARD");
					}
					if (!String.IsNullOrEmpty(col.ExpressionForReadOnly)){
						EnsureGroupListAndAdd(colsdictOfGroup,col,lowname,"READONLYSTANDARD");
					}
				}
				foreach (var col in GetColumns()){
					String lowname=col.Name.ToLower();
					List<ShortLivedGroupRow> grouplist;
					if(colsdictOfGroup.TryGetValue(lowname,out grouplist))
					{
						MergeExistingTransientSubColsWithNewList(col,grouplist);	
					}else{
						// A column with no group keeps no sub-columns; ToArray snapshots the list
						// so deleting while looping is allowed.
						foreach (var item in col.TransientSubCols.ToArray())
						{
							item.AsIObject().Delete();
						}
					}
				}
			}
		}

		
		/// <summary>Wanted this to be split of functions ;-) no point in makeing one "giant" RefreshTransientSubColumns so this is method 2 of 3</summary>
		private void MergeExistingTransientSubColsWithNewList(Column col, List<ShortLivedGroupRow> grouplist)
		{
			// Each existing sub-column must fit at least one group row or it is deleted; one
			// sub-column may mark several rows handled.
			foreach (var subcol in col.TransientSubCols.ToArray())
			{
				var gotMatch = false;
				foreach (var shortlived in grouplist)
				{
					if (StillValidFit(col,shortlived,subcol))
					{
						gotMatch = true;
						shortlived.Handled = true;
					}
				}
				if (!gotMatch)
				{
					subcol.AsIObject().Delete();
				}
			}
			foreach (var shortlived in grouplist)
			{
				if (!shortlived.Handled)
				{
					var newsubcol = new TransientSubCol(this.ServiceProvider());
					col.TransientSubCols.Add(newsubcol);
					newsubcol._ReasonForAdd = shortlived.ReasonForAdd;
					newsubcol._columnNameOnCreation = shortlived.Column.Name;
					// A row pointing back at the column itself becomes a standard flag; otherwise
					// the other column is referenced and moved into this column's placing
					// container.
					if (col == shortlived.Column){
						if (shortlived.ReasonForAdd == "STYLESTANDARD") 
							newsubcol.IsStdStyle = true;
						else if (shortlived.ReasonForAdd == "VISIBLESTANDARD") 
							newsubcol.IsStdVis = true;
						else if (shortlived.ReasonForAdd == "READONLYSTANDARD") 
							newsubcol.IsStdRO = true;
						else
							newsubcol.AsIObject().Delete(); // don't know wtf this is, shouldn't happend ;-)
					}else{
						newsubcol.UsedColumn = shortlived.Column;
						newsubcol.UsedColumn.PlacingContainer = col.PlacingContainer;
					}
				}
			}
		}

		/// <summary>
		/// Reasons must be equal. A standard record fits when it has no used column and both the
		/// record and the row belong to col; otherwise it fits while its used column keeps the name
		/// it had at creation.
		/// </summary>
		private bool StillValidFit(Column col,ShortLivedGroupRow shortlived,TransientSubCol existing)
		{
			if (shortlived.ReasonForAdd == existing._ReasonForAdd)
			{
				if (existing.UsedColumn == null && existing.OwningColumn == col && shortlived.Column == col) // still valid standard column
					return true;
				if (existing.UsedColumn !=null && existing.UsedColumn.Name==existing._columnNameOnCreation )// still valid unstardard column
					return true;
				return false;
			}
			return false;
		}

		/// <summary>
		/// Creates the list for a key on first use and appends to it on later calls.
		/// </summary>
		private void EnsureGroupListAndAdd(Dictionary<string, List<ShortLivedGroupRow>> colsdictOfGroup,Column col, string lowname,string reason)
		{
			if (colsdictOfGroup.ContainsKey(lowname))
			{
				colsdictOfGroup[lowname].Add(new ShortLivedGroupRow{Column=col,ReasonForAdd=reason});
			}else{
				var grouplist=new List<ShortLivedGroupRow>();
				grouplist.Add(new ShortLivedGroupRow{Column=col,ReasonForAdd=reason});
				colsdictOfGroup.Add(lowname,grouplist);
			}
		}

		private void CheckPostFix(Dictionary<string, List<ShortLivedGroupRow>> colsdictOfGroup, Column col, String lowname, string postfix)
		{
			if (lowname.EndsWith(postfix))
			{
				// For example, "price_visible" (13 chars) minus "_visible" (8) gives "price".
				var basename = lowname.Substring(0,lowname.Length - postfix.Length);
				EnsureGroupListAndAdd(colsdictOfGroup,col,basename,postfix);
			}
		}
		/// <summary>
		/// Handled is set during the merge when an existing sub-column matches, which stops a
		/// duplicate record being created.
		/// </summary>
		internal class ShortLivedGroupRow
		{
			internal String ReasonForAdd;
			internal global::TelmeVan.Column Column;
			internal bool Handled;
		}

		public void EnsurePlacingContainerAndAddRougeColumns()
		{
			if (this.PlacingContainer == null)
			{
				this.PlacingContainer = new PlacingContainer(this.ServiceProvider()){Type=PlacingContainerType.Column};
			}
			var addto = this.PlacingContainer;
			// A Nesting whose referring column last checked as a collection type puts its columns
			// into a new Row container under the column container.
			if (this is Nesting && (this as Nesting).ReferedByColumn != null && (this as Nesting).ReferedByColumn.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is Eco.UmlRt.ICollectionType){
				var newPlace=new PlacingContainer(this.ServiceProvider()){Type=PlacingContainerType.Row};
				this.PlacingContainer.ChildContainers.Add(newPlace);
				addto = newPlace;
			}
			foreach (var col in GetColumns())
			{
				// Columns already placed elsewhere are left where they are.
				if (col.PlacingContainer == null)
					addto.Columns.Add(col);
			}
		}
	}
}
