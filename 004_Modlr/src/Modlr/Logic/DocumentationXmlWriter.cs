/*
 * Writes every Documentation, DocRoot and DocPackage instance, found through the extent service,
 * into one indented XML document under a "root" element. The inherited WriteCollection writes each
 * kind under its own group name.
 */
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;
using Eco.Services;


namespace Modlr.Logic
{
    public class DocumentationXmlWriter : PackageXmlWriter
    {
        public DocumentationXmlWriter()
            : base()
        { }

        public void WriteDocumentation(IEcoServiceProvider ServiceProvider, TextWriter tw)
        {
            IExtentService extSrv = ServiceProvider.GetEcoService<IExtentService>();
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;

            // AllInstances collects the instances of each type that exist in the object space when
            // the call is made.
            IObjectList documentationList = extSrv.AllInstances(typeof(Documentation));
            IObjectList docRootList = extSrv.AllInstances(typeof(DocRoot));
            IObjectList docPackageList = extSrv.AllInstances(typeof(DocPackage));

            xw.WriteStartDocument();
            xw.WriteStartElement("root");
            // The groups are written in this fixed order: documentation, docroot, docpack.
            WriteCollection(documentationList, "documentation", xw);
            WriteCollection(docRootList, "docroot", xw);
            WriteCollection(docPackageList, "docpack", xw);
            xw.WriteEndElement();
            xw.WriteEndDocument();
        }

    }
}
