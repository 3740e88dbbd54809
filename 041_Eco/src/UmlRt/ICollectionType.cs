/*
 * A COM-visible collection data type that gives its element classifier, its CollectionTypeKind and
 * an ICollectionKinds instance.
 */
using System;
using System.Runtime.InteropServices;
namespace Eco.UmlRt {
	/// <summary>
	/// Summary description for ICollectionType.
	/// </summary>
	[Guid("E3F71A8B-9702-4789-8F01-9B4B6976BE62")]
	[ComVisible(true)]
	public interface ICollectionType: Eco.UmlRt.IDataType {
		IClassifier ElementType { get; }
		CollectionTypeKind Kind { get; }
        ICollectionKinds CollectionKinds { get; }
	}
}
