/*
 * Loads one Report from XML by passing the reader straight to ReadElement. The result is null when
 * the object read is not a Report.
 */
using System.IO;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using System.Xml;
using Eco.Support;
using TelmeVan;
using Eco.UmlRt;
using Eco.Services;

namespace Modlr.Logic
{
    public class ReportXmlReader : PackageXmlReader
    {
        public ReportXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        public Report ReadTagReport(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            IObject iObjectReadReport = ReadElement(xr);
            return iObjectReadReport.AsObject as Report;
        }
    }
}
