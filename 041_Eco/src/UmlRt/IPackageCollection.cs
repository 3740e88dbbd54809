using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of packages.
    /// </summary>
    public interface IPackageCollection : ICollection, IEnumerable<IPackage>
    {
    }
}
