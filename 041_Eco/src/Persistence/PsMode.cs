namespace Eco.Persistence {
    /// <summary>
    /// Shape of a persistent-storage query result: a list of objects, a single element or tuples.
    /// </summary>
    public enum PsMode {
        ObjectList,
        Element,
        Tuple,
        /// <summary>
        /// Left to the query: objects when the expression gives objects, else a single element.
        /// </summary>
        EcoAbstract,
    }
}
