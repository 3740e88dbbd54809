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

        /// <summary>
        /// A class as the JSON that AddAttribAndAssocAndClassesFromClipboardJsonRecurse builds from: each
        /// attribute a value of its type, each navigable association end an object (0..1) or an array of
        /// one object (many) of the class at its other end, built the same way; a class met again is empty.
        /// </summary>
        internal static JObject ClassAsClipboardJson(Class cls, HashSet<Class> visited = null)
        {
            visited = visited ?? new HashSet<Class>();
            var json = new JObject();
            if (!visited.Add(cls))
                return json;
            foreach (var attribute in cls.Feature.OfType<Eco.ModelLayer.Attribute>())
                json[attribute.Name] = JsonValueForTypeName(attribute.AttributeTypeNullable ?? attribute.AttributeType);
            foreach (AssociationEnd own in cls.AssociationEnd)
            {
                AssociationEnd end = own.OtherEnd;
                if (end == null || !end.IsNavigable || end.Participant == null || json[end.EffectiveName] != null)
                    continue;
                JObject other = ClassAsClipboardJson(end.Participant, visited);
                json[end.EffectiveName] = end.Multiplicity != null && (end.Multiplicity.EndsWith("*") || end.Multiplicity.EndsWith("n")) ? new JArray(other) : other;
            }
            return json;
        }

        /// <summary>The JSON clipboard text built into the placed class target (as the action from the clipboard does).</summary>
        internal static void AddFromClipboardJson(string text, PlacedClass target, Point p, Diagram diagram)
        {
            if (Newtonsoft.Json.JsonConvert.DeserializeObject(text) is JObject json)
                AddAttribAndAssocAndClassesFromClipboardJsonRecurse(json, target.AsIObject(), p, diagram);
        }

        /// <summary>A JSON value that TypeNameForJsonValue reads back as the attribute type.</summary>
        static JToken JsonValueForTypeName(string typeName)
        {
            switch ((typeName ?? "").Replace("System.", "").TrimEnd('?'))
            {
                case "Int16": case "Int32": case "Int64": case "Integer": case "Byte": return 0;
                case "Double": case "Single": case "Decimal": case "Float": case "Currency": return 0.5;
                case "Boolean": return false;
                case "DateTime": return new System.DateTime(2000, 1, 1);
                default: return "";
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
