/*
 * Loads one diagram from XML and repairs attribute state diagrams after reading. It also provides
 * a consistency check that reports classes placed on diagrams but missing from every package.
 * ReadDiagram can return null, either when the object read is not an AbstractDiagram or when an
 * attribute state diagram had no attribute and was deleted.
 */
using System;
using System.IO;
using System.Xml;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.ModelLayer;
using Eco.Support;
using TelmeVan;
using Eco.ObjectImplementation;

namespace Modlr.Logic
{
    public class DiagramXmlReader : PackageXmlReader
    {
        public DiagramXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        public AbstractDiagram ReadDiagram(TextReader tr)
        {
            XmlTextReader xr = new XmlTextReader(tr);
            xr.XmlResolver = null;
            xr.WhitespaceHandling = WhitespaceHandling.None;
            // The reader is not moved to the root first; ReadElement receives it at the start of
            // the input.
            IObject iObjectReadDiagram = ReadElement(xr);
            if (iObjectReadDiagram.AsObject is AttributeStateDiagram)
            {
                AttributeStateDiagram asd = iObjectReadDiagram.AsObject as AttributeStateDiagram;
                // Only applies when the diagram's attribute belongs to an owner that has a state
                // machine.
                if (asd.Attribute != null && asd.Attribute.StateAttributeFor != null && asd.Attribute.StateAttributeFor.StateMachine != null)
                {
                    // An own state machine with no regions is deleted. If the diagram is then left
                    // without a state machine, it is pointed at the owner's state machine.
                    if (asd.StateMachine != null && asd.StateMachine.Region.Count == 0)
                        asd.StateMachine.AsIObject().Delete();
                    if (asd.StateMachine == null)
                        asd.StateMachine = asd.Attribute.StateAttributeFor.StateMachine;
                }
                // A state diagram without an attribute has nothing to show, so it is deleted and
                // null is returned to the caller.
                if (asd.Attribute == null)
                {
                    asd.AsIObject().Delete();
                    return null;
                }
            }
            return iObjectReadDiagram.AsObject as AbstractDiagram;
        }

        /// <summary>
        /// Checks every PlacedClass in the extent. A placed class whose Package_ is null gets an
        /// error that names the diagram and the class id.
        /// </summary>
        public override void CheckModelConsistency(ModelConsistencyResult res)
        {
            IExtentService es = EcoServiceProvider.GetEcoService<IExtentService>();
            IEcoList<PlacedClass> instances = es.AllInstances<PlacedClass>();
            foreach (PlacedClass pc in instances)
            {
                if (pc.Class!=null && pc.Class.Package_==null)
                    res.AddError(string.Format("Unknown class referenced in diagram {0}, id: {1}", pc.Diagram.Name, pc.Class.id), pc.Class);                    
            }
        }
    }
}
