using System;

using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Read-only list of objects: its content never changes, so deleted objects stay in it and
  /// add-new is never offered.
  /// </summary>
  internal sealed class ObjectCollectionConstantImpl : ObjectCollectionImpl
  {
    public ObjectCollectionConstantImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, Object initialValue)
      : base(elementImplContext, umlCollectionType, initialValue)
    {}

    public ObjectCollectionConstantImpl(IElementImplContext elementImplContext, ObjectCollectionImpl value)
      : base(elementImplContext, value)
    {}

    public override Boolean ReadOnly
    {
      get
      {
        return true;
      }
    }

    public override Boolean SupportsAddNew
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Always false; only false can be set, since removing objects would change the constant.
    /// </summary>
    public override Boolean RemoveDeletedObjects
    {
      get
      {
        return false;
      }
      set
      {
        if (value)
          throw new InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
      }
    }
  }
}
