/*
 * Saves one diagram as an XML document, with the diagram's object as its single root element, by
 * way of the inherited CommonWrite and WriteElement.
 */
using System.IO;
using Eco.UmlRt;
using Eco.ModelLayer;
using System.Xml;
using Eco.Support;
using Eco.ObjectRepresentation;
using TelmeVan;
using Eco.ObjectImplementation;
using Eco.Services;

namespace Modlr.Logic
{
    public class DiagramXmlWriter : PackageXmlWriter
    {
        public DiagramXmlWriter() { }

        public void WriteDiagram(AbstractDiagram d, TextWriter w)
        {
            CommonWrite(w, delegate(XmlWriter xw)
            {
                xw.WriteStartDocument();
                WriteElement(d.AsIObject(), xw);
                xw.WriteEndDocument();
            });
        }
    }
}
