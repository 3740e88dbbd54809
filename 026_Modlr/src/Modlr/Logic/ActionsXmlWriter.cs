/*
 * Saves action-related objects and snippets as XML for ActionXmlReader to load back. WriteActions
 * puts five kinds of objects under one "allactions" root in a fixed order: actions, menu groups,
 * symbols, access groups, and then styles. WriteSnippets puts snippets under a "snippets" root,
 * using an indented XmlTextWriter of its own instead of CommonWrite.
 */
using System.Collections.Generic;
using System.IO;
using Eco.UmlRt;
using Eco.ModelLayer;
using System.Xml;
using System.Collections;
using Eco.Support;
using Eco.ObjectRepresentation;
using TelmeVan;
using Eco.ObjectImplementation;
using Eco.Services;

namespace Modlr.Logic
{
    public class ActionsXmlWriter : PackageXmlWriter
    {
        public ActionsXmlWriter() { }
        public void WriteActions(IList<AbstractAction> iEcoList, IList<MenuGroup> iEcoList2, IList<Symbol> iEcoList3, IList<AccessGroup> accessgroups, IList<StylesInModel> stylesinmodel, TextWriter tw)
        {
            // CommonWrite supplies the XmlWriter, and the delegate writes the whole document into
            // it.
            CommonWrite(tw, delegate(XmlWriter xw)
            {
                xw.WriteStartDocument();
                xw.WriteStartElement("allactions");
                // A null list is skipped, so any of the five groups may be absent and the root
                // element is still written.
                if (iEcoList != null)
                    foreach (AbstractAction a in iEcoList)
                        WriteElement(a.AsIObject(), xw);
                if (iEcoList2 != null)
                    foreach (MenuGroup mg in iEcoList2)
                        WriteElement(mg.AsIObject(), xw);
                if (iEcoList3 != null)
                    foreach (Symbol sym in iEcoList3)
                        WriteElement(sym.AsIObject(), xw);
                if (accessgroups != null)
                    foreach (AccessGroup ag in accessgroups)
                        WriteElement(ag.AsIObject(), xw);
                if (stylesinmodel != null)
                    foreach (StylesInModel sim in stylesinmodel)
                        WriteElement(sim.AsIObject(), xw);
                xw.WriteEndElement();
                xw.WriteEndDocument();
            });
        }

        internal void WriteSnippets(IList<Snippet> snippetlist, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("snippets");
            // The snippet list must not be null, because foreach on null throws a
            // NullReferenceException.
            foreach (Snippet s in snippetlist)
                WriteElement(s.AsIObject(), xw);
            xw.WriteEndElement();
            xw.WriteEndDocument();
        }
    }
}
