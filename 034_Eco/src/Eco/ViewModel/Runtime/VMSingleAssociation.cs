/*
 * Holds the nested VMClass for a member whose expression gives a single object. On derive it
 * evaluates the expression and subscribes to it, then picks the content: the owner's own content
 * for admin rows, or the object behind a reference otherwise. It then creates, reuses or replaces
 * the nested VMClass. Offline, the member only stores what it is given. Setting Value writes the
 * chosen VMClass's element back into the evaluated element.
 */
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A nested VMClass for a single object (a nesting whose root column gives one object, and
	/// the view model's Status, Validations and Variables rows). The nested VMClass is kept and
	/// gets the new object as content when the expression gives another one.
	/// </summary>
	public class VMSingleAssociation : VMAbstractMember
	{
		private VMClassDescriptor _descriptorOfItem;
		private bool _readOnly;
		private IElement _element;
		private VMClass _value;

		public VMSingleAssociation()
		{
		}

		public VMSingleAssociation(VMClass owner, string name, string expression, bool readOnly, VMClassDescriptor descriptorOfItem)
			: base(owner, name, expression)
		{
			_readOnly = readOnly;
			_descriptorOfItem = descriptorOfItem;
		}

		internal void TurnIntoOnline(VMClass owner, string name, string expression, bool readOnly, VMClassDescriptor descriptorOfItem)
		{
			TurnIntoOnline(owner, name, expression);
			_readOnly = readOnly;
			_descriptorOfItem = descriptorOfItem;
		}

		public VMClassDescriptor DescriptorOfItem
		{
			get { return _descriptorOfItem; }
		}

		/// <summary>The Status, Validations and Variables rows the view model hangs on its root.</summary>
		public override bool IsAdmin
		{
			get
			{
				if (_descriptorOfItem != null && _descriptorOfItem.ViewModelClass != null && _descriptorOfItem.ViewModelClass.IsAdmin)
					return true;
				return base.IsAdmin;
			}
		}

		/// <summary>The element the expression gave.</summary>
		public IElement IElement
		{
			get
			{
				EnsureUptoDate();
				return _element;
			}
		}

		public VMClass Value
		{
			get
			{
				// Offline values are never derived, so the stored one is returned as it is.
				if (IsOffline)
					return _value;
				EnsureUptoDate();
				return _value;
			}
			set
			{
				if (IsOffline)
				{
					_value = value;
					OfflineValueSet = true;
					return;
				}
				if (_readOnly)
					throw new System.InvalidOperationException("The member " + Name + " is read only");
				IElement e = IElement;
				// A null value clears the reference by assigning null to the element.
				if (e != null)
					e.Assign(value == null ? null : value.Element);
			}
		}

		internal override void SetInitialOfflineValue(object value)
		{
			base.SetInitialOfflineValue(value);
			_value = value as VMClass;
		}

		protected override void HandleDeriveAndSubscribe()
		{
			VMClass vmc = Owner;
			_element = null;
			var os = Services.EcoServiceHelper.GetOclService(vmc.Sp);
			if (os != null && vmc.Content != null && !(vmc.Content is NullElement) && !string.IsNullOrEmpty(Expression))
				_element = os.EvaluateAndSubscribe(vmc.Content, vmc.Variables, Expression, Subs.AsISubscriber, Subs.AsISubscriber);
			// A reference is unwrapped to the IObject of the object it points at; a reference to
			// nothing gives null content.
			IElement content = _element;
			// Admin rows show the owner's own content, not what the expression gave.
			if (_descriptorOfItem != null && _descriptorOfItem.ViewModelClass != null && _descriptorOfItem.ViewModelClass.IsAdmin)
				content = vmc.Content;
			else if (content is IObjectReference)
				content = (content as IObjectReference).AsObject == null ? null : ((content as IObjectReference).AsObject as IEcoObject)?.AsIObject() ?? content;
			// Without an object, a typed null stands in. With one, the existing nested VMClass is
			// kept and only its content is swapped, so its members survive a change of object; it
			// is created the first time only.
			if (content == null || (content.AsObject == null && !(_descriptorOfItem != null && _descriptorOfItem.ViewModelClass != null && _descriptorOfItem.ViewModelClass.IsAdmin)))
			{
				// An admin VMClass is kept when content is missing; any other VMClass is freed
				// first.
				if (_value != null && _descriptorOfItem != null && _descriptorOfItem.ViewModelClass != null && !_descriptorOfItem.ViewModelClass.IsAdmin)
				{
					_value.CleanForFree(true);
					_value = null;
				}
				// The new VMClass gets a typed null reference of the item's class as content, so
				// it still has the right type while no object is there.
				if (_value == null)
					_value = _descriptorOfItem == null ? null : _descriptorOfItem.CreateInstance(vmc, vmc.Sp.GetEcoService<Services.IVariableFactoryService>().CreateTypedNullReference(_descriptorOfItem.ViewModelClass.IClass as UmlRt.IClass));
			}
			else if (_value == null)
				_value = _descriptorOfItem.CreateInstance(vmc, content);
			else if (_value.Element != content)
				_value.SetContentEvenIfThisIsNotRoot(content);
			// Listeners are told on every derive, even when the nested VMClass did not change.
			OnPropertyChanged("Value");
		}

		internal override void PSExpressionRefresh()
		{
			// The PS refresh goes down to every member of the nested VMClass; with no nested
			// VMClass there is nothing to refresh.
			if (_value != null)
				foreach (VMAbstractMember m in _value.AsDictionary.Values)
					m.PSExpressionRefresh();
		}

		public override void CleanForFree(bool softAsWhenLeafIsRemovedFromList)
		{
			// The nested VMClass is freed with the same softness flag before the base drops the
			// subscriptions and the owner.
			if (_value != null)
				_value.CleanForFree(softAsWhenLeafIsRemovedFromList);
			_value = null;
			_element = null;
			base.CleanForFree(softAsWhenLeafIsRemovedFromList);
		}
	}
}
