/*
 * Loads documentation objects from XML. It skips to the root element, whatever its name, steps
 * inside it, and calls the inherited ReadElement again and again until that returns null.
 */
using System;
using System.IO;
using System.Xml;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using TelmeVan;

namespace Modlr.Logic
{
    public class DocumentationXmlReader : PackageXmlReader
    {

        public DocumentationXmlReader(IEcoServiceProvider esp)
            : base(esp)
        {
        }

        public void Documentation(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            if (xr.NodeType == XmlNodeType.Element)
            {
                // Read moves past the root's start tag so that ReadElement begins at the first
                // child.
                xr.Read();
                while (true)
                {
                    // Each call reads the next child, and only a null result ends the loop.
                    Object iObj = (Object)base.ReadElement(xr);
                    if (iObj == null)
                    {
                        break;
                    }
                }
            }
        }
    }
}
