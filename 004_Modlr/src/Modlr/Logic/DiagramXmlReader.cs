/*
 * Reads one diagram from XML through the inherited ReadElement and repairs attribute state
 * diagrams after loading. CheckModelConsistency separately reports placed classes whose class has
 * no package. ReadDiagram can return null, so callers must check its result.
 */
using System;
using System.IO;
using System.Xml;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using TelmeVan;

namespace Modlr.Logic
{
    public class DiagramXmlReader : PackageXmlReader
    {
        public DiagramXmlReader(IEcoServiceProvider esp) : base(esp)
        {
        }

        public AbstractDiagram ReadDiagram(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            IObject o = base.ReadElement(xr);
            // An attribute state diagram is reconnected to the state machine of the attribute's
            // owner when that owner has one.
            if (o.AsObject is AttributeStateDiagram)
            {
                AttributeStateDiagram asd = o.AsObject as AttributeStateDiagram;
                if (asd.Attribute != null)
                {
                    if (asd.Attribute.StateAttributeFor != null)
                    {
                        if (asd.Attribute.StateAttributeFor.StateMachine != null)
                        {
                            // The diagram's own state machine is deleted only when it has no
                            // regions. If the diagram is then left without a state machine, it
                            // takes the owner's, and a machine that has regions is kept.
                            if (asd.StateMachine != null && asd.StateMachine.Region.Count == 0)
                                (asd.StateMachine.AsIObject() as IObject).Delete();
                            if (asd.StateMachine == null)
                                asd.StateMachine = asd.Attribute.StateAttributeFor.StateMachine;
                        }
                    }
                }
                // A state diagram whose attribute is null is deleted and null is returned instead
                // of a diagram.
                if (asd.Attribute == null)
                {
                    (asd.AsIObject() as IObject).Delete();
                    return null;
                }
            }
            return o.AsObject as AbstractDiagram;
        }

        /// <summary>
        /// Adds one error for each placed class whose referenced class has no package, giving the
        /// diagram name and the class id. Placed classes with no class at all are skipped.
        /// </summary>
        public override void CheckModelConsistency(ModelConsistencyResult res)
        {
            IExtentService es = base.EcoServiceProvider.GetEcoService<IExtentService>();
            IEcoList<PlacedClass> classesAI = es.AllInstances<PlacedClass>();
            foreach (PlacedClass pc in classesAI)
            {
                if (pc.Class != null)
                {
                    if (pc.Class.Package_ == null)
                        res.AddError(String.Format("Unknown class referenced in diagram {0}, id: {1}", 
                            pc.Diagram.Name, pc.Class.id), pc.Class);
                }
            }
        }
    }
}
