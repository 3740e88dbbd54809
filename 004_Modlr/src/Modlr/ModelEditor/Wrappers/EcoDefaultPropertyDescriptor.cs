using System;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// A property-grid row over an OCL expression on a model object: it shows the expression's
	/// value and, where the expression ends in a settable member, writes the edited value back and
	/// reports the change.
	/// </summary>
	public class EcoDefaultPropertyDescriptor : PropertyDescriptor
	{
		private readonly string _category;
		private readonly string _expression;
		private readonly IEcoObject _obj;
		private readonly NotifyChanged _notifyChanged;

		public EcoDefaultPropertyDescriptor(string name, string category, string expression, IEcoObject obj, NotifyChanged notifyChanged)
			: base(name, null)
		{
			_category = category;
			_expression = expression;
			_obj = obj;
			_notifyChanged = notifyChanged;
		}

		/// <summary>The converter the grid edits the value with (a picker); the type's own when null.</summary>
		public TypeConverter TypeConverter { get; set; }

		/// <summary>The editor the grid opens for the value (an OCL editor); the type's own when null.</summary>
		public object Editor { get; set; }

		protected void NotifyChanged()
		{
			_notifyChanged?.Invoke();
		}

		private IElement Element()
		{
			IObject o = (_obj as IObjectProvider)?.AsIObject();
			return o == null ? null : o.GetOclService().Evaluate(o, _expression);
		}

		public override string Category { get { return _category; } }
		public override Type ComponentType { get { return typeof(EcoObjectWrapper); } }
		public override bool IsReadOnly { get { var e = Element(); return e == null || e.ReadOnly || !e.Mutable; } }

		public override Type PropertyType
		{
			get
			{
				var e = Element();
				return e == null || e.AsObject == null ? typeof(string) : e.AsObject.GetType();
			}
		}

		public override TypeConverter Converter { get { return TypeConverter ?? base.Converter; } }

		public override object GetEditor(Type editorBaseType)
		{
			return Editor ?? base.GetEditor(editorBaseType);
		}

		public override object GetValue(object component)
		{
			return Element()?.AsObject;
		}

		public override void SetValue(object component, object value)
		{
			var e = Element();
			if (e != null && e.Mutable && !e.ReadOnly)
				e.AsObject = value;
			NotifyChanged();
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
	}
}
