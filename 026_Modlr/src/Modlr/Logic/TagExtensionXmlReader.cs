/*
 * Loads one TagExtension from XML by passing the reader straight to ReadElement. The result is
 * null when the object read is not a TagExtension.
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
    public class TagExtensionXmlReader : PackageXmlReader
    {
        public TagExtensionXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        public TagExtension ReadTagExtension(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            IObject iObjectReadTagExtension = ReadElement(xr);
            return iObjectReadTagExtension.AsObject as TagExtension;
        }
    }
}
