/*
 * Saves project-level objects to an indented XML document under a "ModlrProjectValues" root. For
 * each of ten OCL expressions, DoAll evaluates it in the given ECO space and writes each object in
 * the result through the inherited WriteElement.
 */
using Eco.ModelLayer;
using TelmeVan;
using System.IO;
using System.Xml;
using Eco.ObjectRepresentation;
using Eco.Handles;

namespace Modlr.Logic
{
    public class ModlrProjectXmlWriter : PackageXmlWriter
    {
        public ModlrProjectXmlWriter()
            : base()
        { }

        internal void WriteModlrProject(EcoModelLayerSpace m_EcoSpace, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("ModlrProjectValues");
            // Objects are grouped by type in this fixed order, so a new project type needs another
            // DoAll line here.
            DoAll("VACDefinition.Allinstances", m_EcoSpace, xw);
            DoAll("Symbol.Allinstances", m_EcoSpace, xw);
            DoAll("BusinessMotivation.Allinstances", m_EcoSpace, xw);
            DoAll("CatalogEntry.Allinstances", m_EcoSpace, xw);
            DoAll("Actor.Allinstances", m_EcoSpace, xw);
            DoAll("App.Allinstances", m_EcoSpace, xw);
            DoAll("InfrastructureNode.Allinstances", m_EcoSpace, xw);
            DoAll("UserStory.Allinstances", m_EcoSpace, xw);
            DoAll("BusinessService.Allinstances", m_EcoSpace, xw);
            DoAll("InfrastructureService.Allinstances", m_EcoSpace, xw);

            xw.WriteEndElement();
            xw.WriteEndDocument();
        }

        /// <summary>
        /// Evaluates one OCL expression in the ECO space, treats the result as an object list, and
        /// writes each object in list order.
        /// </summary>
        private void DoAll(string expression, EcoModelLayerSpace m_EcoSpace, XmlTextWriter xw)
        {
            IObjectList objList = m_EcoSpace.Ocl.Evaluate(expression) as IObjectList;
            foreach (IObject o in objList)
                base.WriteElement(o, xw);
        }
    }
}
