/*
 * Declares two delegate shapes. One creates a typed VMClass from its descriptor, service provider,
 * owner, content element and external variables; the other picks a VMClass Type from a descriptor.
 * It also declares enums for tab order and action render position, with explicit numbers that do
 * not depend on declaration order.
 */
using System;

using Eco.Ocl;
using Eco.Ocl.Impl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Core;
using Eco.ObjectRepresentation.Values;
using Eco.Subscription;
using Eco.ViewModel;
using Eco.ViewModel.Persistence;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.Runtime.LinqDataProvider;
using Eco.UmlRt;
using Eco.UmlRt.Uml2;
using Eco.Services;

using Eco.GetTextDomain;
using Eco.EcoProgramming.AML;

namespace Eco.ViewModel.Runtime
{
  public delegate VMClass CreateTypedVMClassDelegate(VMClassDescriptor desc, IEcoServiceProvider sp, VMClass ownedBy, IElement content, IExternalVariableList vars);
  public delegate Type GetVMClassTypeDelegate(VMClassDescriptor desc);
  public enum TabOrder
  {
    DisplayOrderYBeforeX = 0,
    DisplayOrderXBeforeY = 1,
    ColumnDesignOrder = 2
  }
  public enum ActionRenderPositionEnum
  {
    LeftSide = 0,
    ContextMenu = 1,
    ToolBarLeft = 2,
    ToolBarRight = 3
  }

}
