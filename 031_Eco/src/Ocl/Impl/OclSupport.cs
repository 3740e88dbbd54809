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

		public IOclType BooleanType
		{
			get { return GetOclTypeFor(m_TypeSystem.PredefinedTypes.Boolean); }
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
