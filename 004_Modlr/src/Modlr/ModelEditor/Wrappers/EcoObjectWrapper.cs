using System;
using System.ComponentModel;
using Eco.ObjectRepresentation;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// What the property grid shows for a model object: the properties the subclass adds, each
	/// an expression over the object (or over an object it names); a change through one of them
	/// is reported with the wrapped object.
	/// </summary>
	public class EcoObjectWrapper : CustomTypeDescriptor
	{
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
			_notifyChangedObject?.Invoke(_ecoObject);
		}

		protected void AddPropertyDescriptor(PropertyDescriptor propertyDescriptor)
		{
			_properties.Add(propertyDescriptor);
		}

		protected void AddDefaultPropertyDescriptor(string name, string category)
		{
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
			if (expression.IndexOf('.') < 0)
				expression = "self." + expression;
			AddPropertyDescriptor(new EcoDefaultPropertyDescriptor(name, category, expression, obj, new NotifyChanged(NotifyChanged)) { TypeConverter = converter });
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return _properties;
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return _properties;
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
	}
}
