using System;
using System.Collections;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using System.Web.UI;
using System.Globalization;
using Eco.Handles;
using System.Security.Permissions;
using System.Web;
using Eco.Services;
using Eco.Support;

namespace Eco.Web.UI.WebControls
{
	#region class EcoDataSourceColumnCollection

	/// <summary>
	/// Collection of columns holding the query results.
	/// </summary>
	[Editor("Eco.Web.Design.EcoDataSourceColumnCollectionEditor, Eco.Web.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c",
        typeof(System.Drawing.Design.UITypeEditor))]
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Medium)]
	public sealed class EcoDataSourceColumnCollection : StateManagedCollection
	{
		#region Class fields

		static readonly Type[] knownTypes =
	   new Type[] { typeof(OclColumn),
                     typeof(EventDerivedColumn) };

		private readonly IStaticContext m_StaticContext;

		#endregion

		#region Events

		/// <summary>
		/// Event raised when the columns changes.
		/// </summary>
		public event EventHandler ColumnsChanged;

		#endregion

		#region Properties

		/// <summary>
		/// The static context of the ancestor columns.
		/// </summary>
		public IStaticContext StaticContext
		{
			get { return m_StaticContext; }
		}

		#endregion

		#region Constructors

		/// <remarks>
		/// The collection is created by the QueryValueSource
		/// </remarks>
		public EcoDataSourceColumnCollection(IStaticContext staticContext)
		{
			m_StaticContext = staticContext;
		}
		#endregion

		#region Indexers

		/// <summary>
		/// Gets a reference to a specific column.
		/// </summary>
		[Browsable(false)]
		public AbstractColumn this[int index]
		{
			get { return List[index] as AbstractColumn; }
		}

		/// <summary>
		/// Gets a reference to the Column having a specific name.
		/// </summary>
		public AbstractColumn this[string name]
		{
			get
			{
				foreach(AbstractColumn Column in this)
					if (Column.Name == name)
						return Column;

				return null;
			}
		}

		private IList List
		{
			get { return this; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Appends the specified item to the state managed collection.
		/// </summary>
		public void Add(AbstractColumn column)
		{
			List.Add(column);
		}

		/// <summary>
		/// Determines whether a given element is in the state managed collection.
		/// </summary>
		public bool Contains(AbstractColumn Column)
		{
			return List.Contains(Column);
		}

		/// <summary>
		/// Copies the state managed collection or a portion of it to a one-dimensional array.
		/// </summary>
		public void CopyTo(AbstractColumn[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Appends the elements of an array to the state managed collection.
		/// </summary>
		public void AddRange(AbstractColumn[] columns)
		{
			foreach(AbstractColumn column in columns)
				Add(column);
		}

		#endregion

		#region Overriden methods

		/// <summary>
		/// Creates a new column from the selected type.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			switch(index)
			{
				case 0: return new OclColumn();
				case 1: return new EventDerivedColumn();
				default:
					throw new ArgumentOutOfRangeException("Invalid known type index");
			}
		}

		/// <summary>
		/// Gets an array of the column types the collection contains.
		/// </summary>
		protected override Type[] GetKnownTypes()
		{
			return knownTypes;
		}

		/// <summary>
		/// Gets the index of a specific column in the collection.
		/// </summary>
		public int IndexOf(AbstractColumn column)
		{
			return List.IndexOf(column);
		}

		/// <summary>
		/// Inserts a new element into the state managed collection at a specified index.
		/// </summary>
		public void Insert(int index, AbstractColumn column)
		{
			List.Insert(index, column);
		}

		/// <summary>
		/// Occurs when all elements are deleted from the state managed collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			OnColumnsChanged();
		}

		private void OnColumnChanged(object sender, EventArgs e)
		{
			OnColumnsChanged();
		}

		private void OnColumnsChanged()
		{
			if(ColumnsChanged != null) ColumnsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Inserts a new element into the state managed collection.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			AbstractColumn column = (AbstractColumn) value;
			if((column.Name == null) || (column.Name.Length == 0)) 
				column.Name = GetUniqueName();
#if !midpReducedColumnName
			if(!NameIsUnique(column.Name)) 
				throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(column.Name));
#endif
            column.Owner = this;
		}

		/// <summary>
		/// Adds the specified elements when they are inserted into the state managed collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			if(value is AbstractColumn)
			{
				((AbstractColumn) value).ColumnChanged +=	new EventHandler(OnColumnChanged);
			}
			OnColumnsChanged();
		}

		/// <summary>
		/// Removes specified elements from the state managed collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if(value is AbstractColumn)
			{
					((AbstractColumn) value).ColumnChanged -= new EventHandler(OnColumnChanged);
			}
			OnColumnsChanged();
		}

		/// <summary>
		/// Validates the type of the object being inserted.
		/// </summary>
		protected override void OnValidate(Object o)
		{
			base.OnValidate(o);
			if(!(o is AbstractColumn)) 
				throw new ArgumentException("InvalidType in AbstractColumnCollection");
		}

		/// <summary>
		/// Removes the Column from the collection.
		/// </summary>
		public void Remove(AbstractColumn Column)
		{
			List.Remove(Column);
		}

		/// <summary>
		/// Removes a column at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}

		/// <summary>
		/// Indicates a column has changed.
		/// </summary>
		protected override void SetDirtyObject(Object o)
		{
			((AbstractColumn) o).SetDirty();
		}

		#endregion

		/// <summary>
        /// Check wether a column with this name already exists.
		/// </summary>
		internal bool NameIsUnique(string name)
		{
			for(int i=0; i< this.Count; i++)
			{
				if(EcoSupport.CaseIndependentEqual(name,this[i].Name)) return false;
			}

			return true;
		}

		#region Private methods

		/// <summary>
		/// Generates a name for a new column that is unique inside the collection.
		/// </summary>
		private string GetUniqueName()
		{
			// Search for a name that is unique in this collection.
			string name;
			int n = 1;
			do
			{
				name = "New" + n.ToString(CultureInfo.InvariantCulture);
				n++;
			} while(!NameIsUnique(name));
			return name;
		}

		#endregion
	}

	#endregion
}
