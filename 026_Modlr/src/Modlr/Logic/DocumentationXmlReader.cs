/*
 * Loads documentation objects from XML. The root element's name is not checked; the reader steps
 * inside the root and calls ReadElement repeatedly until it returns null.
 */
using Eco.UmlRt;
using Eco.ModelLayer;
using System.IO;
using Eco.Services;
using System.Xml;
using Eco.ObjectRepresentation;
using Eco.Support;
using Modlr.Logic;
using Eco.ObjectImplementation;

namespace Modlr.Logic
{
    public class DocumentationXmlReader : PackageXmlReader
    {
        public DocumentationXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        public void Documentation(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            // Skips the declaration and other non-element nodes to reach the root start tag.
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            if (xr.NodeType == XmlNodeType.Element)
            {
                // Moves past the root start tag to its first child.
                xr.Read();
                while (true)
                {
                    IObject iObjectRead = ReadElement(xr);
                    // A null result ends the loop; every earlier result has already been placed in
                    // the object space by ReadElement.
                    if (iObjectRead == null)
                        break;
                }
            }
        }
    }
}
