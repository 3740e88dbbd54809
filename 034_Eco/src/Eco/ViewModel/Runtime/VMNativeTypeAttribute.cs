/*
 * Reads and writes the value of one attribute member of a view model object. Reading goes through
 * the element that the base class evaluated, with a unit conversion when a metric/imperial
 * conversion is named. Writing first handles the special member kinds, which it finds through the
 * member descriptor. It then checks Mutable, converts the value back and assigns it to the
 * element: by reference for objects, by type conversion for plain values. The typed interface
 * accessors and ToString all go through Value.
 */
using System;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using NorviRen.SharedInterfaces.WebAssembly;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// An attribute of a VMClass: reads the value its expression gives and writes back through
	/// the element when that is mutable. The vCurrent, vSelected, _AsExternalId and
	/// _ComboboxPresentation members write to what they stand for.
	/// </summary>
	public class VMNativeTypeAttribute : VMNativeTypeBase, IVMNativeTypeAttributeÍntf
	{
		public VMNativeTypeAttribute()
		{
		}

		public VMNativeTypeAttribute(VMClass owner, string name, string expression, bool readOnly, IClassifier classifier)
			: base(owner, name, expression, readOnly, classifier)
		{
		}

		/// <summary>
		/// A member with no descriptor is treated as a plain attribute.
		/// </summary>
		private VMMemberKind Kind
		{
			get
			{
				var d = MemberDescriptor;
				return d == null ? VMMemberKind.Attribute : d.VMMemberKind;
			}
		}

		/// <summary>Writable: online, not declared read-only, and the element can take a value.</summary>
		public bool Mutable
		{
			get
			{
				// Offline members hold their own value, so they can always be written.
				if (IsOffline)
					return true;
				// These kinds write to a variable or to another member, not to their own element,
				// so only the declared flag counts.
				if (Kind == VMMemberKind.vCurrent || Kind == VMMemberKind.vSelected || Kind == VMMemberKind.Attribute_AsExternalId)
					return !DeclaredReadOnly;
				if (DeclaredReadOnly)
					return false;
				IElement e = IElement;
				return e != null && e.Mutable;
			}
		}

		public override object Value
		{
			get
			{
				if (IsOffline)
					return OfflineValue;
				IElement e = IElement;
				if (e == null)
					return null;
				// An object is handed out as the element itself, not through its AsObject.
				if (e is IObject)
					return e;
				object v = e.AsObject;
				// The converted value replaces the raw one only when a conversion is named and the
				// translation service is the built-in implementation; otherwise the raw value is
				// returned.
				if (!string.IsNullOrEmpty(MetricImperialConversion))
				{
					var tr = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(Owner.Sp) as NorviRen.Translation.NorviRenUITranslationImpl;
					if (tr != null)
						return tr.ConvertMetricImperialFromDataToUI(e, MetricImperialConversion, null);
				}
				return v;
			}
			set
			{
				if (IsOffline)
				{
					OfflineValue = value;
					OnPropertyChanged("Value");
					return;
				}
				// A VMClass is unwrapped to its element, so it can be assigned like any other
				// element.
				if (value is VMClass)
					value = (value as VMClass).Element;
				switch (Kind)
				{
					case VMMemberKind.vCurrent:
						// Only a true bool makes the owner the current object; false and other
						// values do nothing.
						if (value is bool && (bool)value)
							Owner.Update_vCurrent_VariableToThis();
						return;
					case VMMemberKind.vSelected:
						SetSelected(value is bool && (bool)value);
						return;
					case VMMemberKind.Attribute_AsExternalId:
						SetFromExternalId(value as string);
						return;
				}
				// The special kinds above return before this check, so they are not stopped by it.
				if (!Mutable)
					throw new InvalidOperationException("The member " + Name + " is read only");
				if (!string.IsNullOrEmpty(MetricImperialConversion))
				{
					var tr = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(Owner.Sp) as NorviRen.Translation.NorviRenUITranslationImpl;
					if (tr != null)
						value = tr.ConvertMetricImperialFromUIToData(value, MetricImperialConversion);
				}
				IElement e = IElement;
				// Elements and Eco objects are assigned as references; any other value is
				// converted to the element's type first.
				if (value is IElement)
					e.Assign(value as IElement);
				else if (value is IEcoObject)
					e.Assign((value as IEcoObject).AsIObject());
				else
					e.AsObject = ConvertToType(value, e.UmlType);
				OnPropertyChanged("Value");
			}
		}

		private static object ConvertToType(object value, IClassifier type)
		{
			// Example: for a target of int? and the string "42", the underlying type is int, the
			// string is not an int, and Convert.ChangeType gives 42 in the current culture. An
			// empty string gives null for any type other than string.
			if (value == null || type == null || type.ObjectType == null)
				return value;
			Type t = Nullable.GetUnderlyingType(type.ObjectType) ?? type.ObjectType;
			if (t.IsInstanceOfType(value))
				return value;
			if (value is string && (value as string) == "" && t != typeof(string))
				return null;
			// An enum is parsed by name from a string, or made from its numeric value otherwise.
			if (t.IsEnum)
				return value is string ? Enum.Parse(t, value as string) : Enum.ToObject(t, value);
			if (value is IConvertible)
				return Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
			// A value that is neither of the type nor IConvertible passes through unchanged.
			return value;
		}

		private void SetSelected(bool selected)
		{
			ViewModelClass vmc = Owner.ViewModelClass;
			// The selection is the class's selected variable, held as an object list; the Contains
			// tests keep each object in it at most once.
			IObjectList l = vmc.ViewModel.GetOclVariableValueFromName(vmc.NameOfSelectedVariable_Ocl()) as IObjectList;
			IObject o = Owner.Element as IObject;
			if (l == null || o == null)
				return;
			if (selected && !l.Contains(o))
				l.Add(o);
			else if (!selected && l.Contains(o))
				l.Remove(o);
		}

		/// <summary>
		/// An external id sets the object of the member it stands for; an empty id clears it.
		/// </summary>
		private void SetFromExternalId(string id)
		{
			var d = MemberDescriptor;
			if (d == null || d.NameOfSupportedAttributeWhenAsExternalId == null)
				return;
			// The target is found by name on the same owner; a missing target, or one that is not
			// an attribute, ends the call.
			var target = Owner[d.NameOfSupportedAttributeWhenAsExternalId] as VMNativeTypeAttribute;
			if (target == null)
				return;
			// For a class-typed target the id is resolved to an object through the external id
			// service; for any other type the id string goes through the target's Value setter,
			// which converts it.
			if (string.IsNullOrEmpty(id))
				target.IElement.AsObject = null;
			else if (target.ClassifierOnAttribute is IClass)
				target.IElement.Assign(Owner.Sp.GetExternalIdService().ObjectForId(id));
			else
				target.Value = id;
		}

		/// <summary>The pick list rows of this column (the nesting its ColumnForPickList shows).</summary>
		public VMManyAssociation PickList
		{
			get
			{
				ViewModelColumn col = ViewModelColumn;
				if (col == null || col.ColumnForPickList == null)
					return null;
				// The search starts at the owner and moves out through each enclosing VMClass, so
				// a nested row can use a list defined higher up; the first match wins.
				for (VMClass c = Owner; c != null; c = c.OwnedBy)
				{
					VMAbstractMember m;
					if (c.TryGetValue(col.ColumnForPickList.RuntimeName, out m) && m is VMManyAssociation)
						return m as VMManyAssociation;
				}
				return null;
			}
		}

		public string ValueAsString
		{
			get
			{
				object v = Value;
				if (v is IObject)
					return (v as IObject).DefaultStringRepresentation;
				// Objects show their default string representation; other values are formatted
				// with the current culture.
				return v == null ? null : Convert.ToString(v, CultureInfo.CurrentCulture);
			}
			set { Value = value; }
		}

		bool? IVMNativeTypeAttributeÍntf.ValueAsBool
		{
			get { return Value as bool?; }
			set { Value = value; }
		}

		DateTime? IVMNativeTypeAttributeÍntf.ValueAsDateTime
		{
			get { return Value as DateTime?; }
			set { Value = value; }
		}

		double? IVMNativeTypeAttributeÍntf.ValueAsDouble
		{
			// Other numeric types are converted, so an int 3 reads as 3.0; a string is parsed with
			// the current culture's separators.
			get { return Value == null ? null : Convert.ToDouble(Value, CultureInfo.CurrentCulture); }
			set { Value = value; }
		}

		int? IVMNativeTypeAttributeÍntf.ValueAsInt
		{
			get { return Value == null ? null : Convert.ToInt32(Value, CultureInfo.CurrentCulture); }
			set { Value = value; }
		}

		IVMNativeTypeAttributeÍntf IVMNativeTypeAttributeÍntf.Column_AsExternalId
		{
			// The companion member is found by the naming rule Name + "_AsExternalId", so Customer
			// gives Customer_AsExternalId.
			get { return Owner == null ? null : Owner[Name + "_AsExternalId"] as VMNativeTypeAttribute; }
		}

		IVMManyAssociationIntf IVMNativeTypeAttributeÍntf.PickList
		{
			get { return PickList; }
		}

		public override string ToString()
		{
			return ValueAsString;
		}
	}
}
