/*
 * Keeps an ordered list of OclVariable entries and exposes it as IExternalVariableList, presenting
 * each entry by its Variable. Inserts give blank-named entries a generated name and reject names
 * that NameIsUnique reports as taken. Every completed insert, remove or clear runs Changed.
 * Changed notifies subscribers through a lazily created Publisher and then subscribes a fresh
 * adapter to the static context of each entry's ElementHandle, so a change in any of those handles
 * runs Changed again. Merge builds an ownerless collection of copies in which override names
 * replace base names.
 */
namespace Eco.Handles
{
	using System;
	using System.Collections;
	using System.Globalization;
	using Eco.ObjectRepresentation;
	using Eco.Subscription;
	using Eco.Support;

	/// <summary>
	/// Implements the Eco.ObjectRepresentation.IExternalVariableList interface,
	/// wrapping a CollectionBase of OclVariables.
	/// </summary>
	public sealed class OclVariableCollection : CollectionBase, IExternalVariableList
	{
		Eco.ObjectRepresentation.IExternalVariable IExternalVariableList.this[int index]
		{
			get { return this[index].Variable; }
		}

		System.Collections.Generic.IEnumerator<IExternalVariable> IExternalVariableList.GetEnumerator()
		{
			// The enumerator walks a list built here, so changing the collection afterwards does
			// not disturb an enumeration already in progress.
			var aList = new System.Collections.Generic.List<IExternalVariable>();
			foreach(OclVariable oclVar in this)
				aList.Add(oclVar.Variable);

			return aList.GetEnumerator();
		}

		IExternalVariable IExternalVariableList.this[string name]
		{
			get
			{
				// This lookup uses ordinal string equality, unlike NameIsUnique. It returns the
				// first match, or null when no entry matches.
				for(int i = 0; i < Count; i++)
					if(this[i].Variable.Name == name)
						return this[i].Variable;

				return null;
			}
		}

		void IExternalVariableList.Subscribe(ISubscriber subscriber)
		{
			EnsuredPublisher.AddSubscription(subscriber);
		}

		Publisher _publisher;
		/// <summary>
		/// The Publisher is created on first use and given OnLastSub. OnLastSub drops it, so the
		/// next Subscribe or Changed builds a new one.
		/// </summary>
		private Publisher EnsuredPublisher {
			get {
				if (_publisher == null)
					_publisher = new Publisher(new Action(OnLastSub));
				return _publisher;
			}
		}

		private void OnLastSub()
		{
			_publisher.CleanForFree();
			_publisher = null;
		}

		/// <summary>
		/// Can be null, as in collections built by Merge.
		/// </summary>
		internal readonly OclVariables Owner;
		private ElementSubscriberAdapter subscriber;

		public OclVariableCollection(OclVariables owner)
		{
			subscriber = new ElementSubscriberAdapter(this);
			this.Owner = owner;
		}

		/// <summary>
		/// Subscribers are notified first. Then the old adapter is deactivated and replaced, so
		/// handles of removed entries stop triggering Changed. Entries without an ElementHandle are
		/// skipped.
		/// </summary>
		internal void Changed() {
			EnsuredPublisher.Send(this, EventArgs.Empty);

			subscriber.Deactivate();
			subscriber = new ElementSubscriberAdapter(this);
			for(int i = 0; i < Count; i++)
			{
				ElementHandle handle = this[i].ElementHandle;
				if(handle != null)
					handle.SubscribeToStaticContext(subscriber);
			}
		}

		internal bool NameIsUnique(string name)
		{
			for(int i = 0; i < Count; i++)
				if(EcoSupport.CaseIndependentEqual(name, this[i].VariableName))
					return false;

			return true;
		}

		/// <summary>
		/// Appends 1, 2, 3 and so on to the root until NameIsUnique accepts the result. For
		/// example, if root1 and root2 are taken, it returns root3. InvariantCulture keeps the
		/// digits the same under every culture.
		/// </summary>
		private string StringGetUniqueName()
		{
			int nameUsed = 1;
			string result;
			string rootName = HandlesStringRes.sVariableRoot;
			do
			{
				result = rootName + nameUsed.ToString(CultureInfo.InvariantCulture);
				nameUsed++;
			} while(!NameIsUnique(result));
			return result;
		}

		public OclVariable this[int index]
		{
			get { return (OclVariable)List[index]; }
		}

		/// <summary>
		/// Runs before the item is stored. It sets the owner and fills in a blank name, then throws
		/// on a clash, which prevents the insert. Adding the same instance twice fails here because
		/// its name is already present.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			OclVariable oclVar = (OclVariable)value;
			oclVar.SetOwner(this);
			if((oclVar.VariableName == null) || (oclVar.VariableName.Length == 0))
				oclVar.VariableName = StringGetUniqueName();
			if(!NameIsUnique(oclVar.VariableName))
				throw new InvalidOperationException(
					HandlesStringRes.sNameNotUnique(oclVar.VariableName));
			base.OnInsert(index, value);
		}

		/// <summary>
		/// Changed runs after the base call so subscribers see the new content. The same holds for
		/// remove and clear below.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			Changed();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			Changed();
		}

		public void Add(OclVariable oclVariable)
		{
			List.Add(oclVariable);
		}

		public void Remove(OclVariable oclVariable)
		{
			List.Remove(oclVariable);
		}

		/// <summary>
		/// Each item goes through Add, so each one raises Changed. A clash part way through leaves
		/// the earlier items in place.
		/// </summary>
		public void AddRange(OclVariable[] oclVariables)
		{
			foreach(OclVariable oclVariable in oclVariables)
				Add(oclVariable);
		}

		/// <summary>
		/// Example: base {a, b} and override {b, c} give a, then the override's b, then c. Base
		/// entries come first, and all entries are new OclVariable copies.
		/// </summary>
		public static OclVariableCollection Merge(
			OclVariableCollection baseVars, OclVariableCollection overrideVars)
		{
			if(baseVars == null)
				throw new ArgumentNullException("baseVars");
			if(overrideVars == null)
				throw new ArgumentNullException("overrideVars");

			OclVariableCollection result = new OclVariableCollection(null);

			for(int i = 0; i < baseVars.Count; i++)
			{
				string name = baseVars[i].VariableName;
				if(overrideVars.NameIsUnique(name))
					result.Add(new OclVariable(baseVars[i]));
			}
			for(int i = 0; i < overrideVars.Count; i++)
				result.Add(new OclVariable(overrideVars[i]));

			return result;
		}

		/// <summary>
		/// Forwards any event it receives from an element handle to the wrapped collection's
		/// Changed.
		/// </summary>
		private sealed class ElementSubscriberAdapter : SubscriberAdapterBase
		{
			protected override void DoReceive(
				object sender, EventArgs e, object actualSubscriber)
			{
				if(actualSubscriber == null)
					throw new ArgumentNullException("actualSubscriber");
				((OclVariableCollection)actualSubscriber).Changed();
			}

			public ElementSubscriberAdapter(object subscriber)
				: base(subscriber)
			{}
		}
	}
}
