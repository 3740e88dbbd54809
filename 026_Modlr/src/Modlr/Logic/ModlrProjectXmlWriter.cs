/*
 * Saves project-wide values as XML. The root "ModlrProjectValues" carries the app cloud guid and
 * name taken from UISeparator. Under it come all instances of fourteen classes, each gathered by
 * an OCL "Allinstances" expression and written one by one through WriteElement.
 * ModlrProjectXmlReader reads this layout back.
 */
using System.IO;
using Eco.UmlRt;
using Eco.ModelLayer;
using System.Xml;
using Eco.Support;
using Modlr.Logic.NoUI;
using Eco.ObjectRepresentation;
using TelmeVan;
using Eco.ObjectImplementation;
using Eco.Services;

namespace Modlr.Logic
{
    public class ModlrProjectXmlWriter : PackageXmlWriter
    {
        public ModlrProjectXmlWriter() { }

        internal void WriteModlrProject(EcoModelLayerSpace m_EcoSpace, TextWriter tw)
        {
            XmlTextWriter xw = new XmlTextWriter(tw);
            // Indented output keeps the file readable line by line.
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("ModlrProjectValues");
            xw.WriteAttributeString("AppCompleteCloudGuid", UISeparator.ModlrLogicGetAppCompleteCloudGuid());
            xw.WriteAttributeString("AppCompleteCloudName", UISeparator.ModlrLogicGetAppCompleteCloudName());

            // The order of these calls fixes the order of the objects in the file; the first is
            // all VACDefinition instances, then all Symbol instances, and so on.
            DoAll("VACDefinition.Allinstances", m_EcoSpace, xw);
            DoAll("Symbol.Allinstances", m_EcoSpace, xw);
            DoAll("BusinessMotivation.Allinstances", m_EcoSpace, xw);
            DoAll("CatalogEntry.Allinstances", m_EcoSpace, xw);
            DoAll("Actor.Allinstances", m_EcoSpace, xw);
            DoAll("App.Allinstances", m_EcoSpace, xw);
            DoAll("InfrastructureNode.Allinstances", m_EcoSpace, xw);
            DoAll("StrategicProject.Allinstances", m_EcoSpace, xw);
            DoAll("Technology.Allinstances", m_EcoSpace, xw);
            DoAll("UserStory.Allinstances", m_EcoSpace, xw);
            DoAll("BusinessService.Allinstances", m_EcoSpace, xw);
            DoAll("InfrastructureService.Allinstances", m_EcoSpace, xw);
            DoAll("Category.Allinstances", m_EcoSpace, xw);
            DoAll("ValueStoreForCodeGenAttribute.Allinstances", m_EcoSpace, xw);

            xw.WriteEndElement();
            xw.WriteEndDocument();
        }

        /// <summary>
        /// Evaluates the OCL expression in the given space and writes each resulting object. The
        /// expression has to give an object list, because a result of any other type becomes null
        /// through the cast and makes foreach throw.
        /// </summary>
        private void DoAll(string expression, EcoModelLayerSpace m_EcoSpace, XmlTextWriter xw)
        {
            IObjectList ol=m_EcoSpace.Ocl.Evaluate(expression) as IObjectList;
            foreach (IObject o in ol)
                WriteElement(o, xw);
        }
    }
}
