using System;

namespace Eco.UmlRt
{
	using Ocl.Support;
	/// <summary>
	/// Interface for the predefined types.
	/// Not to be mixed up with the EcoPredefinedTypes class, which implements
	/// this interface. See pattern Singleton in Gof on wikipedia!
	/// </summary>
	public interface IEcoPredefinedTypes
	{
        //primitives
		IDataType Byte { get; }
		IDataType Blob { get; }
		IDataType SByte { get; }
		IDataType Int16 { get; }
		IDataType UInt16 { get; }
		IDataType Int32 { get; }
		IDataType UInt32 { get; }
		IDataType Int64 { get; }
		IDataType UInt64 { get; }
		IDataType Single { get; }
		IDataType Double { get; }
		IDataType Boolean { get; }
		IDataType Char { get; }
		IDataType Decimal { get; }
		IDataType String_ { get; }
		IDataType DateTime { get; }
		IDataType TimeSpan { get; }
		IDataType Guid { get; }

        //enums and reference
		IClass NullType { get; }
		IClass RootClassType { get; }
		IEnumerationType OclSortDirection { get; }
		IEnumerationType ConstraintErrorLevel { get; }

        //collections
		ICollectionType GenericCollectionType { get; }

        //asgl
        IDataType ViewModelReference { get; }
	}
}
