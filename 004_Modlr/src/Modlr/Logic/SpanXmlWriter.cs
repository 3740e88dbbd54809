/*
 * Serializes one span as the root element of an indented XML document through the inherited
 * WriteElement, the layout SpanXmlReader reads back.
 */
using System;
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class SpanXmlWriter : PackageXmlWriter
    {
        public SpanXmlWriter()
            : base()
        { }

        public void WriteSpan(Span sp, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            base.WriteElement(sp.AsIObject(), xw);
            xw.WriteEndDocument();
        }

    }
}
