/*
 * Saves one TagExtension as an indented XML document, with the extension as its single root
 * element.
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
    public class TagExtensionXmlWriter : PackageXmlWriter
    {
        public TagExtensionXmlWriter() { }

        public void WriteTagExtension(TagExtension te, TextWriter w)
        {
            XmlTextWriter xw = new XmlTextWriter(w);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            WriteElement(te.AsIObject(), xw);
            xw.WriteEndDocument();
        }
    }
}
