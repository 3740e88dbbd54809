/*
 * Defines a child node of a tree definition, which takes one of two forms. The first follows a
 * named structural feature from the parent object, optionally narrowed by an OCL filter. The
 * second jumps to another named root tree. Save writes a "subnode" element with navigation,
 * featureid, filter and callroot attributes, which the base Load reads back to pick the form.
 * CallToOtherRoot hands the walk to EcoTreeDefinition.WalkNamedTree.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Tree
{
    public class EcoTreeSubNodeDefinition : EcoTreeAbstractNodeDefinition
    {
        string _filterexpression = "";
        public string Filter { get { return _filterexpression; }
            set
            {
                _filterexpression = value;
            }
        }
        IStructuralFeature _feature;
        string _navigationproperty = "";
        /// <summary>
        /// Prefers the feature's current name over the stored string, so the stored navigation name
        /// is used only when no feature is set.
        /// </summary>
        public string Navigation { get { if(_feature!=null) return _feature.Name; return _navigationproperty; } }
        bool _callRoot = false;
        string _callRootNodeWithName;

        /// <summary>
        /// Navigation form. The feature may be null, in which case GetIClass returns null and
        /// featureid is saved as empty.
        /// </summary>
        public EcoTreeSubNodeDefinition(string navigationproperty, string filterexpression, IStructuralFeature aFeature)
        {
            _filterexpression = filterexpression;
            _navigationproperty = navigationproperty;
            childNavigations = new System.Collections.ObjectModel.ObservableCollection<EcoTreeSubNodeDefinition>();
            _feature = aFeature;
            _callRoot = false;
        }

        public string Presentation { 
            get
            {
                string text;

                // For example, a call to root "Orders" shows "Call: Orders", and navigation
                // "Items" targeting class Item shows "Items : Item".
                if (_callRoot)
                {
                    return "Call: " + _callRootNodeWithName;
                }
                else
                {
                    text = Navigation;
                    if(GetIClass()!=null) text = text + " : " + GetIClass().Name;
                    return text;
                }
            }
        }

        public override IClass GetIClass()
        {
            // Only association ends yield a target class. Attribute features and call nodes return
            // null, so the base WalkTree skips its class check for them.
            if (_feature is IAssociationEnd)
            {
                return (_feature as IAssociationEnd).Class_;
            }
            return null;
        }

        public override XElement Save()
        {
            XElement xe;
            if (_callRoot)
            {
                // A call node saves an empty navigation, featureid and filter; the non-empty
                // callroot is what Load uses to rebuild it as a call node.
                xe = new XElement("subnode",
                                   new XAttribute("navigation", Navigation),
                                   new XAttribute("featureid", ""),
                                   new XAttribute("filter", ""),
                                   new XAttribute("callroot", _callRootNodeWithName)
                                   );
            }
            else
            {
                string featureId = "";
                if (_feature != null) featureId = _feature.Id;
                xe = new XElement("subnode",
                                   new XAttribute("navigation", Navigation),
                                   new XAttribute("featureid", featureId),
                                   new XAttribute("filter", Filter),
                                   new XAttribute("callroot", "")
                                   );
            }
            // The call-form constructor leaves childNavigations null, hence this check.
            if (childNavigations != null)
            {
                foreach (EcoTreeSubNodeDefinition etnd in childNavigations)
                {
                    xe.Add(etnd.Save());
                }
            }
            return xe;
        }

        // For calling other root
        public EcoTreeSubNodeDefinition(string callRootNodeWithName)
        {
            // Call form: no feature, filter or child collection is set.
            _callRootNodeWithName = callRootNodeWithName;
            _callRoot = true;
        }

        protected override bool Valid(IObject io)
        {
            // Subnodes accept every object here; the class check against GetIClass in the base
            // WalkTree still applies.
            return true;
        }

        internal bool CallToOtherRoot(IObject io, object usercontext, Func<IProperty, object, object> HandleProperty, Func<IObject, object, object> HandleObject, EcoTreeDefinition etd)
        {
            // Returns true only for call nodes. The base WalkTree then skips HandleObject and this
            // object's properties, and the named root walks the same object with the same
            // usercontext instead.
            if (_callRootNodeWithName != null && _callRootNodeWithName != "")
            {
                etd.WalkNamedTree(io, _callRootNodeWithName, usercontext, HandleProperty, HandleObject);
                return true;
            }
            return false;
        }
    }
}
