/*
 * Saves every Documentation, DocRoot and DocPackage instance in the extent under a single "root"
 * element. Each kind is written as its own named collection ("documentation", "docroot",
 * "docpack"), in that order.
 */
using System.IO;
using Eco.ModelLayer;
using Eco.Services;
using System.Xml;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class DocumentationXmlWriter : PackageXmlWriter
    {
        public DocumentationXmlWriter() { }

        public void WriteDocumentation(IEcoServiceProvider ServiceProvider, TextWriter w)
        {
            IExtentService es = ServiceProvider.GetEcoService<IExtentService>();
            XmlTextWriter xw = new XmlTextWriter(w);
            xw.Formatting = Formatting.Indented;
            // All three lists are taken from the extent service, so the output covers the whole
            // object space, not a chosen subset.
            IObjectList documentationList = es.AllInstances(typeof(TelmeVan.Documentation));
            IObjectList docRootList = es.AllInstances(typeof(TelmeVan.DocRoot));
            IObjectList docPackList = es.AllInstances(typeof(TelmeVan.DocPackage));
            xw.WriteStartDocument();
            xw.WriteStartElement("root");
            WriteCollection(documentationList, "documentation", xw);
            WriteCollection(docRootList, "docroot", xw);
            WriteCollection(docPackList, "docpack", xw);
            xw.WriteEndElement();
            xw.WriteEndDocument();
        }
    }
}
