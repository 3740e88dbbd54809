/*
 * Writes the model space to the stream as XMI. The root holds a uml:Model with one top-level
 * package named after the loaded file, and every package without an owner is exported recursively
 * under it. Each package writes its nested packages, its classes (attributes, operations,
 * association ends and generalization) and its binary associations that have no association class.
 * Only elements owned by packages are written. The element layout matches what the import reads:
 * unqualified packagedElement, a generalization with a general attribute, and ownedEnd properties
 * with association, type and lower/upper values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Eco.Handles;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.UmlRt;
using Modlr.Logic;
using Attribute = Eco.ModelLayer.Attribute;

namespace Eco.Modlr.ModelEditor.Logic {
    public partial class XMIExpImp {
        /// <summary>
        /// Default namespaces for both directions; ImportXMI may replace them with the XMI 2.1 and
        /// UML 2.1 URIs.
        /// </summary>
        public string xmlns_uml = "http://www.omg.org/spec/UML/20110701";
        public string xmlns_xmi = "http://www.omg.org/spec/XMI/20110701";
        private EcoModelLayerSpace _es;
		private Stream _stream;

        /// <summary>
        /// The same stream is read by ImportXMI or written by ExportXMI.
        /// </summary>
        public XMIExpImp(EcoModelLayerSpace ecoModelLayerSpace,Stream stream) {
            _es = ecoModelLayerSpace;
            _stream = stream;
        }

        public void ExportXMI() {
            // The root is built with the URIs in xmlns_uml and xmlns_xmi so the prefixes
            // uml: and xmi: are declared on it; elements built later with those namespaces then
            // serialize with these prefixes.
            var doc = new XDocument(new XElement(XName.Get("XMI", xmlns_xmi),
                new XAttribute(XNamespace.Xmlns + "uml", xmlns_uml),
                new XAttribute(XNamespace.Xmlns + "xmi", xmlns_xmi)));
            var umlmodel = new XElement(XName.Get("Model", xmlns_uml));
            umlmodel.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Model"));
            doc.Root.Add(umlmodel);
            // The file name of the loaded model, without its extension, serves as both the id and
            // the name of the top-level package.
            string modelname = System.IO.Path.GetFileNameWithoutExtension(ModlrLogic.GetLoadedFile());
            XElement pelem=new XElement("packagedElement");
            pelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Package"));
            pelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), modelname));
            pelem.Add(new XAttribute("name", modelname));
            umlmodel.Add(pelem);

            // Only packages with no owning package are exported here; nested ones are reached
            // through ExportPackage's recursion.
            IList<Package> plist = _es.Ocl.Evaluate("Package.allinstances->select(x|x.Package_->isempty)").GetAsIList<Package>();
            foreach (Package package in plist) {
                ExportPackage(package,pelem);
            }
            doc.Save(_stream);
        }

        /// <summary>
        /// Writes the package with its id and name, then recurses into owned packages and writes
        /// owned classes and associations inside it.
        /// </summary>
        private void ExportPackage(Package p, XElement root) {
            var pelem = new XElement("packagedElement");
            pelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Package"));
            pelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), p.id));
            pelem.Add(new XAttribute("name", p.Name));
            root.Add(pelem);
            foreach (ModelElement me in p.OwnedElement) {
                if (me is Package) 
                    ExportPackage(me as Package, pelem);
                if (me is Class) 
                    ExportClass(me as Class, pelem);
                if (me is Association)
                    ExportAssociation(me as Association, pelem);
            }
        }

        /// <summary>
        /// Only associations with exactly two ends and no association class are written here, each
        /// end as an ownedEnd of the association element; ExportClass writes the ends of all other
        /// associations inside the class.
        /// </summary>
        private void ExportAssociation(Association association, XElement pelem) {
            if (association.AssociationEnd.Count == 2 && association.Class==null) {
                XElement assocelem = new XElement("packagedElement");
                pelem.Add(assocelem);
                assocelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), association.id));
                assocelem.Add(new XAttribute("name", association.Name));
                assocelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Association"));
                ExportOneAssociationEnd(assocelem, association.AssociationEnd[0]);
                ExportOneAssociationEnd(assocelem, association.AssociationEnd[1]);
            }
        }

        /// <summary>
        /// The element type is uml:AssociationClass when the class has an association. Only typed
        /// attributes and behavioral features are written; an attribute's type is referenced by the
        /// type's Name, not its id.
        /// </summary>
        private void ExportClass(Class aclass, XElement pelem) {
            var classelem = new XElement("packagedElement");
            pelem.Add(classelem);
            classelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), aclass.id));
            classelem.Add(new XAttribute("name", aclass.Name));
            if (aclass.Association != null) {
                classelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:AssociationClass"));
            } else
                classelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Class"));
                foreach (Feature feature in aclass.Feature) {
                XElement felem = null;
                if (feature is Attribute && ((feature as Attribute).Type != null)) {
                    felem = new XElement("ownedAttribute");
                    felem.Add(new XAttribute(XName.Get("type",xmlns_xmi), "uml:Property"));
                    XElement felemtype = new XElement("type");
                    felem.Add(felemtype);
                    felemtype.Add(new XAttribute(XName.Get("idref", xmlns_xmi), (feature as Attribute).Type.Name));
                }else
                    if (feature is BehavioralFeature) {
                    felem = new XElement("ownedOperation");
                    // Each parameter gets the id featureId_parameterName and its type name as a
                    // plain attribute, or an empty string when untyped; a method's return
                    // parameter follows with direction="return".
                    foreach (Parameter parameter in ((feature as BehavioralFeature).Parameter)) {
                        XElement opelem = new XElement("ownedParameter");
                        felem.Add(opelem);
                        opelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), feature.id+"_"+parameter.Name));
                        opelem.Add(new XAttribute("name",parameter.Name));
                        opelem.Add(new XAttribute("type", parameter.Type!=null?parameter.Type.Name :""));
                    }
                    if (feature is Method && (feature as Method).ReturnParameter!=null) {
                        Parameter parameter = (feature as Method).ReturnParameter;
                        XElement opelem = new XElement("ownedParameter");
                        felem.Add(opelem);
                        opelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), feature.id + "_return"));
                        opelem.Add(new XAttribute("name", "return"));
                        opelem.Add(new XAttribute("direction", "return"));
                        opelem.Add(new XAttribute("type", parameter.Type != null ? parameter.Type.Name : ""));
                    }
                }
                // Features that are neither typed attributes nor behavioral features leave felem
                // null and are not written.
                if (felem != null) {
                    classelem.Add(felem);
                    felem.Add(new XAttribute(XName.Get("id", xmlns_xmi), feature.id));
                    felem.Add(new XAttribute("name", feature.Name));
                }
            }
            // Ends of binary associations without an association class are skipped because
            // ExportAssociation already writes them; all other ends are written inside the class.
            foreach (AssociationEnd end in aclass.AssociationEnd) {
                if (end.Association != null && end.Association.AssociationEnd.Count == 2 && end.Association.Class == null)
                    continue;
                ExportOneAssociationEnd(classelem, end);
            }
            // The generalization gets the id classId_super and names the superclass through a
            // general attribute, which FoldoutAllClasses reads as its second form.
            if (aclass.EffectiveSuperClass != null) {
                XElement gelem = new XElement("generalization");
                classelem.Add(gelem);
                gelem.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Generalization"));
                gelem.Add(new XAttribute(XName.Get("id", xmlns_xmi), aclass.id+"_super"));
                gelem.Add(new XAttribute("general", aclass.EffectiveSuperClass.id));
            }
        }

        /// <summary>
        /// Writes nothing unless the end has an association and the other end has a participant.
        /// </summary>
        private void ExportOneAssociationEnd(XElement classelem ,AssociationEnd ae) {
            if ((ae.Association != null)&&(ae.OtherEnd!=null)&&(ae.OtherEnd.Participant!=null)) {
                var assocproperty = new XElement("ownedEnd");
                var assocend = new XElement("memberEnd");
                assocproperty.Add(new XAttribute(XName.Get("id", xmlns_xmi), ae.id));
                // The property the class owns is the other end (named, typed and counted as it).
                assocproperty.Add(new XAttribute("name", ae.OtherEnd.Name ?? ""));
                // The aggregation is written as its enum name in lower case, for example Composite
                // becomes "composite"; None writes no attribute.
                if (ae.Aggregation!=AggregationKind.None)
                    assocproperty.Add(new XAttribute("aggregation",ae.Aggregation.ToString().ToLower()));
                if (ae.Ordering != OrderingKind.Unordered)
                    assocproperty.Add(new XAttribute("isOrdered", "true"));
                // The memberEnd refers to the same id as the ownedEnd it accompanies.
                assocend.Add(new XAttribute(XName.Get("idref", xmlns_xmi), ae.id));

                assocproperty.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:Property"));
                classelem.Add(assocproperty);
                classelem.Add(assocend);

                // DoAssociationEnd finds the association through this attribute, not through the
                // parent element.
                assocproperty.Add(new XAttribute("association", ae.Association.id));

                var assoctype = new XElement("type");
                assocproperty.Add(assoctype);
                // The type refers to the other end's participant by id, which the import resolves
                // through its class dictionary.
                assoctype.Add(new XAttribute(XName.Get("idref", xmlns_xmi), ae.OtherEnd.Participant.id));
                var lower = new XElement("lowerValue");
                var upper = new XElement("upperValue");
                assocproperty.Add(lower);
                assocproperty.Add(upper);
                
                // Bound ids are derived from the end id with "_low" and "_up" suffixes.
                lower.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:LiteralInteger"));
                upper.Add(new XAttribute(XName.Get("type", xmlns_xmi), "uml:LiteralUnlimitedNatural"));
                lower.Add(new XAttribute(XName.Get("id", xmlns_xmi), ae.id + "_low"));
                upper.Add(new XAttribute(XName.Get("id", xmlns_xmi), ae.id + "_up"));
                // Multiplicity "0..*" gives lower 0 and upper "*". A single value such as "1"
                // gives that value as both lower and upper.
                string[] mults = ae.OtherEnd.Multiplicity.Split(new string[] {".."}, StringSplitOptions.RemoveEmptyEntries);
                if (mults.Length > 0) 
                    lower.Add(new XAttribute("value",mults[0]));
                // An empty multiplicity splits to nothing, so neither bound gets a value;
                // DoAssociationEnd then reads it back as "0..*".
                if (mults.Length > 1) 
                    upper.Add(new XAttribute("value", mults[1]));
                else if (mults.Length == 1)
                    upper.Add(new XAttribute("value", mults[0]));
            }
        }
    }
}
