/*
 * Serializes one tag extension as the root element of an indented XML document through the
 * inherited WriteElement, the layout TagExtensionXmlReader reads back.
 */
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class TagExtensionXmlWriter : PackageXmlWriter
    {
        public TagExtensionXmlWriter()
            : base()
        { }

        public void WriteTagExtension(TagExtension te, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            base.WriteElement(te.AsIObject(), xw);
            xw.WriteEndDocument();
        }
    }
}
