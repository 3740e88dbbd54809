/*
 * Orders classes by Name with a case-sensitive, culture-invariant comparison, so a sort gives the
 * same order on every machine.
 */
using Eco.UmlRt;
using System.Collections.Generic;
using System;

namespace Eco.UmlRt.Impl
{
  public sealed class ClassNameComparer : IComparer<IClass>
  {
    public int Compare(IClass x, IClass y)
    {
      return String.Compare(x.Name, y.Name, false, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The casts throw InvalidCastException for any model element that is not an IClass.
    /// </summary>
    public int Compare(IModelElement x, IModelElement y)
    {
      return Compare((IClass)x, (IClass)y);
    }
  }
}
