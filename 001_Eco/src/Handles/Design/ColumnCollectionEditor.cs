/*
 * Collection editor whose Add choices are exactly two column kinds: OclColumn and
 * EventDerivedColumn.
 */
using System;

namespace Eco.Handles.Design
{
	public class ColumnCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public ColumnCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]{typeof(OclColumn),typeof(EventDerivedColumn)};
		}
	}
}
