/*
 * Holds the root object, action runtime and external variable list to use on Ok.
 */
using Eco.ObjectRepresentation;
using Eco.Actions.Runtime;

namespace WECPOFLogic
{
  public class ActionInfoToUseOnOk
  {
    public IEcoObject Root;
    public AbstractActionRuntime AbstractAction;
    public IExternalVariableList Variables;
  }
}
