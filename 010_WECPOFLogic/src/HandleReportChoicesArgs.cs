/*
 * Event data naming a report file, report directory, view model and root object, with fields for
 * reporting a failure.
 */
using System;

namespace WECPOFLogic
{
  public class HandleReportChoicesArgs : EventArgs
  {
    public String ReportFileName;
    public Eco.ObjectRepresentation.IObject Root;
    public String ViewModelName;
    public String ReportDirectoryName;

    public Boolean Failed;
    public String InfoOnFailed;
  }
}
