/*
 * Event data carrying an Eco object and an IWECPOFWin screen.
 */
using System;
using Eco.ObjectRepresentation;

namespace WECPOFLogic
{
  public class NewRootObjectInspectEventArgs : EventArgs
  {
    public IEcoObject Obj;
    public IWECPOFWin Screen;
  }
}
