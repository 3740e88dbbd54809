/*
 * Edits one tag of a tag extension on a model element as a text row named after the tag type.
 * Reads and writes go straight to the element's tagged value of that name. While that value is
 * null or empty, the tag type's default is shown instead. The row is listed under its extension's
 * name, or under "Tag extensions" when the tag type has none.
 */
using System;
using System.ComponentModel;
using Eco.ModelLayer;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// A property-grid row for one tag of a tag extension: the element's tagged value of that
	/// name (the tag's default while unset), listed under the extension's name.
	/// </summary>
	public class TagExtensionValueDescriptor : PropertyDescriptor
	{
		private readonly ModelElement _element;
		private readonly TaggedValueType _tagType;
		private readonly NotifyChanged _notifyChanged;

		public TagExtensionValueDescriptor(ModelElement element, TaggedValueType tagType, NotifyChanged notifyChanged)
			: base(tagType.Name, null)
		{
			_element = element;
			_tagType = tagType;
			_notifyChanged = notifyChanged;
		}

		public override string Category { get { return _tagType.TagExtension != null ? _tagType.TagExtension.Name : "Tag extensions"; } }
		public override Type ComponentType { get { return typeof(EcoObjectWrapper); } }
		public override bool IsReadOnly { get { return false; } }
		public override Type PropertyType { get { return typeof(string); } }

		public override object GetValue(object component)
		{
			var value = _element.GetTaggedValue(_tagType.Name);
			// E.g. an unset tag with default "false" shows "false", though nothing is stored until
			// the user writes a value.
			return string.IsNullOrEmpty(value) ? _tagType.Default : value;
		}

		public override void SetValue(object component, object value)
		{
			// A value that is not a string is stored as null; the callback runs after every write.
			_element.SetTaggedValue(_tagType.Name, value as string);
			_notifyChanged?.Invoke();
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
	}
}
