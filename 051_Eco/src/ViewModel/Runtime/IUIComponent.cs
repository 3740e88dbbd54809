/*
 * Components bind to a view model member; factories map string keys to types.
 */
using System;
using System.Collections.Generic;

namespace Eco.ViewModel.Runtime
{
  public interface IUIComponent
  {
    void BindTo(VMAbstractMember member);
  }

  public interface IUIComponentFactory
  {
    Dictionary<string, Type> GetComponentTypes();
  }
}
