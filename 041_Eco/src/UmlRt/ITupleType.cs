namespace Eco.UmlRt
{
    /// <summary>
    /// A data type made of named parts, such as the result of an OCL tuple expression.
    /// </summary>
    public interface ITupleType : IDataType, IFeaturedType
    {
    }
}
