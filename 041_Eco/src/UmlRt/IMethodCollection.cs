using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of methods, looked up by name.
    /// </summary>
    public interface IMethodCollection : IFeatureCollection, IEnumerable<IMethod>
    {
        new IMethod GetItemByName(string name);
    }
}
