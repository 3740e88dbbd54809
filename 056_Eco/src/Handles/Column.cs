/*
 * Holds the column definitions of a handle. ColumnCollection stores AbstractColumn items and gives
 * a generated name to any column inserted without one. It rejects names that match an existing one
 * regardless of case, becomes the owner of each inserted column, and raises OnChange after
 * inserts, removals and clears, and whenever an owned column's setting changes. Column is an
 * obsolete OclColumn variant that keeps its own event-derived flag.
 */
using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Support;
using System.Drawing.Design;
using SD = System.Drawing.Design;

namespace Eco.Handles
{
	[Serializable()]
	[TypeConverter(typeof(ColumnConverter))]
	[Obsolete("For backwards compatibility only")]
	public class Column : OclColumn
	{
		bool m_EventDerivedValue = false;
		public override bool EventDerivedValue
		{
			get
			{return m_EventDerivedValue;}
			set
			{
				m_EventDerivedValue = value; 
				// Turning the flag on also makes the column read-only; turning it off leaves
				// IsReadOnly as it was.
				if (value) IsReadOnly = true;
			}
		}
	}

	[Serializable()]
	[System.ComponentModel.Editor("Eco.Handles.Design.ColumnCollectionEditor, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
	[ListBindable(false)]
	public sealed class ColumnCollection : System.Collections.CollectionBase
	{
		private IStaticContext m_StaticContext;

		public IStaticContext StaticContext
		{
			get
			{
				return m_StaticContext;
			}
		}

		public event System.EventHandler OnChange;

		public ColumnCollection(IStaticContext staticContext)
		{
			m_StaticContext = staticContext;
		}

		public AbstractColumn this[int index]
		{
			get {return (AbstractColumn)List[index];}
		}

		public AbstractColumn this[string name]
		{
			// Linear search that compares names case-sensitively; the first match wins, and null
			// means no column has that name.
			get {
				foreach (AbstractColumn col in List)
					if (col.Name == name)
						return col;
				return null;
			}
		}

		public void Add(AbstractColumn column)
		{
			List.Add(column);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public void AddRange(AbstractColumn[] columns)
		{
			foreach (AbstractColumn col in columns) Add(col);
		}

		[Obsolete("For backwards compatibility only")]
		public void AddRange(Column[] columns)
		{
			foreach (AbstractColumn col in columns) Add(col);
		}

		internal bool NameIsUnique(string name)
		{
			for (int i = 0; i < Count; i++)
				if (EcoSupport.CaseIndependentEqual(name, this[i].Name)) 
					return false;
			return true;
		}

		private string GetUniqueName()
		{
			string result;
			// Tries New1, New2 and so on until NameIsUnique accepts one; with columns New1 and
			// new2 present, the result is New3.
			int curr = 1;
			do
			{
				result = "New" + curr.ToString(System.Globalization.CultureInfo.InvariantCulture);
				curr++;
			}
			while (!NameIsUnique(result));
			return result; 
		}

		internal void Changed()
		{
			if (OnChange != null) 
				OnChange(this, EventArgs.Empty);
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
			AbstractColumn column = (AbstractColumn)value;
			// OnInsert runs before the item is stored, so the column is not yet in the list when
			// its name is compared. For a column without an owner, the generated name is set while
			// Owner is still null, which skips the setter's own check. Any exception here stops
			// the insertion.
			if (column.Name == null || column.Name.Length == 0) column.Name = GetUniqueName();
			if (!NameIsUnique(column.Name)) throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(column.Name));
			column.Owner = this;
		}
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			Changed();
		}
		protected override void OnClearComplete()
		{
			base.OnClear();
			Changed();
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			Changed();
		}
	}
}
