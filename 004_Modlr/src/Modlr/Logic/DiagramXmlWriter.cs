/*
 * Serializes one diagram as the root element of an indented XML document through the inherited
 * WriteElement, the layout DiagramXmlReader reads back.
 */
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class DiagramXmlWriter : PackageXmlWriter
    {
        public DiagramXmlWriter()
        {}

        public void WriteDiagram(AbstractDiagram ad, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            base.WriteElement(ad.AsIObject(), xw);
            xw.WriteEndDocument();
        }

    }
}
