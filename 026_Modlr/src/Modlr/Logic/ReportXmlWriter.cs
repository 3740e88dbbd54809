/*
 * Saves one Report as an indented XML document, with the report as its single root element.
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
    public class ReportXmlWriter : PackageXmlWriter
    {
        public ReportXmlWriter() { }

        public void WriteReport(Report rp, TextWriter w)
        {
            XmlTextWriter xw = new XmlTextWriter(w);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            WriteElement(rp.AsIObject(), xw);
            xw.WriteEndDocument();
        }
    }
}
