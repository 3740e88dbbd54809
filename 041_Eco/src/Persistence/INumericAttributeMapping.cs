namespace Eco.Persistence {
    /// <summary>
    /// Db Mapping types implementing this must generate ColumnType metod differently when BigInt support is enabled
    /// Don't delete this interface!!
    /// </summary>
    public interface INumericAttributeMapping{
        /// <summary>
        /// Precision and scale come from the model, so one mapping can emit different column types
        /// for different numeric sizes.
        /// </summary>
        string ColumnType(int precision,int scale);
    }
}
