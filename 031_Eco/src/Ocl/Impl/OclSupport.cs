using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// What OCL operations and the evaluator work with for one type system: the OCL types of the
	/// classifiers, and the services of the EcoSpace (found through ServiceProvider) that make
	/// values and evaluate expressions.
	/// </summary>
	public class OclSupport
	{
		private readonly IEcoTypeSystem m_TypeSystem;
		private readonly Dictionary<IClassifier, IOclType> m_OclTypes = new Dictionary<IClassifier, IOclType>();

		public OclSupport(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null)
				throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
		}

		/// <summary>
		/// The services the values are made and expressions evaluated with.
		/// </summary>
		public IEcoServiceProvider ServiceProvider { get; set; }

		public IVariableFactoryService VariableFactory
		{
			get { return EnsuredService<IVariableFactoryService>(); }
		}

		public IOclService OclService
		{
			get { return EnsuredService<IOclService>(); }
		}

		private T EnsuredService<T>() where T : class
		{
			if (ServiceProvider == null)
				throw new InvalidOperationException(GetType().Name + ".ServiceProvider is not set");
			T service = ServiceProvider.GetEcoService<T>();
			if (service == null)
				throw new InvalidOperationException(typeof(T).Name + " is not registered");
			return service;
		}

		/// <summary>
		/// The OCL type of the classifier; the same instance for the same classifier.
		/// </summary>
		public IOclType GetOclTypeFor(IClassifier classifier)
		{
			if (classifier == null)
				throw new ArgumentNullException("classifier");
			IOclType result;
			lock (m_OclTypes)
			{
				if (!m_OclTypes.TryGetValue(classifier, out result))
				{
					result = new OclTypeImpl(classifier);
					m_OclTypes.Add(classifier, result);
				}
			}
			return result;
		}

		/// <summary>
		/// The type system the OCL types are made from.
		/// </summary>
		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}

		public IExtentService ExtentService
		{
			get { return EnsuredService<IExtentService>(); }
		}

		public IOclType BooleanType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.Boolean); }
		}

		public IOclType IntegerType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.Int32); }
		}

		public IOclType RealType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.Double); }
		}

		public IOclType StringType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.String_); }
		}

		public IOclType DateTimeType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.DateTime); }
		}

		public IOclType TimeSpanType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.TimeSpan); }
		}

		public IOclType BlobType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.Blob); }
		}

		public IOclType ViewModelReferenceType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.ViewModelReference); }
		}

		/// <summary>
		/// The enumeration of the directions of orderGeneric.
		/// </summary>
		public IOclType OclSortDirection
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.OclSortDirection); }
		}

		/// <summary>
		/// A list of strings.
		/// </summary>
		public IOclType StringListType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.String_.CollectionType); }
		}

		/// <summary>
		/// The type of parameters that take a value of any type.
		/// </summary>
		public IOclType ObjectType
		{
			get { return OclAnyType.Instance; }
		}

		/// <summary>
		/// A new variable of the type: a collection for a list type, a null reference for a class,
		/// a blank value for a simple type.
		/// </summary>
		public IElement CreateNewVariable(IOclType type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			if (!type.HasUmlType() || type.UMLType == null)
				throw new ArgumentException("No variable can be made of the type " + type.Name(), "type");
			return VariableFactory.CreateVariable(type.UMLType);
		}

		/// <summary>
		/// A new blank variable of a simple type.
		/// </summary>
		public IElement CreateNewSimpleVariable(ISimpleType type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return VariableFactory.CreateVariable(type);
		}

		/// <summary>
		/// The node's value as a Boolean; a node without value, or with a null value, is false.
		/// </summary>
		public bool GetAsBoolean(OclNode node)
		{
			if (node == null || node.Element == null)
				return false;
			object value = node.Element.AsObject;
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			throw new InvalidCastException("Boolean value expected, not " + value.GetType().Name);
		}

		/// <summary>
		/// The value of the element as a value of the CLR type of the OCL type; enumeration values
		/// are also accepted as their name (any case) or number.
		/// </summary>
		public object ConvertElement(IOclType type, IElement element)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			object value = element == null ? null : element.AsObject;
			if (value == null)
				return null;
			Type target = type.HasUmlType() && type.UMLType != null ? type.UMLType.ObjectType : null;
			if (target == null)
				return value;
			Type underlying = Nullable.GetUnderlyingType(target);
			if (underlying != null)
				target = underlying;
			if (target.IsInstanceOfType(value))
				return value;
			if (target.IsEnum)
			{
				string name = value as string;
				if (name != null)
					return Enum.Parse(target, name, true);
				return Enum.ToObject(target, value);
			}
			return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A value of the type that cannot change.
		/// </summary>
		public IElement CreateNewConstant(IOclType type, object value)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return VariableFactory.CreateConstant(type.UMLType, value);
		}

		/// <summary>
		/// Sets a new Boolean constant on the node.
		/// </summary>
		public void MakeNewBoolean(OclNode node, bool value)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			node.SetOwnedElement(CreateNewConstant(BooleanType, value));
		}
	}
}
