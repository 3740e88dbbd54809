/*
 * Orders classes by name with EcoSupport's case-independent comparison. The IModelElement overload
 * casts both arguments to IClass, so it throws InvalidCastException for other element kinds.
 */
using System.Collections.Generic;
using Eco.Support;

namespace Eco.UmlRt.Impl
{
  public sealed class ClassNameComparer : IComparer<IClass>
  {

    #region IComparer<IClass> Members

    public int Compare(IClass x, IClass y)
    {
      return EcoSupport.CaseIndependentCompare(x.Name, y.Name);
    }

    #endregion

    #region IComparer<IModelElement> Members

    public int Compare(IModelElement x, IModelElement y)
    {
      return this.Compare((IClass)x, (IClass)y);
    }

    #endregion
  }
}
