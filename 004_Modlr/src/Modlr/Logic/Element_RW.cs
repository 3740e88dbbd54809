using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Modlr.Logic
{
    /// <summary>
    /// Reads and writes one model element of the BLD format as (ClassName "Name" children…): the
    /// children are the elements it owns (its composite links, as ModelElement.GetOwner follows them
    /// back). Reading makes an element of the class the keyword names in the parent's space, links it
    /// to the parent through its owner link that the parent fits, and reads its children; an element
    /// of a class the model layer lacks is skipped whole.
    /// </summary>
    public class Element_RW
    {
        public void Write(ModelElement element, TWriter w)
        {
            if (element == null)
                return;
            IObject o = element.AsIObject();
            w.WriteStartElement(o.UmlClass.Name);
            w.WriteString(element.Name);
            foreach (IStructuralFeature feature in o.UmlClass.AllStructuralFeatures)
            {
                IAssociationEnd end = feature as IAssociationEnd;
                if (end == null || end.IsDerived || end.Aggregation != AggregationKind.Composite)
                    continue;
                var children = new List<ModelElement>();
                IElement value = o.Properties[feature];
                if (value is IObjectList)
                {
                    foreach (IObject child in (IObjectList)value)
                        children.Add(child.AsObject as ModelElement);
                }
                else if (value.AsObject is ModelElement)
                    children.Add((ModelElement)value.AsObject);
                TElementList.Write(children, w);
            }
            w.WriteEndElement();
        }

        public void CreateAndRead(ModelElement parent, TReader r)
        {
            r.Take(BLDTokenKind.LPAR);
            string className = r.Take(BLDTokenKind.KEYWORD).StringValue;
            IObject parentObject = parent.AsIObject();
            IClass umlClass = EcoServiceHelper.GetTypeSystemService(parentObject.ServiceProvider).TypeSystem.GetClassifierByName(className) as IClass;
            if (umlClass == null || !typeof(ModelElement).IsAssignableFrom(umlClass.ObjectType))
            {
                while (r.CurrentToken.Kind != BLDTokenKind.RPAR)
                {
                    if (r.CurrentToken.Kind == BLDTokenKind.ENDOFFILE)
                        throw new EBoldBLDParseError("Unbalanced parentheses");
                    r.SkipItem();
                }
                r.NextToken();
                return;
            }
            IObject created = EcoServiceHelper.GetObjectFactoryService(parentObject.ServiceProvider).CreateNewObject(umlClass);
            var element = (ModelElement)created.AsObject;
            element.Name = r.Take(BLDTokenKind.QSTRING).StringValue;
            LinkToOwner(created, parentObject);
            while (r.CurrentToken.Kind != BLDTokenKind.RPAR)
            {
                if (r.CurrentToken.Kind == BLDTokenKind.LPAR)
                    TElementList.Read(element, r);
                else if (r.CurrentToken.Kind == BLDTokenKind.ENDOFFILE)
                    throw new EBoldBLDParseError("Unbalanced parentheses");
                else
                    r.SkipItem();
            }
            r.NextToken();
        }

        /// <summary>Sets the element's first owner link (single, the other end composite) whose type the owner is of.</summary>
        static void LinkToOwner(IObject element, IObject owner)
        {
            foreach (IStructuralFeature feature in element.UmlClass.AllStructuralFeatures)
            {
                IAssociationEnd end = feature as IAssociationEnd;
                if (end == null || end.IsDerived || !end.Multiplicity.IsSingle || end.OppositeEnd == null || end.OppositeEnd.Aggregation != AggregationKind.Composite)
                    continue;
                if (owner.UmlClass.ConformsTo(end.Type_))
                {
                    element.Properties[feature].AsObject = owner.AsObject;
                    return;
                }
            }
            throw new EBoldBLDParseError(element.UmlClass.Name + " cannot be owned by " + owner.UmlClass.Name);
        }
    }
}
