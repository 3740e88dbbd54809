/*
 * Reads one report from XML by passing the reader straight to the inherited ReadElement, with
 * external resources left unresolved and whitespace skipped.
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
    public class ReportXmlReader : PackageXmlReader
    {
        public ReportXmlReader(IEcoServiceProvider esp)
            : base(esp)
        {
        }

        public Report ReadTagReport(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            IObject o = base.ReadElement(xr);
            // Returns null when the loaded element is not a Report.
            return o.AsObject as Report;
        }


    }
}
