/*
 * Writes all actions, then all menu groups, as children of a single "allactions" root in an
 * indented XML document. ActionXmlReader needs that root name to load the file back.
 */
using System.Collections.Generic;
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
    public class ActionsXmlWriter : PackageXmlWriter
    {
        public ActionsXmlWriter()
            : base()
        { }

        internal void WriteActions(IList<AbstractAction> actions, IList<MenuGroup> menuGroups, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("allactions");
            // Actions come before menu groups, and the order inside each list is kept as given.
            foreach (AbstractAction ab in actions)
                base.WriteElement(ab.AsIObject(), xw);
            foreach (MenuGroup mg in menuGroups)
                base.WriteElement(mg.AsIObject(), xw);
            xw.WriteEndElement();
            xw.WriteEndDocument();
        }

    }
}
