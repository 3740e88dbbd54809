/*
 * Pairs an error message with the access group it concerns.
 */
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Logic {
  public class AccessGroupError {
    public string Message;
    public AccessGroup Offender;
  }
}
