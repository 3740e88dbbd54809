namespace Eco.UmlRt
{
    /// <summary>
    /// Converts a value of one simple type to another simple type.
    /// </summary>
    public interface ITypeConverter
    {
        object Convert(object value);
    }
}
