/*
 * Saves one Span as XML. Before writing, it cleans out columns whose placing-container parent was
 * removed and stores the current column order into the PC indexes. This is done for the span and
 * for each nesting that has a placing container; SpanXmlReader later sorts by those indexes. The
 * save therefore changes the model. When IncludeModelIndependantTypeInfoForDesign is set, each
 * column also gets a "ModelIndependantDesign" attribute describing its result type.
 */
using System;
using System.IO;
using Eco.UmlRt;
using Eco.ModelLayer;
using System.Xml;
using Eco.Support;
using Eco.ObjectRepresentation;
using TelmeVan;
using Eco.ObjectImplementation;
using Eco.Services;

namespace Modlr.Logic
{
    public class SpanXmlWriter : PackageXmlWriter
    {
        public SpanXmlWriter() { }

        /// <summary>
        /// When true, OpportunityToAddAttribute writes the extra type attribute on each column that
        /// has result-type info.
        /// </summary>
        public bool IncludeModelIndependantTypeInfoForDesign {get; set;}

        /// <summary>Asks for every attribute value, defaults too (the writer writes them all).</summary>
        public bool IncludeAllEvenDefaultValues { get; set; }

        public void WriteSpan(Span sp, TextWriter w)
        {
            CommonWrite(w, delegate(XmlWriter xw)
            {
                // The cleanup and index update happen inside the write delegate, before any XML is
                // produced, so the written indexes match the cleaned column order.
                if (sp.PlacingContainer != null)
                {
                    sp.CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved();
                    sp.PlacingContainer.UpdatePCIndexFromColumnOrderRecurse();
                }
                foreach (Nesting n in sp.Nesting)
                {
                    if (n.PlacingContainer != null)
                    {
                        n.CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved();
                        n.PlacingContainer.UpdatePCIndexFromColumnOrderRecurse();
                    }
                }
                xw.WriteStartDocument();
                WriteElement(sp.AsIObject(), xw);
                xw.WriteEndDocument();
            });
        }

        /// <summary>
        /// Called by the base writer for each element. Only a Column whose
        /// VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is set gets the extra attribute.
        /// </summary>
        protected override void OpportunityToAddAttribute(IObject element, XmlWriter xw)
        {
            if (IncludeModelIndependantTypeInfoForDesign)
            {
                if (element.AsObject is Column)
                {
                    //If we requested that columns write the model independant types to help the filtering/simulator to work we do that here..
                    IClassifier res = (element.AsObject as Column).VeryTemporaryInfoAboutResultTypeFromLastErrorCheck;
                    if (res!=null)
                    {
                        string behandle = "";
                        // For a primitive the attribute is the CLR type name with nullable
                        // stripped; a primitive backed by int gives "Int32". Collections give
                        // "*Collection", classes and types both give "*Class", and tuples give
                        // "String". A primitive without ObjectType, or any other kind, matches no
                        // branch and writes an empty value.
                        if (res.ClassifierType == ClassifierType.Primitive && res.ObjectType != null)
                            behandle = TypeSupport.StripNullable(res.ObjectType).Name;
                        else if (res.ClassifierType == ClassifierType.Collection)
                            behandle = "*Collection";
                        else if (res.ClassifierType == ClassifierType.Class)
                            behandle = "*Class";
                        else if (res.ClassifierType == ClassifierType.Tuple)
                            behandle = typeof(string).Name;
                        else if (res.ClassifierType == ClassifierType.Type)
                            behandle = "*Class";

                        xw.WriteAttributeString("ModelIndependantDesign", behandle);
                    }
                }
                else
                if (element.AsObject is PlacingContainer)
                {
                }
            }
        }
    }
}
