/*
 * Loads action-related and snippet objects from XML into the object space by finding the root
 * element and then passing each child element to the inherited ReadElement until the input ends.
 * ReadActions expects the "allactions" root that ActionsXmlWriter.WriteActions produces, and
 * ReadSnippets expects the "snippets" root that WriteSnippets produces. Any other root name makes
 * either method return without reading anything.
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
    public class ActionXmlReader : PackageXmlReader
    {
        public ActionXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker)
            : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) 
        { }

        public void ReadActions(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            // With no resolver, DTDs and external entities named in the file are not fetched.
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            // Skips the XML declaration and any other non-element nodes so the reader stands on
            // the root start tag.
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            if (xr.NodeType == XmlNodeType.Element && xr.Name == "allactions")
            {
                // Consumes the root start tag so that ReadElement begins at the first child
                // object.
                xr.ReadStartElement();
                while (!xr.EOF)
                {
                    IObject o = ReadElement(xr);
                    // Steps over the closing tags left after each object, including the root's
                    // own, so the loop reaches EOF.
                    while (xr.NodeType == XmlNodeType.EndElement)
                        xr.Read();
                }
            }
        }

        protected override void PotentiallyPolishFoundObjectBeforeUse(IObject obj)
        {
            // A Snippet handed to this hook has its SnippetParts and Replacers emptied, so both
            // lists start empty before the read content is applied.
            if (obj.AsObject is Snippet)
            {
                (obj.AsObject as Snippet).SnippetParts.Clear();
                (obj.AsObject as Snippet).Replacers.Clear();
            }
        }

        public void ReadSnippets(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            while (xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement)
                xr.Read();
            // Same sequence as ReadActions, with the root "snippets" in place of "allactions".
            if (xr.NodeType == XmlNodeType.Element && xr.Name == "snippets")
            {
                xr.ReadStartElement();
                while (!xr.EOF)
                {
                    IObject o = ReadElement(xr);
                    while (xr.NodeType == XmlNodeType.EndElement)
                        xr.Read();
                }
            }
        }
    }
}
