/*
 * Event data carrying a file name, a flag named ContinueWithDefault and loaded XML text.
 */
using System;
using Eco.Handles;
using Eco.Interfaces;

namespace Eco.Persistence
{
public class OnLoadAsXMLArgs : EventArgs
{
    public string FileName;
    public bool ContinueWithDefault;
    public string LoadedDataAsXml;
}
}
