namespace Eco.ObjectImplementation
{
    using System.Collections.Generic;
    using Eco.ObjectRepresentation;

    /// <summary>
    /// A typed list of model objects, such as a multi link of a generated class; AsIObjectList
    /// gives the same list as an IObjectList.
    /// </summary>
    public interface IEcoList<T> : IList<T>, IObjectListProvider
    {
    }
}
