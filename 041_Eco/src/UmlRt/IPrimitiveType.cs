namespace Eco.UmlRt
{
    /// <summary>
    /// A simple type that also has conversions used when assigning to another type.
    /// </summary>
    public interface IPrimitiveType : ISimpleType
    {
        object AssignConvertAsObject(object value, IClassifier toType);
    }
}
