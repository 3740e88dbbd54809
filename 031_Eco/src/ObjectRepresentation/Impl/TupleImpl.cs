/*
 * Builds a tuple as an array of field elements, one per structural feature of its tuple type,
 * filled by the private constructor from values that ValuesOf reads out of a tuple, an array, a
 * list or an object's public members. A read-only tuple holds constants or unchangeable elements;
 * a writable one holds variables that AsObject, Assign and the properties write into in place.
 * Equality and hashing are computed field by field, and Equals and GetHashCode use them. The
 * property collection is made on first use and maps each field index to a TupleProperty;
 * subscriptions and ValueChanged handlers are passed on to the field elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A tuple: one element per field of its tuple type. Two tuples with equal field values are
	/// equal (also as dictionary keys), which OCL groupBy relies on.
	/// </summary>
	public sealed class TupleImpl : ITuple
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly ITupleType m_TupleType;
		private readonly IElement[] m_Fields;
		private readonly bool m_ReadOnly;
		private TuplePropertyCollection m_Properties;

		/// <summary>
		/// Makes a tuple of the type. values holds one value per field (null for none): IElements
		/// are taken as they are unless valuesAsObjects, other values are made elements of the type
		/// of their field.
		/// </summary>
		public TupleImpl(IVariableFactoryService variableFactory, ITupleType tupleType, object values, bool readOnly, bool valuesAsObjects)
			: this(variableFactory as IElementImplContext, variableFactory, tupleType, values, readOnly, valuesAsObjects)
		{
		}

		/// <summary>
		/// The context is a separate parameter so CloneValue can hand on its own; the public
		/// constructor gets it by casting the factory with as, which yields null when the factory
		/// does not implement IElementImplContext, and then ServiceProvider is null.
		/// </summary>
		private TupleImpl(IElementImplContext elementImplContext, IVariableFactoryService variableFactory, ITupleType tupleType, object values, bool readOnly, bool valuesAsObjects)
		{
			if (tupleType == null)
				throw new ArgumentNullException("tupleType");
			// CloneValue passes a null factory when the tuple has no context, so such a clone
			// stops here unless it returned early.
			if (variableFactory == null)
				throw new ArgumentNullException("variableFactory");
			m_ElementImplContext = elementImplContext;
			m_TupleType = tupleType;
			m_ReadOnly = readOnly;
			IStructuralFeatureCollection fields = tupleType.AllStructuralFeatures;
			m_Fields = new IElement[fields.Count];
			object[] valueArray = ValuesOf(tupleType, values);
			for (int i = 0; i < m_Fields.Length; i++)
			{
				// Missing values become null: with three fields and a two-item array the third
				// field gets null; extra items are ignored.
				object value = valueArray == null || i >= valueArray.Length ? null : valueArray[i];
				IClassifier fieldType = fields[i].Type_;
				IElement element = value as IElement;
				if (element != null && !valuesAsObjects)
				{
					// A read-only tuple shares an unchangeable element and stores a read-only
					// clone of a changeable one, so later changes to the source do not reach the
					// tuple; a writable tuple always stores its own writable clone.
					m_Fields[i] = readOnly ? (element.Mutable ? element.CloneValue(true) : element) : element.CloneValue(false);
					continue;
				}
				// With valuesAsObjects the element is unwrapped and rebuilt as an element of the
				// field's type, as a plain value would be.
				if (element != null)
					value = element.AsObject;
				// A null for a class field becomes a typed null reference rather than a constant,
				// so the field still carries its class.
				if (readOnly)
					m_Fields[i] = value == null && fieldType.ClassifierType == ClassifierType.Class
						? variableFactory.CreateTypedNullReference((IClass)fieldType)
						: variableFactory.CreateConstant(fieldType, value);
				else
				{
					IElement variable = variableFactory.CreateVariable(fieldType);
					// A null value leaves the variable as CreateVariable made it.
					if (value != null)
						variable.AsObject = value;
					m_Fields[i] = variable;
				}
			}
		}

		/// <summary>
		/// The values of a tuple, an array or the public properties (by field name) of an object.
		/// </summary>
		private static object[] ValuesOf(ITupleType tupleType, object values)
		{
			if (values == null)
				return null;
			// An object[] is returned without copying. Because arrays are covariant, the
			// IElement[] that CloneValue passes also arrives here, and the constructor then clones
			// each element.
			object[] array = values as object[];
			if (array != null)
				return array;
			IStructuralFeatureCollection fields = tupleType.AllStructuralFeatures;
			object[] result = new object[fields.Count];
			ITuple tuple = values as ITuple;
			if (tuple != null)
			{
				// Source tuple fields are matched by position, not by name.
				for (int i = 0; i < result.Length; i++)
					result[i] = tuple.Properties[i].AsObject;
				return result;
			}
			IList list = values as IList;
			if (list != null)
			{
				// A shorter list leaves the rest null; a longer one has its extra items ignored.
				for (int i = 0; i < result.Length && i < list.Count; i++)
					result[i] = list[i];
				return result;
			}
			Type type = values.GetType();
			for (int i = 0; i < result.Length; i++)
			{
				// Names match ignoring case, property before field: a field named "name" takes a
				// property "Name". A field matching neither stays null.
				PropertyInfo p = type.GetProperty(fields[i].Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (p != null)
					result[i] = p.GetValue(values, null);
				else
				{
					FieldInfo f = type.GetField(fields[i].Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
					if (f != null)
						result[i] = f.GetValue(values);
				}
			}
			return result;
		}

		/// <summary>
		/// The tuple for a value: read-only (a constant) or a variable with the values.
		/// </summary>
		public static TupleImpl CreateTupleImpl(IVariableFactoryService variableFactory, ITupleType tupleType, object asObject, bool readOnly)
		{
			return new TupleImpl(variableFactory, tupleType, asObject, readOnly, false);
		}

		internal IElement GetField(int index)
		{
			return m_Fields[index];
		}

		public IPropertyCollection Properties
		{
			get
			{
				if (m_Properties == null)
					m_Properties = new TuplePropertyCollection(this);
				return m_Properties;
			}
		}

		public ITupleType TupleType
		{
			get { return m_TupleType; }
		}

		public object AsObject
		{
			get { return this; }
			// The setter writes into the existing field elements instead of replacing them, so
			// subscriptions and handlers on the fields stay in place. Elements are copied with
			// Assign, plain values set through AsObject; a null or short source sets the remaining
			// fields to null.
			set
			{
				if (m_ReadOnly)
					throw new InvalidOperationException("The tuple is read only");
				object[] values = ValuesOf(m_TupleType, value);
				for (int i = 0; i < m_Fields.Length; i++)
				{
					object v = values == null || i >= values.Length ? null : values[i];
					IElement e = v as IElement;
					if (e != null)
						m_Fields[i].Assign(e);
					else
						m_Fields[i].AsObject = v;
				}
			}
		}

		public IClassifier UmlType
		{
			get { return m_TupleType; }
		}

		public ContentType ContentType
		{
			get { return ContentType.None; }
		}

		public bool Mutable
		{
			get { return !m_ReadOnly; }
		}

		public bool ReadOnly
		{
			get { return m_ReadOnly; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ElementImplContext == null ? null : m_ElementImplContext.ServiceProvider; }
		}

		public T GetValue<T>()
		{
			// The tuple itself is the value, so T must be a type the tuple can be cast to.
			return (T)(object)this;
		}

		public void SetValue<T>(T value)
		{
			AsObject = value;
		}

		public IList<T> GetAsIList<T>()
		{
			throw new NotSupportedException("A tuple is not a collection");
		}

		public IElementCollection GetAsCollection()
		{
			return null;
		}

		public IElement CloneValue(bool readOnly)
		{
			// A read-only tuple cannot change, so a read-only copy can be the same instance.
			if (readOnly && m_ReadOnly)
				return this;
			IVariableFactoryService factory = m_ElementImplContext == null ? null : m_ElementImplContext.VariableFactoryService;
			return new TupleImpl(m_ElementImplContext, factory, m_TupleType, m_Fields, readOnly, false);
		}

		public bool IsEqual(IElement element)
		{
			if (element == null)
				return false;
			if (ReferenceEquals(element, this))
				return true;
			TupleImpl other = element as TupleImpl;
			// Only the field count and field values are compared, not the tuple type: two tuples
			// of different types with equal fields are equal.
			if (other == null || other.m_Fields.Length != m_Fields.Length)
				return false;
			for (int i = 0; i < m_Fields.Length; i++)
			{
				IElement a = m_Fields[i];
				IElement b = other.m_Fields[i];
				if (a == null || b == null)
				{
					if (a != b)
						return false;
				}
				else if (!a.IsEqual(b))
					return false;
			}
			return true;
		}

		public int GetIsEqualHashCode()
		{
			// Fields combine as hash*31+fieldHash from 17, null fields adding 0: field hashes 5
			// and 7 give (17*31+5)*31+7 = 16499. Equal tuples give equal hashes because both this
			// and IsEqual go field by field.
			int hash = 17;
			foreach (IElement e in m_Fields)
				hash = hash * 31 + (e == null ? 0 : e.GetIsEqualHashCode());
			return hash;
		}

		public override bool Equals(object obj)
		{
			return IsEqual(obj as IElement);
		}

		/// <summary>
		/// The hash follows the field values, so changing a writable tuple that is a dictionary key
		/// changes its hash.
		/// </summary>
		public override int GetHashCode()
		{
			return GetIsEqualHashCode();
		}

		public void Assign(IElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// For a tuple source AsObject is that tuple, which the setter reads by position.
			AsObject = element.AsObject;
		}

		public void SubscribeToValue(ISubscriber subscriber)
		{
			// The tuple has no publisher of its own; a subscriber on the tuple hears about a
			// change of any field.
			foreach (IElement e in m_Fields)
				if (e != null)
					e.SubscribeToValue(subscriber);
		}

		public event EventHandler ValueChanged
		{
			add
			{
				foreach (IElement e in m_Fields)
					if (e != null)
						e.ValueChanged += value;
			}
			remove
			{
				foreach (IElement e in m_Fields)
					if (e != null)
						e.ValueChanged -= value;
			}
		}

		public override string ToString()
		{
			IStructuralFeatureCollection fields = m_TupleType.AllStructuralFeatures;
			List<string> parts = new List<string>();
			for (int i = 0; i < m_Fields.Length; i++)
				parts.Add(fields[i].Name + "=" + (m_Fields[i] == null || m_Fields[i].AsObject == null ? "null" : m_Fields[i].AsObject.ToString()));
			// A tuple with fields a=1 and b unset prints as Tuple{a=1, b=null}.
			return "Tuple{" + string.Join(", ", parts.ToArray()) + "}";
		}

		/// <summary>
		/// The fields of a tuple as properties.
		/// </summary>
		private sealed class TuplePropertyCollection : IPropertyCollection
		{
			private readonly TupleImpl m_Tuple;
			private readonly TupleProperty[] m_Properties;

			public TuplePropertyCollection(TupleImpl tuple)
			{
				m_Tuple = tuple;
				// Property i pairs with m_Fields[i]; this relies on AllStructuralFeatures keeping
				// the order the constructor used.
				m_Properties = new TupleProperty[tuple.m_Fields.Length];
				IStructuralFeatureCollection fields = tuple.m_TupleType.AllStructuralFeatures;
				for (int i = 0; i < m_Properties.Length; i++)
					m_Properties[i] = new TupleProperty(tuple, fields[i], i);
			}

			public int Count
			{
				get { return m_Properties.Length; }
			}

			public IProperty this[int index]
			{
				get { return m_Properties[index]; }
			}

			public IProperty this[string name]
			{
				get
				{
					IProperty result = TryGetName(name);
					if (result == null)
						throw new ArgumentException(name + " is no field of the tuple", "name");
					return result;
				}
			}

			public IProperty this[IStructuralFeature feature]
			{
				get
				{
					foreach (TupleProperty p in m_Properties)
						if (p.StructuralFeature == feature)
							return p;
					// A feature that is not one of this tuple's own instances is looked up by
					// name, so an equally named feature of another type finds the field.
					return feature == null ? null : TryGetName(feature.Name);
				}
			}

			public IProperty TryGetName(string name)
			{
				// Names are compared ordinally and with case here, unlike the reflection lookup in
				// ValuesOf.
				foreach (TupleProperty p in m_Properties)
					if (string.Equals(p.StructuralFeature.Name, name, StringComparison.Ordinal))
						return p;
				return null;
			}
		}

		/// <summary>
		/// One field of a tuple; it reads and writes the element of the field.
		/// </summary>
		private sealed class TupleProperty : IProperty
		{
			private readonly TupleImpl m_Tuple;
			private readonly IStructuralFeature m_Feature;
			private readonly int m_Index;

			public TupleProperty(TupleImpl tuple, IStructuralFeature feature, int index)
			{
				m_Tuple = tuple;
				m_Feature = feature;
				m_Index = index;
			}

			private IElement Field
			{
				// The element is read from the array on each access, so the property always
				// reflects the tuple's current field element.
				get { return m_Tuple.m_Fields[m_Index]; }
			}

			public IStructuralFeature StructuralFeature { get { return m_Feature; } }
			public IFeatured Owner { get { return m_Tuple; } }
			public IElement AsElement { get { return Field; } }
			public IElement Element { get { return Field; } }

			public object AsObject
			{
				get { return Field == null ? null : Field.AsObject; }
				set
				{
					// The read-only check is made at the tuple level before the field's own rules
					// apply.
					if (m_Tuple.m_ReadOnly)
						throw new InvalidOperationException("The tuple is read only");
					Field.AsObject = value;
				}
			}

			public IClassifier UmlType { get { return m_Feature.Type_; } }
			public ContentType ContentType { get { return Field.ContentType; } }
			public bool Mutable { get { return Field.Mutable; } }
			/// <summary>
			/// A property counts as read-only when either the tuple or the field element is.
			/// </summary>
			public bool ReadOnly { get { return m_Tuple.m_ReadOnly || Field.ReadOnly; } }
			public IEcoServiceProvider ServiceProvider { get { return m_Tuple.ServiceProvider; } }
			public T GetValue<T>() { return Field.GetValue<T>(); }
			public void SetValue<T>(T value) { AsObject = value; }
			public IList<T> GetAsIList<T>() { return Field.GetAsIList<T>(); }
			public IElementCollection GetAsCollection() { return Field.GetAsCollection(); }
			public IElement CloneValue(bool readOnly) { return Field.CloneValue(readOnly); }
			public bool IsEqual(IElement element) { return Field.IsEqual(element); }
			public int GetIsEqualHashCode() { return Field.GetIsEqualHashCode(); }

			public void Assign(IElement element)
			{
				if (m_Tuple.m_ReadOnly)
					throw new InvalidOperationException("The tuple is read only");
				Field.Assign(element);
			}

			public void SubscribeToValue(ISubscriber subscriber) { Field.SubscribeToValue(subscriber); }

			public event EventHandler ValueChanged
			{
				add { Field.ValueChanged += value; }
				remove { Field.ValueChanged -= value; }
			}
		}
	}
}
