using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The OCL type of parameters that take a value of any type. It has no classifier, so no
	/// value is made of it; every type conforms to it.
	/// </summary>
	public sealed class OclAnyType : IOclType
	{
		public static readonly OclAnyType Instance = new OclAnyType();

		private OclAnyType()
		{
		}

		public string Name()
		{
			return "OclAny";
		}

		public bool HasUmlType()
		{
			return false;
		}

		public IClassifier UMLType
		{
			get { return null; }
		}

		public bool IsListType()
		{
			return false;
		}

		public IOclType ElementType
		{
			get { return null; }
		}

		public bool IsSimpleType()
		{
			return false;
		}

		public bool IsObjectType()
		{
			return false;
		}

		public bool IsObjectListType()
		{
			return false;
		}

		public bool ConformsTo(IOclType other)
		{
			return other == this;
		}
	}
}
