using System;

namespace Eco.Persistence
{
    /// <summary>
    /// A single column mapping that serves several value types (enumerations), and so needs the
    /// expected type to turn a column value into a value.
    /// </summary>
    public interface IGenericSingleColumnAttributemapping
    {
        object ColumnToValue(object columnValue, Type expectedType);
    }
}
