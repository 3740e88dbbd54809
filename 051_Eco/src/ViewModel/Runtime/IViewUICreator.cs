/*
 * Declares two contracts. One builds UI for a view model, from preparing the display grid and
 * per-column controls to finalizing it. The other opens a view or report for the action that
 * triggered it, given the context column, the target element and the object list made dirty by
 * executing the root expression.
 */
using System;
using Eco.Ocl;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Core;
using Eco.Subscription;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
  public interface IViewUICreator
  {
    void PrepareDisplayGrid(ViewModel vm);
    void SimpleUIFor(ViewModelColumn vcol);

    void GridFor(ViewModelClass vclass);
    void Combobox(ViewModelColumn vcol);
    void Action(ViewModelColumn vcol, Action onExecute);
    void InPlacePopup(ViewModelColumn vcol);
    void FinalizeUI(ViewModel vm);

    bool ReadOnly { get; }
  }

  public interface IViewFactoryService
  {
    void BringUpView(Eco.Actions.Runtime.AbstractActionRuntime actionThatTriggered, ViewModelColumn ViewModelContext, IElement actiontarget, IObjectList dirtyListAsAResultOfRootExpressionExecute);

    void BringUpReport(Eco.Actions.Runtime.AbstractActionRuntime actionThatTriggered, ViewModelColumn ViewModelContext, IElement actiontarget, IObjectList dirtyListAsAResultOfRootExpressionExecute);
  }

}
