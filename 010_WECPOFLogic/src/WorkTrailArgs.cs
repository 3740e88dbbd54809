/*
 * Event data for one work trail entry: its kind, action, view-model, report and button names, root
 * object and view-model class.
 */
using System;
using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;

namespace WECPOFLogic
{
  public class WorkTrailArgs : EventArgs
  {
    public WorkTrailEnum Kind;
    public AbstractActionRuntime Action;
    public String ViewModelName;
    public String ReportName;
    public String ButtonName;
    public IObject RootObject;
    public ViewModelClass ViewModelClass;
  }
}
