/*
 * Serializes one report as the root element of an indented XML document through the inherited
 * WriteElement, the layout ReportXmlReader reads back.
 */
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;


namespace Modlr.Logic
{
    public class ReportXmlWriter : PackageXmlWriter
    {
        public ReportXmlWriter():base()
        {}

        public void WriteReport(Report rp, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            base.WriteElement(rp.AsIObject(), xw);
            xw.WriteEndDocument();
        }

    }
}
