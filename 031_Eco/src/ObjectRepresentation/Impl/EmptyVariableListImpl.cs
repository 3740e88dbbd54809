using System;
using System.Collections;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// The variable list with no variables; it never changes, so it is shared.
	/// </summary>
	public sealed class EmptyVariableListImpl : IExternalVariableList
	{
		private static readonly EmptyVariableListImpl s_Empty = new EmptyVariableListImpl();

		private EmptyVariableListImpl()
		{
		}

		public static EmptyVariableListImpl Empty
		{
			get { return s_Empty; }
		}

		public int Count
		{
			get { return 0; }
		}

		public IExternalVariable this[int index]
		{
			get { throw new ArgumentOutOfRangeException("index"); }
		}

		public IExternalVariable this[string name]
		{
			get { return null; }
		}

		public System.Collections.Generic.IEnumerator<IExternalVariable> GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<IExternalVariable>)new IExternalVariable[0]).GetEnumerator();
		}

		/// <summary>
		/// Nothing to subscribe to: the list never changes.
		/// </summary>
		public void Subscribe(ISubscriber subscriber)
		{
		}
	}
}
