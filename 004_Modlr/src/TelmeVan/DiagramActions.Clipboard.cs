using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Modlr.Logic;
using Newtonsoft.Json.Linq;

namespace TelmeVan
{
    partial class DiagramActions
    {
        /// <summary>
        /// Builds the JSON object into the class placed at target: a plain value becomes an
        /// attribute (typed from the JSON value; a name the class has is skipped), an object a new
        /// class linked to it by a 0..1 association, an array of objects a new class linked by a
        /// 0..* association (built from its first element). Each new class is placed on the diagram
        /// to the lower right of p, and its own members are built into it the same way.
        /// </summary>
        static void AddAttribAndAssocAndClassesFromClipboardJsonRecurse(IDictionary<string, JToken> json, IObject target, Point p, Diagram diagram)
        {
            Class cls = target.AsObject is PlacedClass ? (target.AsObject as PlacedClass).Class : target.AsObject as Class;
            if (cls == null)
                return;
            var es = GA.Singleton.GetCurrentEcoSpace();
            int placed = 0;
            foreach (KeyValuePair<string, JToken> pair in json)
            {
                JToken value = pair.Value;
                bool many = value is JArray;
                if (many)
                    value = (value as JArray).FirstOrDefault();
                if (value is JObject)
                {
                    var newClass = new Class(es);
                    newClass.Name = ModlrLogic.UniqifyName(es, "Class", pair.Key, "");
                    newClass.Package_ = cls.OwningPackage;
                    var association = new Association(es);
                    association.Package_ = cls.OwningPackage;
                    var toNew = new AssociationEnd(es);
                    toNew.Name = pair.Key;
                    toNew.Multiplicity = many ? "0..*" : "0..1";
                    toNew.IsNavigable = true;
                    toNew.Participant = newClass;
                    toNew.Association = association;
                    var back = new AssociationEnd(es);
                    back.Multiplicity = "0..1";
                    back.IsNavigable = true;
                    back.Participant = cls;
                    back.Association = association;
                    placed++;
                    Point at = new Point(p.X + 250 * placed, p.Y + 150 * placed);
                    PlacedClass pc = ModlrLogic.PlaceClassOnDiagram(es, diagram, newClass, at);
                    AddAttribAndAssocAndClassesFromClipboardJsonRecurse(value as JObject, pc.AsIObject(), at, diagram);
                }
                else if (!cls.Feature.Any(f => f.Name == pair.Key))
                {
                    var attribute = new Eco.ModelLayer.Attribute(es);
                    attribute.Name = pair.Key;
                    attribute.AttributeTypeNullable = TypeNameForJsonValue(many ? null : value);
                    attribute.Owner = cls;
                }
            }
        }

        /// <summary>The attribute type of a JSON value; a string for text, null and arrays of values.</summary>
        static string TypeNameForJsonValue(JToken value)
        {
            switch (value == null ? JTokenType.String : value.Type)
            {
                case JTokenType.Integer: return "System.Int32";
                case JTokenType.Float: return "System.Double";
                case JTokenType.Boolean: return "System.Boolean";
                case JTokenType.Date: return "System.DateTime";
                default: return "System.String";
            }
        }
    }
}
