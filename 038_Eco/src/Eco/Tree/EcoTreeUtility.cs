using System;
using System.Xml.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Tree
{
    public class EcoTreeUtility
    {
        /// <summary>
        /// Add node and attributes to usercontext element structure (XML Element)
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="usercontext"></param>
        public static object AttributesToXElements(IProperty prop, object usercontext)
        {
            if (prop.StructuralFeature.FeatureType == FeatureType.AssociationEnd)
            {   // A navigation CAN also be used as an attribute
                XElement xa;
                xa = new XElement("link",
                    new XAttribute("name", prop.StructuralFeature.Name));
                (usercontext as XElement).Add(xa);
                return xa;
            }
            else
            {
                if (prop.StructuralFeature.FeatureType == FeatureType.Attribute)
                {
                    (usercontext as XElement).Add(new XElement("attribute",
                        new XAttribute("name", prop.StructuralFeature.Name),
                        new XText(Convert.ToString(prop.AsObject))));
                }
            }
            return usercontext;
        }

        /// <summary>
        /// Writes an XElement to userstruct
        /// </summary>
        /// <param name="io"></param>
        /// <param name="usercontext"></param>
        /// <returns></returns>
        public static object ObjectToXElementWithIndentation(IObject io, object usercontext)
        {
            XElement xo = new XElement("object");
            (usercontext as XElement).Add(xo);
            xo.Add(new XAttribute("type", io.UmlClass.Name));

            return xo;
        }
    }
}
