/*
 * A collection element that always reports ReadOnly as true and does not support adding new items.
 * Each clone method passes this instance to a constructor of the target class, so a constant clone
 * stays read-only and a variable clone becomes writable.
 */
using System;

using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
  internal sealed class ElementCollectionConstantImpl : ElementCollectionImpl
  {
    public ElementCollectionConstantImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, Object initialValue)
      : base(elementImplContext, umlCollectionType, initialValue)
    {}

    public ElementCollectionConstantImpl(IElementImplContext elementImplContext, ElementCollectionImpl value)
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

    protected override IElement CloneToConstantImpl()
    {
      return new ElementCollectionConstantImpl(ElementImplContext, this);
    }

    protected override IElement CloneToVariableImpl()
    {
      // Converts to the writable counterpart, built from this instance through the base
      // constructor that takes an ElementCollectionImpl.
      return new ElementCollectionVariableImpl(ElementImplContext, this);
    }
  }
}
