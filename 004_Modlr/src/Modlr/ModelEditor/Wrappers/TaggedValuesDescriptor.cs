using System;
using System.ComponentModel;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// A property-grid row listing an element's tagged values ("tag=value; ..."), edited in the
	/// tagged-value editor. Tags that a tag extension defines for this kind of element have rows
	/// of their own (EcoObjectWrapper.AddTagExtensionWrappers) and are not repeated here.
	/// </summary>
	public class TaggedValuesDescriptor : PropertyDescriptor
	{
		private readonly ModelElement _element;
		private readonly string _category;
		private readonly NotifyChanged _notifyChanged;
		private readonly TaggableEnum _taggable;

		public TaggedValuesDescriptor(ModelElement element, string category, NotifyChanged notifyChanged, TaggableEnum taggable)
			: base("TaggedValues", null)
		{
			_element = element;
			_category = category;
			_notifyChanged = notifyChanged;
			_taggable = taggable;
		}

		public override string Category { get { return _category; } }
		public override Type ComponentType { get { return typeof(EcoObjectWrapper); } }
		public override bool IsReadOnly { get { return false; } }
		public override Type PropertyType { get { return typeof(string); } }

		public override object GetEditor(Type editorBaseType)
		{
			return editorBaseType == typeof(System.Drawing.Design.UITypeEditor) ? new TaggedValuesEditorBasedOnViewModel() : base.GetEditor(editorBaseType);
		}

		public override object GetValue(object component)
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			var extensionTags = es == null ? new string[0] : es.Extents.AllInstances<TaggedValueType>().Where(t => t.UseForTaggable == _taggable).Select(t => t.Name).ToArray();
			return string.Join("; ", _element.TaggedValue.Where(tv => !extensionTags.Contains(tv.Tag)).Select(tv => tv.Tag + "=" + tv.Value));
		}

		/// <summary>The text is not written back: the tagged-value editor changes the values.</summary>
		public override void SetValue(object component, object value)
		{
			_notifyChanged?.Invoke();
		}

		public override bool CanResetValue(object component) { return false; }
		public override void ResetValue(object component) { }
		public override bool ShouldSerializeValue(object component) { return false; }
	}
}
