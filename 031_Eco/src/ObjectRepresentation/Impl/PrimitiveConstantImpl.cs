using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A value of a data type that cannot change.
	/// </summary>
	public class PrimitiveConstantImpl : PrimitiveImpl
	{
		public PrimitiveConstantImpl(IElementImplContext elementImplContext, IDataType umlType, object value)
			: base(elementImplContext, umlType, value)
		{
		}

		public override bool ReadOnly
		{
			get { return true; }
		}
	}
}
