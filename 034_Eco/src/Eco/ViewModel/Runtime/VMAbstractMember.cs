using System;
using Eco.Handles;
using Eco.Subscription;
using NorviRen.SharedInterfaces.WebAssembly;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// One member of a VMClass: it evaluates its expression on the owner's content, subscribes to
	/// the result and marks itself out of date when the objects change; it evaluates again the
	/// next time it is read. Offline members (built without an object space) only hold values.
	/// </summary>
	public abstract class VMAbstractMember : IVMAbstractMemberÍntf, System.ComponentModel.INotifyPropertyChanged
	{
		private VMClass _owner;
		private string _name;
		private string _expression;
		private bool _outOfDate = true;
		private bool _deriving;
		private EventSubscriber _subs;

		protected VMAbstractMember()
		{
		}

		protected VMAbstractMember(VMClass owner, string name, string expression)
		{
			TurnIntoOnline(owner, name, expression);
		}

		internal void TurnIntoOnline(VMClass owner, string name, string expression)
		{
			_owner = owner;
			_name = name;
			_expression = expression;
			_outOfDate = true;
			if (_subs == null)
			{
				_subs = new EventSubscriber();
				_subs.Receive += (s, e) => MarkOutOfDate();
			}
		}

		public VMClass Owner
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string RuntimeName
		{
			get { return _name; }
		}

		public string Expression
		{
			get { return _expression; }
		}

		protected EventSubscriber Subs
		{
			get { return _subs; }
		}

		public bool IsOffline
		{
			get { return _owner == null || _owner.IsOffline; }
		}

		/// <summary>True once an offline value was set (or given when the member was made).</summary>
		public bool HasOfflineValue
		{
			get { return OfflineValueSet; }
		}

		protected bool OfflineValueSet { get; set; }

		internal virtual void SetInitialOfflineValue(object value)
		{
			if (value != null)
				OfflineValueSet = true;
		}

		public VMMemberDescriptor MemberDescriptor
		{
			get
			{
				VMMemberDescriptor res = null;
				if (_owner != null && _owner.VMClassDescriptor != null && _name != null)
					_owner.VMClassDescriptor.TryGetValue(_name, out res);
				return res;
			}
		}

		public ViewModelColumn ViewModelColumn
		{
			get
			{
				if (_owner == null || _owner.ViewModelClass == null || _name == null)
					return null;
				return _owner.ViewModelClass.ColumnFromName(_name);
			}
		}

		IViewModelColumnIntf IVMAbstractMemberÍntf.ViewModelColumn
		{
			get { return ViewModelColumn; }
		}

		/// <summary>Members that the view model adds for itself (status, validations, variables).</summary>
		public virtual bool IsAdmin
		{
			get { return _owner != null && _owner.ViewModelClass != null && _owner.ViewModelClass.IsAdmin; }
		}

		public event EventHandler<EventArgs> OnInvalidate;

		/// <summary>
		/// Drops the subscriptions and registers this member with its owner for the next refresh.
		/// </summary>
		public void MarkOutOfDate()
		{
			// a change seen while the member evaluates is part of that evaluation
			if (_owner == null || _owner.IsCleanedForDelete || _deriving)
				return;
			_outOfDate = true;
			if (_subs != null)
				_subs.CancelAllSubscriptions();
			_owner.MaintainListOfOutOfDateMembers(this);
			if (OnInvalidate != null)
				OnInvalidate(this, EventArgs.Empty);
			_owner.OnPropertyChanged(_name);
		}

		/// <summary>Called by a member once its fields are set: its first read evaluates.</summary>
		protected void InitSubscription()
		{
			_outOfDate = true;
		}

		public void EnsureUptoDate()
		{
			if (!_outOfDate || _deriving || IsOffline || _owner.IsCleanedForDelete)
				return;
			_outOfDate = false;
			_owner.MaintainListOfOutOfDateMembersRemove(this);
			_deriving = true;
			try
			{
				HandleDeriveAndSubscribe();
			}
			finally
			{
				_deriving = false;
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		protected abstract void HandleDeriveAndSubscribe();

		internal virtual void PSExpressionRefresh()
		{
		}

		public virtual void CleanForFree(bool softAsWhenLeafIsRemovedFromList)
		{
			if (_subs != null)
			{
				_subs.CancelAllSubscriptions();
				_subs.CleanForFree();
				_subs = null;
			}
			_owner = null;
		}
	}
}
