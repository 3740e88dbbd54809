/*
 * Imports an XMI document from the stream into the model space in two passes. The first pass
 * (ImportXMI, then the recursive ImportPackage) walks the package tree and creates packages,
 * classes, associations and enumerations in the current package. It also records the XML element
 * for each classifier, and each created object, in dictionaries keyed by xmi:id. The second pass
 * (FoldoutAllClasses, FoldoutAllAssociations) uses those dictionaries to resolve superclasses,
 * attribute types and association ends, so every id must be registered before it runs.
 * Associations left with fewer than two ends are then deleted, and attribute types are rewritten
 * through the registered type names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.UmlRt;
using static Eco.UmlRt.UmlTaggedValues;
using Attribute = Eco.ModelLayer.Attribute;
using VisibilityKind = Eco.ModelLayer.VisibilityKind;

namespace Eco.Modlr.ModelEditor.Logic {
    public partial class XMIExpImp {
        /// <summary>
        /// Package xmi:id to its element; ImportPackage creates a Package only the first time an id
        /// appears here.
        /// </summary>
        private Dictionary<string, XElement> _packageXElement;
        /// <summary>
        /// Class xmi:id to its element; FoldoutAllClasses iterates this in the second pass.
        /// </summary>
        private Dictionary<string, XElement> _classXElement;
        /// <summary>
        /// Association xmi:id to its element, including association classes, whose own element is
        /// stored under the class id; FoldoutAllAssociations reads the ownedEnd children from
        /// these.
        /// </summary>
        private Dictionary<string, XElement> _assocXElement;
        /// <summary>
        /// Ids of primitive, data and enumeration types already seen, so each type id is registered
        /// in _primitive only once.
        /// </summary>
        private Dictionary<string, XElement> _primitiveXElement;
        private Dictionary<string, Package> _package;
        /// <summary>
        /// Lookup target for generalization, property type and association-end type ids.
        /// </summary>
        private Dictionary<string, Class> _class;
        /// <summary>
        /// Association classes keyed by the same id as their entry in _assoc, so DoAssociationEnd
        /// can attach the association to its class.
        /// </summary>
        private Dictionary<string, Class> _associationClass;
        private Dictionary<string, Eco.ModelLayer.Association> _assoc;
        /// <summary>
        /// Type id to type name, plus the last underscore-separated segment of each id when that
        /// key is still free; used to name attribute types.
        /// </summary>
        private Dictionary<string, string> _primitive;
        /// <summary>
        /// Package that newly created classes, associations and enumerations are placed in;
        /// ImportPackage sets it and restores it after a nested package.
        /// </summary>
        private Package _currpackage;

        /// <summary>
        /// Reads the whole stream; a missing root, or a root that is not an XMI element in either
        /// known namespace, imports nothing.
        /// </summary>
        public void ImportXMI() {
            var doc = XDocument.Load(_stream);
            if (doc.Root != null) {
                if (doc.Root.Name == XName.Get("XMI", xmlns_xmi)) {
                    //Ok, do nothing
                } else if (doc.Root.Name == XName.Get("XMI", "http://schema.omg.org/spec/XMI/2.1")) {
                    // Switching the public namespace fields makes every later XName lookup on this
                    // instance, including ExportXMI, use the XMI 2.1 and UML 2.1 URIs.
                    xmlns_xmi = "http://schema.omg.org/spec/XMI/2.1";
                    xmlns_uml = "http://schema.omg.org/spec/UML/2.1";
                } else
                    return;

                // The dictionaries are rebuilt on every import, so ids from an earlier import on
                // this instance are not matched.
                _packageXElement = new Dictionary<string, XElement>();
                _classXElement = new Dictionary<string, XElement>();
                _assocXElement = new Dictionary<string, XElement>();
                _primitiveXElement = new Dictionary<string, XElement>();
                _package = new Dictionary<string, Package>();
                _class = new Dictionary<string, Class>();
                _associationClass = new Dictionary<string, Class>();
                _assoc = new Dictionary<string, Eco.ModelLayer.Association>();
                _primitive = new Dictionary<string, string>();
                // Packages are taken first as uml:Package children of the root; if there are none,
                // the unqualified packagedElement children of uml:Model are used, the layout
                // ExportXMI writes.
                IEnumerable<XElement> packageselems = doc.Root.Elements(XName.Get("Package", xmlns_uml));
                if (packageselems.Count() == 0) {
                    var umlmodel = doc.Root.Element(XName.Get("Model", xmlns_uml));
                    if (umlmodel != null) {
                        packageselems = umlmodel.Elements("packagedElement");
                    }
                }
                // Only elements that have a name attribute are imported as packages.
                foreach (XElement p in packageselems) {
                    var pname = p.Attribute("name");
                    var pid = p.Attribute(XName.Get("id", xmlns_xmi));
                    if (pname != null)
                        ImportPackage(pname, pid, p);
                }
                // The order matters: classes and associations must all exist before superclasses
                // and ends are resolved, the clean-up needs the ends in place, and the type
                // rewrite needs the attributes FoldoutAllClasses created.
                FoldoutAllClasses();
                FoldoutAllAssociations();
                CleanUpIncompleteAssociations();
                SearchAttributeTypesAndReplaceWithTypesAndEnumsDefinedInFile();
            }
        }

		/// <summary>
		/// Goes over every Attribute in the space, not only the imported ones, and replaces a type
		/// text that equals a _primitive key with the registered name. Example: if a type with id
		/// "types_7" is named "Money", the key "7" maps to "Money". A property typed by the unknown
		/// id "other_7" first gets "7" in FoldoutAllClasses, and this pass turns it into "Money".
		/// </summary>
		private void SearchAttributeTypesAndReplaceWithTypesAndEnumsDefinedInFile() {
			IList<Attribute> attrs = _es.Ocl.Evaluate("Attribute.allinstances").GetAsIList<Attribute>();
			foreach (Attribute attribute in attrs) {
				string foundType;
				if (_primitive.TryGetValue(attribute.AttributeType, out foundType))
					attribute.AttributeTypeNullable = foundType;
			}
		}

        /// <summary>
        /// Deletes associations that ended up with fewer than two ends, for example because an
        /// end's type was not a known class. For each remaining binary association whose two ends
        /// both report EffectiveEmbedded, it sets the first end's Embed tagged value to "False";
        /// the second end is left as it was.
        /// </summary>
        private void CleanUpIncompleteAssociations() {
            _es.ActionLanguage.Execute("Association.allinstances->select(a|a.AssociationEnd->size<2)->collect(a|a.Delete)");
            IList<Eco.ModelLayer.Association> assocs = _es.Ocl.Evaluate("Association.allinstances").GetAsIList<Eco.ModelLayer.Association>();
            foreach (Eco.ModelLayer.Association association in assocs) {
                if (association.AssociationEnd.Count == 2)
                    if (association.AssociationEnd[0].EffectiveEmbedded &&
                        association.AssociationEnd[1].EffectiveEmbedded) {
                        association.AssociationEnd[0].SetTaggedValue(EcoTaggedValues.Embed.Tag, "False");
                    }
            }
            
        }

        /// <summary>
        /// Ends are created only for associations whose element has exactly two ownedEnd children;
        /// any other association gets none and is later removed by CleanUpIncompleteAssociations.
        /// </summary>
        private void FoldoutAllAssociations() {
            foreach (KeyValuePair<string, XElement> kvp in _assocXElement) {
                var assocendelems = kvp.Value.Elements("ownedEnd");
                if (assocendelems.Count()==2) {
                    DoAssociationEnd(assocendelems.First());
                    DoAssociationEnd(assocendelems.Last());
                }
            }
        }

        /// <summary>
        /// Builds one AssociationEnd from an ownedEnd element. Its association is found through the
        /// element's own "association" attribute rather than its parent, and its participant
        /// through the type's xmi:idref. If either id is unknown, nothing is added.
        /// </summary>
        private void DoAssociationEnd(XElement xElement) {
            var aname = xElement.Attribute("association");
            var aendname = xElement.Attribute("name");
            if (aname != null) {
                if (_assoc.ContainsKey(aname.Value)) {
                    var association = _assoc[aname.Value];
                    var aggr = xElement.Attribute("aggregation");
                    var type = xElement.Element("type");
                    var lower = xElement.Element("lowerValue");
                    var upper = xElement.Element("upperValue");
                    if (type != null) {
                        var refid = type.Attribute(XName.Get("idref", xmlns_xmi));
                        if (refid != null) {
                            if (_class.ContainsKey(refid.Value)) {
                                var aend = new AssociationEnd(_es);
                                aend.IsNavigable = true;
                                // A missing lower value defaults to "0" and a missing upper value
                                // to "*"; an upper value of "-1" also means "*".
                                var lv="0";
                                if (lower != null && lower.Attribute("value")!=null)
                                    lv = lower.Attribute("value").Value;
                                var uv = "*";
                                if (upper!=null && upper.Attribute("value")!=null)
                                    uv=upper.Attribute("value").Value;
                                if (uv == "-1")
                                    uv = "*";
                                // Example: lower "1" with no upper gives "1..*"; lower "1" and
                                // upper "1" gives "1..1", which is shortened to "1".
                                aend.Multiplicity = lv + ".." + uv;
                                if (aend.Multiplicity == "1..1") aend.Multiplicity = "1";
                                if (aendname!=null)
                                    aend.Name = aendname.Value;

                                // "composite" maps to Composite and "shared" to Aggregate; any
                                // other aggregation value leaves the default.
                                if (aggr!=null) {
                                    if (aggr.Value=="composite")
                                        aend.Aggregation=AggregationKind.Composite;
                                    if (aggr.Value=="shared")
                                        aend.Aggregation=AggregationKind.Aggregate;
                                }
                                association.AssociationEnd.Add(aend);
                                aend.Participant = _class[refid.Value];
                                aend.Package_ = aend.Package_;
                                // For an association class, this links the class to the
                                // association; it runs for each of the two ends and sets the same
                                // value.
                                if (_associationClass.ContainsKey(aname.Value)) {
                                    _associationClass[aname.Value].Association = association;
                                }
                                aend.Visibility = CheckVisibility(xElement);

                                // Only the exact text "true" makes the end ordered.
                                var attrordered = xElement.Attribute("isOrdered");
                                if (attrordered!=null && attrordered.Value=="true")
                                    aend.Ordering=OrderingKind.Ordered;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A repeated package id creates nothing and leaves _currpackage unchanged, so that
        /// element's children go into whichever package is current.
        /// </summary>
        private void ImportPackage(XAttribute pname, XAttribute pid, XElement p) {
            if (!_packageXElement.ContainsKey(pid.Value)) {
                _packageXElement.Add(pid.Value, p);
                _currpackage = new Package(_es) {Name = pname.Value};
                _package.Add(pid.Value, _currpackage);
            }
            
            IEnumerable<XElement> classelems = p.Elements("packagedElement");
            foreach (XElement pe in classelems) {
                var type = pe.Attribute(XName.Get("type", xmlns_xmi));
                var cname = pe.Attribute("name");
                var cid = pe.Attribute(XName.Get("id", xmlns_xmi));
                // An element needs both xmi:type and xmi:id; without a name, classes, types and
                // packages are skipped, but associations are still imported because their name is
                // optional.
                if (type!=null && cid!=null) {
                    if (type.Value == "uml:Class" && cname!=null)
                        ImportClass(cname, cid, pe,false);
                    if (type.Value == "uml:AssociationClass" && cname!=null)
                        ImportClass(cname, cid, pe,true);
                    else if (type.Value == "uml:Association")
                        ImportAssociation(cname, cid, pe);
                    else if (type.Value == "uml:PrimitiveType" && cname!=null)
                        ImportPrimitiveType(cname, cid, pe);
                    else if (type.Value == "uml:DataType" && cname!=null)
                        ImportDataType(cname, cid, pe);
                    else if (type.Value == "uml:Enumeration" && cname != null)
                        ImportEnumType(cname, cid, pe);
                    else if (type.Value == "uml:Package" && cname != null) {
                        // Saves the enclosing package, imports the nested one (which sets
                        // _currpackage), then makes the enclosing package its owner and makes it
                        // current again for the remaining siblings.
                        var tmpPackage = _currpackage;
                        ImportPackage(cname, cid, pe);
                        if (_currpackage != null && tmpPackage != null) {
                            _currpackage.Package_ = tmpPackage;
                            _currpackage = tmpPackage;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Data types are not created as model classes; only their names are registered for typing
        /// attributes.
        /// </summary>
        private void ImportDataType(XAttribute name, XAttribute id, XElement pe) {
            if (!_primitiveXElement.ContainsKey(id.Value)) {
                HandleStuffThatMayBeUsedAsTypesOnAttributes(name, id, pe);
            }
        }

        /// <summary>
        /// Registers a type under its full id and under the last underscore-separated segment of
        /// the id, if that key is not yet taken, so the first type with a given segment wins.
        /// Example: id "pkg_Money" named "Money" is stored under "pkg_Money" and "Money".
        /// </summary>
        private void HandleStuffThatMayBeUsedAsTypesOnAttributes(XAttribute name, XAttribute id, XElement pe) {
            _primitiveXElement.Add(id.Value, pe);
            _primitive.Add(id.Value, name.Value);
            string[] sfx = id.Value.Split('_');
            if (sfx.Count() > 1 && !_primitive.ContainsKey(sfx[sfx.Count() - 1]))
                _primitive.Add(sfx[sfx.Count() - 1], name.Value);
        }

        /// <summary>
        /// Registers the enumeration as an attribute type and, when it has ownedLiteral children,
        /// also creates an Enumeration in the current package with one EnumValue per literal, in
        /// document order.
        /// </summary>
        private void ImportEnumType(XAttribute name, XAttribute id, XElement pe) {
            if (!_primitiveXElement.ContainsKey(id.Value)) {
                HandleStuffThatMayBeUsedAsTypesOnAttributes(name, id, pe);

                //Get the actual enum values
                var ordlits = pe.Elements("ownedLiteral");
                // An enumeration without literals is only registered as a type name.
                if (ordlits.Count()>0) {
                    var ecoenum= new Eco.ModelLayer.Enumeration(_es);
                    ecoenum.Package_ = _currpackage;
                    ecoenum.Name = name.Value;
                    foreach (var ordlit in ordlits) {
                        string enumname = ordlit.Attribute("name").Value;
                        var enumval=new EnumValue(_es);
                        enumval.Name = enumname;
                        ecoenum.EnumValues.Add(enumval);
                    }
                }
            }
        }

        /// <summary>
        /// Primitive types, like data types, only register a type name.
        /// </summary>
        private void ImportPrimitiveType(XAttribute name, XAttribute id, XElement pe) {
            if (!_primitiveXElement.ContainsKey(id.Value)) {
                HandleStuffThatMayBeUsedAsTypesOnAttributes(name, id, pe);
            }
        }

        /// <summary>
        /// The first element with a given id wins; the association is created in the current
        /// package, and its name is optional.
        /// </summary>
        private void ImportAssociation(XAttribute name, XAttribute id, XElement pe) {
            if (!_assocXElement.ContainsKey(id.Value)) {
                _assocXElement.Add(id.Value, pe);
                var association = new Eco.ModelLayer.Association(_es) {Package_ = _currpackage};
                if (name!=null)
                    association.Name = name.Value;
                _assoc.Add(id.Value, association);
            }
        }

        /// <summary>
        /// Creates the class in the current package and takes its code comment from the element's
        /// documentation. An association class is also registered as an association under the same
        /// id and element, so its ownedEnd children become ends and DoAssociationEnd links them to
        /// the class.
        /// </summary>
        private void ImportClass(XAttribute cname, XAttribute cid, XElement classpe, bool isAssociationClass) {
            if (!_classXElement.ContainsKey(cid.Value)) {
                _classXElement.Add(cid.Value, classpe);
                var amayberenamedclass = new Class(_es) {Package_ = _currpackage, Name = cname.Value};
                _class.Add(cid.Value, amayberenamedclass);
                amayberenamedclass.CodeComment = TryAndExtractDoc(classpe);
                if (isAssociationClass) {
                    _associationClass.Add(cid.Value, amayberenamedclass);
                    if (!_assocXElement.ContainsKey(cid.Value)) {
                        ImportAssociation(cname, cid, classpe);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the documentation attribute of the first "properties" child that has one, or an
        /// empty string when there is none.
        /// </summary>
        private string TryAndExtractDoc (XElement someelem) {
            var properties=someelem.Elements("properties");
            foreach (var prop in properties) {
                var doc = prop.Attribute("documentation");
                if (doc!=null)
                    return doc.Value;
            }
            return "";
        }

        /// <summary>
        /// Second pass over every class element. It resolves the superclass, then turns each
        /// uml:Property ownedAttribute into an Attribute, unless the property is typed by a class
        /// or belongs to a known association.
        /// </summary>
        private void FoldoutAllClasses() {
            foreach (KeyValuePair<string, XElement> kvp in _classXElement) {
                var myclass = _class[kvp.Key];
                // Only the first generalization is read. Its superclass id comes from a nested
                // general element's xmi:idref or, failing that, from a general attribute, which is
                // the form ExportXMI writes. Unknown ids leave the superclass unset.
                var general = kvp.Value.Element("generalization");
                if (general != null) {
                    var superclass = general.Element("general");
                    if (superclass != null) {
                        var idref = superclass.Attribute(XName.Get("idref",xmlns_xmi));
                        if (idref!=null && _class.ContainsKey(idref.Value)) {
                            var realtesuperclass = _class[idref.Value];
                            myclass.Superclass = realtesuperclass;
                        }
                    }else {
                        var superclassidref = general.Attribute("general");
                        if (superclassidref!=null && _class.ContainsKey(superclassidref.Value)) {
                            var realtesuperclass = _class[superclassidref.Value];
                            myclass.Superclass = realtesuperclass;
                        }
                    }
                }
                foreach (XElement ownedattr in kvp.Value.Elements("ownedAttribute")) {
                    var type = ownedattr.Attribute(XName.Get("type", xmlns_xmi));
                    var fname = ownedattr.Attribute("name");
                    var fid = ownedattr.Attribute(XName.Get("id", xmlns_xmi));
                    if (type!=null && fid!=null) {
                        if (type.Value == "uml:Property") {
                            var mytype = "";
                            var skip = false;
                            Eco.ModelLayer.Association skipAssoc = null;

                            var typeelem = ownedattr.Element("type");
                            var associationelem = ownedattr.Element("association");

                            // The fragment after the first '#' of an href names the type, for
                            // example "...#String" gives "String".
                            var href = (typeelem != null ? typeelem.Attribute("href") : null);
                            if (href != null && href.Value != null) {
                                var i = href.Value.Split(new char[] {'#'});
                                if (i.Length > 1) {
                                    mytype = i[1];
                                }
                            }

                            // An xmi:idref, when present, overrides the href. A registered type
                            // gives its name and a known class marks the property as a reference
                            // rather than an attribute. An id starting with "EAJava_" loses that
                            // prefix ("EAJava_int" gives "int"), and any other id with underscores
                            // keeps its last segment ("a_b_String" gives "String").
                            var idref = (typeelem != null ? typeelem.Attribute(XName.Get("idref", xmlns_xmi)) : null);
                            if (idref != null && idref.Value != null) {
                                if (_primitive.ContainsKey(idref.Value)) {
                                    mytype = _primitive[idref.Value];
                                }else if (_class.ContainsKey(idref.Value)) {
                                    skip = true; //not an attribute, since the type is a class
                                    skipAssoc = null;
                                } else if (idref.Value.StartsWith("EAJava_")) {
                                    mytype = idref.Value.Replace("EAJava_", "");
                                } else if (idref.Value.Contains("_")) {
                                    var parts = idref.Value.Split('_');
                                    if (parts.Length > 0) mytype = parts[parts.Length - 1];
                                }
                            }

                            // A property whose association idref names an imported association is
                            // an association end, so it is not turned into an attribute.
                            if (associationelem != null) {
                                idref = associationelem.Attribute(XName.Get("idref", xmlns_xmi));
                                if (idref != null && idref.Value != null ) {
                                    if ( _assoc.ContainsKey(idref.Value)) {
                                        skip = true;   //this is an attribute that is a part of an association
                                        skipAssoc = _assoc[idref.Value];
                                    }
                                }
                            }

                            if (!skip) {
                                var owner = myclass;
                                // A property without a name gets an Attribute that is deleted
                                // straight away, so nameless properties add nothing to the class.
                                Eco.ModelLayer.Attribute newAttribute = new Eco.ModelLayer.Attribute(_es);
                                if (fname != null) {
                                    newAttribute.Name = fname.Value;
                                    owner.Feature.Add(newAttribute);
                                    newAttribute.AttributeTypeNullable = mytype;
                                    newAttribute.Visibility = CheckVisibility(ownedattr);
                                    // isDerived="true" becomes the Derived tagged value.
                                    var derattr = ownedattr.Attribute("isDerived");
                                    if (derattr != null && derattr.Value == "true")
                                        newAttribute.SetTaggedValue(Derived.Tag,"true");
                                } else
                                    newAttribute.AsIObject().Delete();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches the exact lowercase values public, private, protected and package; a missing or
        /// any other value gives Public.
        /// </summary>
        private static VisibilityKind CheckVisibility(XElement oa) {
            var vat = oa.Attribute("visibility");
            if (vat != null && vat.Value != null) {
                if (vat.Value == "public") return VisibilityKind.Public;
                if (vat.Value == "private") return VisibilityKind.Private;
                if (vat.Value == "protected") return VisibilityKind.Protected;
                if (vat.Value == "package") return VisibilityKind.Package;
            }
            return VisibilityKind.Public;
        }
    }
}
