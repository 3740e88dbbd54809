/*
 * Loads project-wide values from XML. It first passes the root element's AppCompleteCloudGuid and
 * AppCompleteCloudName attributes to UISeparator, then reads child objects until ReadElement
 * returns null.
 */
using Eco.UmlRt;
using Eco.ModelLayer;
using System.IO;
using Eco.Services;
using System.Xml;
using Eco.ObjectRepresentation;
using Eco.Support;
using Modlr.Logic;
using Modlr.Logic.NoUI;
using Eco.ObjectImplementation;
using TelmeVan;

namespace Modlr.Logic
{
    public class ModlrProjectXmlReader : PackageXmlReader
    {
        public ModlrProjectXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        internal void ModlrProject(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            if (xr.NodeType == XmlNodeType.Element)
            {
                // GetAttribute returns null for a missing attribute, so a file without these
                // attributes passes nulls along.
                UISeparator.ModlrLogicSetAppCompleteCloudGuid(xr.GetAttribute("AppCompleteCloudGuid"), xr.GetAttribute("AppCompleteCloudName"));
                // The attributes must be taken before this Read, which moves the reader off the
                // root element.
                xr.Read();
                while (true)
                {
                    IObject iObjectRead = ReadElement(xr);
                    if (iObjectRead == null)
                        break;
                }
            }
        }
    }
}
