/*
 * Event data pairing a file name and a ContinueWithDefault flag with an XDocument for saving.
 */
using System;
using Eco.Handles;
using Eco.Interfaces;
using System.Xml.Linq;

namespace Eco.Persistence
{
public class OnSaveAsXMLArgs : EventArgs
{
    public string FileName;
    public bool ContinueWithDefault;
    public XDocument XDocumentToSave;
}
}
