using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A member holding a value (not a VMClass): an attribute or a collection of values. It keeps
	/// the element its expression gave, or the offline value when there is no object space.
	/// </summary>
	public abstract class VMNativeTypeBase : VMAbstractMember
	{
		private IElement _element;
		private object _offlineValue;
		private bool _readOnly;
		private IClassifier _classifier;

		protected VMNativeTypeBase()
		{
		}

		protected VMNativeTypeBase(VMClass owner, string name, string expression, bool readOnly, IClassifier classifier)
			: base(owner, name, expression)
		{
			_readOnly = readOnly;
			_classifier = classifier;
		}

		internal void TurnIntoOnline(VMClass owner, string name, string expression, bool readOnly, IClassifier classifier)
		{
			TurnIntoOnline(owner, name, expression);
			_readOnly = readOnly;
			_classifier = classifier;
		}

		/// <summary>Switches the member online again with a new expression (the modal ok enable column).</summary>
		internal void TurnIntoOnline(VMClass owner, string name, string expression)
		{
			base.TurnIntoOnline(owner, name, expression);
			MarkOutOfDate();
		}

		public IClassifier ClassifierOnAttribute
		{
			get { return _classifier ?? (_element == null ? null : _element.UmlType); }
		}

		public string MetricImperialConversion { get; set; }

		protected bool DeclaredReadOnly
		{
			get { return _readOnly; }
		}

		/// <summary>The element the expression evaluated to (a property when it can be written).</summary>
		public IElement IElement
		{
			get
			{
				EnsureUptoDate();
				return _element;
			}
		}

		protected object OfflineValue
		{
			get { return _offlineValue; }
			set
			{
				_offlineValue = value;
				OfflineValueSet = true;
			}
		}

		internal override void SetInitialOfflineValue(object value)
		{
			base.SetInitialOfflineValue(value);
			_offlineValue = value;
		}

		public abstract object Value { get; set; }

		/// <summary>
		/// Evaluates the expression on the owner's content with the view model's variables; an
		/// expression that does not evaluate leaves no element (the value reads as null).
		/// </summary>
		protected override void HandleDeriveAndSubscribe()
		{
			VMClass vmc = Owner;
			_element = null;
			IOclService os = EcoServiceHelper.GetOclService(vmc.Sp);
			if (os != null && !string.IsNullOrEmpty(Expression) && vmc.Content != null && !(vmc.Content is NullElement))
			{
				if (ViewModelColumn != null && ViewModelColumn.IsPSExpression)
					vmc.EnsureViewModelCallBackEventsHookedup();
				else
				{
					try
					{
						_element = os.EvaluateAndSubscribe(vmc.Content, vmc.Variables, Expression, Subs.AsISubscriber, Subs.AsISubscriber);
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine("ViewModel member " + Name + ": " + e.Message);
						_element = null;
					}
				}
			}
		}

		internal override void PSExpressionRefresh()
		{
			if (ViewModelColumn != null && ViewModelColumn.IsPSExpression && Owner != null && Owner.Content != null)
			{
				var ps = EcoServiceHelper.GetOclPsService(Owner.Sp);
				if (ps != null)
					_element = ps.GetValue(Owner.Content, Owner.Variables, Expression, -1, 0);
				OnPropertyChanged("Value");
				Owner.OnPropertyChanged(Name);
			}
		}

		/// <summary>The value as one line of tab separated data.</summary>
		public string GetValueForTabSep()
		{
			object v = Value;
			if (v == null)
				return "";
			if (v is IObject)
				v = (v as IObject).AsObject;
			return v.ToString().Replace("\t", " ").Replace("\r\n", " ").Replace("\n", " ");
		}

		public override void CleanForFree(bool softAsWhenLeafIsRemovedFromList)
		{
			_element = null;
			base.CleanForFree(softAsWhenLeafIsRemovedFromList);
		}
	}
}
