/*
 * Loads a saved set of actions and menu groups into the ECO object space. It skips to the first
 * element, and only when that element is "allactions" does it pass each child to the inherited
 * ReadElement until the input ends.
 */
using System.IO;
using System.Xml;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using TelmeVan;

namespace Modlr.Logic
{
    public class ActionXmlReader : PackageXmlReader
    {
        public ActionXmlReader(IEcoServiceProvider esp)
            : base(esp)
        {
        }

        public void ReadActions(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            // A null resolver keeps external entities and DTDs named in the input from being
            // fetched.
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            // Steps past the XML declaration and any other non-element nodes in front of the root.
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            if (xr.NodeType == XmlNodeType.Element && xr.Name == "allactions")
            {
                xr.ReadStartElement();
                while (!xr.EOF)
                {
                    IObject o = base.ReadElement(xr);
                    // Closing tags left between children are consumed, so the next ReadElement
                    // call starts on an element or at end of input.
                    while (xr.NodeType == XmlNodeType.EndElement)
                        xr.Read();
                }
            }
        }
    }
}
