using System;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The OCL type of a classifier of the model: a class, a data type, a tuple type or a
	/// collection type, whose element type is the OCL type of its element classifier.
	/// </summary>
	public class OclTypeImpl : IOclType
	{
		/// <summary>The type of parameters that take a value of any type (OclAnyType).</summary>
		public static IOclType AnyType()
		{
			return OclAnyType.Instance;
		}

		private readonly IClassifier m_Classifier;
		private IOclType m_ElementType;

		public OclTypeImpl(IClassifier classifier)
		{
			if (classifier == null)
				throw new ArgumentNullException("classifier");
			m_Classifier = classifier;
		}

		public string Name()
		{
			return m_Classifier.Name;
		}

		public bool HasUmlType()
		{
			return true;
		}

		public IClassifier UMLType
		{
			get { return m_Classifier; }
		}

		public bool IsListType()
		{
			return m_Classifier is ICollectionType;
		}

		/// <summary>
		/// The type of the elements of a collection type; null for other types.
		/// </summary>
		public IOclType ElementType
		{
			get
			{
				if (m_ElementType == null)
				{
					ICollectionType collectionType = m_Classifier as ICollectionType;
					if (collectionType != null && collectionType.ElementType != null)
						m_ElementType = new OclTypeImpl(collectionType.ElementType);
				}
				return m_ElementType;
			}
		}

		public bool IsSimpleType()
		{
			return m_Classifier.ClassifierType == ClassifierType.Primitive || m_Classifier.ClassifierType == ClassifierType.Enumeration;
		}

		public bool IsObjectType()
		{
			return m_Classifier.ClassifierType == ClassifierType.Class;
		}

		public bool IsObjectListType()
		{
			IOclType elementType = IsListType() ? ElementType : null;
			return elementType != null && elementType.IsObjectType();
		}

		public bool ConformsTo(IOclType other)
		{
			return other != null && other.HasUmlType() && other.UMLType != null && m_Classifier.ConformsTo(other.UMLType);
		}
	}
}
