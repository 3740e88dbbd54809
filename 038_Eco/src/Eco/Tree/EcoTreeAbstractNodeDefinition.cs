using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Tree
{
    /// <summary>
    /// Base for root and sub node definitions. Each node names a class and holds an ordered list of
    /// sub nodes that say which links to follow from objects of that class.
    /// </summary>
    public abstract class EcoTreeAbstractNodeDefinition
    {
        /// <summary>
        /// Set by each subclass constructor. The call-root constructor leaves it null, so code that
        /// iterates it must check for null first.
        /// </summary>
        protected ObservableCollection<EcoTreeSubNodeDefinition> childNavigations;
        public ObservableCollection<EcoTreeSubNodeDefinition> SubNodes { get { return childNavigations; } }

        public abstract IClass GetIClass();
        public abstract XElement Save();
        protected abstract bool Valid(IObject io);

        /// <summary>
        /// Searches c and then each superclass in turn, so inherited features are found. A match on
        /// name or on a non-empty id is enough, and the first match wins. Returns null if nothing
        /// matches up to the top of the hierarchy.
        /// </summary>
        protected IStructuralFeature LookUpFeatureFromClassNameAndId(IClass c, string name, string id)
        {
            IStructuralFeature foundFeature = null;
            while (c != null && foundFeature == null)
            {
                foreach (IModelElement feature in c.Features)
                {
                    if (feature is IStructuralFeature)
                    {
                        if (feature.Name == name ||
                             (!string.IsNullOrEmpty(id) && (feature as IStructuralFeature).Id == id))
                        {
                            foundFeature = feature as IStructuralFeature;
                            break;
                        }
                    }
                }
                c = c.SuperClass;
            }
            return foundFeature;
        }

        /// <summary>
        /// Loading structure from XML-file
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="xe"></param>
        internal void Load(IEcoTypeSystem ts, XElement xe)
        {
            // Every child element must carry callroot, navigation, featureid and filter
            // attributes. If one is missing, Attribute returns null and .Value throws.
            foreach (XElement xnav in xe.Nodes())
            {
                EcoTreeSubNodeDefinition etn = null;
                string callRootName = xnav.Attribute("callroot").Value;
                // A non-empty callroot makes this a jump to a named root. That entry is not
                // checked against the class model.
                if (callRootName != "")
                {
                    etn = new EcoTreeSubNodeDefinition(callRootName);
                }
                else
                {
                    IStructuralFeature iF = LookUpFeatureFromClassNameAndId(this.GetIClass(), xnav.Attribute("navigation").Value, xnav.Attribute("featureid").Value);
                    // If not found, we have an invalid property
                    if (iF != null)
                    {
                        etn = new EcoTreeSubNodeDefinition(iF.Name, xnav.Attribute("filter").Value, iF);
                    }
                }
                if (etn != null)
                {
                    // The node is added before it loads, so its children attach to a node that is
                    // already in the tree.
                    childNavigations.Add(etn);
                    etn.Load(ts, xnav);
                }
            }
        }

        /// <summary>
        ///  Walks the tree structure downwards in EcoTree definition and handle properties and objects.
        /// 
        /// When a subtree is walked, a usercontext-value is set. This can be a direct
        /// reference to the XmlElement, but if more complex structure, can be user defined objects.
        /// 
        /// Between levels, the user entity is transferred between functions.
        /// E.g.:
        /// 
        ///                                    (HandleProperty)
        ///                           (HandleObject) b.Att1          (HandleProperty)
        ///   (HandleObject)    a.Att1      (HandleProperty)              (HandleObject)      
        ///        a         -------------------------------------->    b   -------------> c.Att1
        ///                                                              |            
        ///                                                              |  r1   (HandleObject)
        ///                                                                -------------------> c
        ///                                                              
        ///                                                              (Att1 is in Parent)
        /// </summary>
        /// <param name="io">The pointer to a Eco element</param>
        /// <param name="usercontext">User entity to pass through</param>
        /// <param name="HandleProperty">A call back method handling each property</param>
        /// <param name="HandleObject">A call back method handling objects, including the containing object in Eco Model.</param>
        internal void WalkTree(IObject io, object usercontext, Func<IProperty, object, object> HandleProperty, Func<IObject, object, object> HandleObject, EcoTreeDefinition etd)
        {
            // Null instances have a null AsObject. They end the walk quietly.
            if (io.AsObject == null) return;
            IClass cls = GetIClass();
            // Sub nodes whose feature is not an association end have no class. They accept any
            // object.
            if (cls != null)
            {
                if (io.UmlClass != cls && !io.UmlClass.IsA(cls))
                {
                    return;
                }
            }
            // On subnodes, we might not only have a navigation, but a complete jump from one tree root to another
            bool calledAnotherRoot = false;
            // Every call-root sub node is run, not just the first. Handling of this object is then
            // left to the root it calls.
            foreach (EcoTreeSubNodeDefinition etnd in childNavigations)
            {
                EcoTreeSubNodeDefinition etsnd = etnd;
                if (etsnd.CallToOtherRoot(io, usercontext, HandleProperty, HandleObject, etd))
                {
                    calledAnotherRoot = true;
                }
            }
            // If call was another root, we don't need to search any further
            if (calledAnotherRoot) return;

            // The value returned here becomes the context for this object's attributes and for
            // every link below it.
            usercontext = HandleObject(io, usercontext);
            if (Valid(io))
            {
                // Check attributes
                for (int i = 0; i < io.Properties.Count; i++)
                {
                    if (io.Properties[i].StructuralFeature.FeatureType == FeatureType.Attribute)
                    {
                        HandleProperty(io.Properties[i], usercontext);
                    }
                }
                // Only reached for nodes with a null list. A call-root sub node never gets here,
                // because its call returns first.
                if (childNavigations == null) return;
                IOclService ocs = io.ServiceProvider.GetEcoService<IOclService>();
                // Check subnodes
                foreach (EcoTreeSubNodeDefinition etnd in childNavigations)
                {
                    EcoTreeSubNodeDefinition etsnd = etnd;
                    for (int i = 0; i < io.Properties.Count; i++)
                    {
                        // A sub node matches a link by name. If several link properties share the
                        // name, each one is walked.
                        if (io.Properties[i].StructuralFeature.FeatureType == FeatureType.AssociationEnd && io.Properties[i].StructuralFeature.Name == etsnd.Navigation)   // Links only
                        {
                            // Objects reached over this link are walked in the context returned
                            // for the link. For example, AttributesToXElements returns a new
                            // "link" element that they go under.
                            object newUserContext = HandleProperty(io.Properties[i], usercontext);
                            if (etsnd.Filter != "")
                            {
                                // The filter is OCL evaluated on the link property itself. The
                                // result is cast as a list, so it needs to evaluate to one.
                                IObjectList objList = ocs.Evaluate(io.Properties[i], etsnd.Filter, null) as IObjectList;
                                foreach (IObjectInstance toIo in objList)
                                {
                                    etsnd.WalkTree(toIo, newUserContext, HandleProperty, HandleObject, etd);
                                }
                            }
                            else
                            {
                                if (io.Properties[i].ContentType == ContentType.ObjectReference)
                                {
                                    IObjectInstance toIo = (io.Properties[i] as IObjectReference).ObjectInstance;
                                    // Empty single references are skipped, so no object is handled
                                    // for them.
                                    if (toIo != null && !toIo.IsNullInstance)
                                        etsnd.WalkTree(toIo, newUserContext, HandleProperty, HandleObject, etd);
                                }
                                else if (io.Properties[i].ContentType == ContentType.ObjectList)
                                {
                                    IObjectList toList = io.Properties[i] as IObjectList;
                                    foreach (IObjectInstance toIo in toList)
                                    {
                                        etsnd.WalkTree(toIo, newUserContext, HandleProperty, HandleObject, etd);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If this is the node we search for, remove it, otherwise continue search
        /// </summary>
        /// <param name="node"></param>
        internal void CheckAndDelete(EcoTreeSubNodeDefinition node)
        {
            // Searches the subtree depth first and removes only the first occurrence. Returning
            // right after Remove keeps the foreach from continuing over the changed collection.
            if (childNavigations == null) return;

            foreach (EcoTreeSubNodeDefinition etnd in childNavigations)
            {
                if (etnd == node)
                {
                    childNavigations.Remove(etnd);
                    return;
                }
                etnd.CheckAndDelete(node);
            }
        }
    }
}
