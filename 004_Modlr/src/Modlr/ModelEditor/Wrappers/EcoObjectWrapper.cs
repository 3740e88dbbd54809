/*
 * Gives the property grid a hand-built list of rows for one model object instead of reflecting
 * over its type. Subclasses fill the list in their constructors through AddPropertyDescriptor and
 * the AddDefaultPropertyDescriptor overloads. These overloads wrap an OCL expression in an
 * EcoDefaultPropertyDescriptor bound to this wrapper's NotifyChanged, so an edit through such a
 * row reports the wrapped object. AddTagExtensionWrappers adds a row for each fitting tag type of
 * the current space. GetProperties returns the same list for any attribute filter, and
 * GetPropertyOwner makes this wrapper the component that every row receives.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Eco.ObjectRepresentation;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// What the property grid shows for a model object: the properties the subclass adds, each
	/// an expression over the object (or over an object it names); a change through one of them
	/// is reported with the wrapped object.
	/// </summary>
	public class EcoObjectWrapper : CustomTypeDescriptor
	{
		/// <summary>
		/// Rows in the order they were added, which is the order the grid receives them.
		/// </summary>
		private readonly PropertyDescriptorCollection _properties = new PropertyDescriptorCollection(null);
		private IEcoObject _ecoObject;
		private NotifyChangedObject _notifyChangedObject;

		public EcoObjectWrapper()
		{
		}

		public EcoObjectWrapper(IEcoObject ecoObject, NotifyChangedObject notifyChanged)
		{
			_ecoObject = ecoObject;
			_notifyChangedObject = notifyChanged;
		}

		public IEcoObject EcoObject
		{
			get { return _ecoObject; }
		}

		public IObject AsIObject
		{
			get { return (_ecoObject as IObjectProvider)?.AsIObject(); }
		}

		protected void NotifyChanged()
		{
			// Hands the wrapped object, not this wrapper, to the listener; nothing happens when no
			// listener was given.
			_notifyChangedObject?.Invoke(_ecoObject);
		}

		protected void AddPropertyDescriptor(PropertyDescriptor propertyDescriptor)
		{
			_properties.Add(propertyDescriptor);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category)
		{
			// The shorter overloads default the expression to the row name, the object to the
			// wrapped one and the converter to none.
			AddDefaultPropertyDescriptor(name, category, name, _ecoObject, null);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category, IEcoObject obj)
		{
			AddDefaultPropertyDescriptor(name, category, name, obj, null);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category, string expression)
		{
			AddDefaultPropertyDescriptor(name, category, expression, _ecoObject, null);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category, string expression, IEcoObject obj)
		{
			AddDefaultPropertyDescriptor(name, category, expression, obj, null);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category, string expression, TypeConverter converter)
		{
			AddDefaultPropertyDescriptor(name, category, expression, _ecoObject, converter);
		}

		/// <summary>An expression without a dot names a member of obj.</summary>
		protected void AddDefaultPropertyDescriptor(string name, string category, string expression, IEcoObject obj, TypeConverter converter)
		{
			// E.g. "Name" becomes "self.Name", while "self.MenuGroup.Name" is kept; any expression
			// holding a dot is left unchanged, even if it does not start with self.
			if (expression.IndexOf('.') < 0)
				expression = "self." + expression;
			AddPropertyDescriptor(new EcoDefaultPropertyDescriptor(name, category, expression, obj, new NotifyChanged(NotifyChanged)) { TypeConverter = converter });
		}

		/// <summary>
		/// A row for each tag that a tag extension of the model defines for this kind of element.
		/// </summary>
		protected void AddTagExtensionWrappers(Eco.ModelLayer.ModelElement element, NotifyChanged notifyChanged)
		{
			TaggableEnum taggable;
			// An element of a kind outside the list gets no tag rows.
			if (!TaggableKind(element, out taggable))
				return;
			var es = Modlr.Logic.GA.Singleton.GetCurrentEcoSpace();
			// With no current space no rows are added.
			if (es == null)
				return;
			// Tag types without a name are skipped, since the row is named after the tag.
			foreach (var tagType in es.Extents.AllInstances<TaggedValueType>().Where(t => t.UseForTaggable == taggable && !string.IsNullOrEmpty(t.Name)))
				AddPropertyDescriptor(new TagExtensionValueDescriptor(element, tagType, notifyChanged));
		}

		private static bool TaggableKind(Eco.ModelLayer.ModelElement element, out TaggableEnum taggable)
		{
			// The first matching test decides the kind; an element of none of these kinds returns
			// false, with Class assigned only because an out value must be set.
			if (element is Eco.ModelLayer.Method) taggable = TaggableEnum.Method;
			else if (element is Eco.ModelLayer.Attribute) taggable = TaggableEnum.Attribute;
			else if (element is Eco.ModelLayer.AssociationEnd) taggable = TaggableEnum.AssociationEnd;
			else if (element is Eco.ModelLayer.Association) taggable = TaggableEnum.Association;
			else if (element is Eco.ModelLayer.Class) taggable = TaggableEnum.Class;
			else if (element is Eco.ModelLayer.Package) taggable = TaggableEnum.Package;
			else if (element is VACDefinition) taggable = TaggableEnum.VACDefinition;
			else if (element is VACStep) taggable = TaggableEnum.VACStep;
			else if (element is Column) taggable = TaggableEnum.Column;
			else if (element is Span) taggable = TaggableEnum.Span;
			else if (element is SpanVariable) taggable = TaggableEnum.SpanVariable;
			else if (element is Nesting) taggable = TaggableEnum.Nesting;
			else if (element is AbstractAction) taggable = TaggableEnum.Action;
			else { taggable = TaggableEnum.Class; return false; }
			return true;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return _properties;
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Attribute filters are ignored, so every row is always listed.
			return _properties;
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			// The shown descriptors read from their own stored objects, not from this component.
			return this;
		}
	}
}
