using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Eco.UmlRt;

namespace Eco.Tree
{
    /// <summary>
    /// Class that holds all the definitions that a tree consists of.
    /// The EcoTreeDefinition should be the datacontext of the treeview.
    /// </summary>
    public class EcoTreeDefinition
    {
    
        private ObservableCollection<EcoTreeRootNodeDefinition> _ecoRootTreeNodeDefinitions = new ObservableCollection<EcoTreeRootNodeDefinition>();

        /// <summary>
        /// All the definitions of allowed root nodes. The same class can be a root node multiple times.
        /// These are defined when loading the definition from a String.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ObservableCollection<EcoTreeRootNodeDefinition> RootNodes { get { return _ecoRootTreeNodeDefinitions; } } 

        /// <summary>
        /// Makes a name that should be unique. Adds one or more number in the end of the name.
        /// </summary>
        /// <param name="aName"></param>
        /// <returns>Returns a name that is not equal to any of the names the currently defined nodes. </returns>
        public string MakeNameUnique(string aName)
        {
            return MakeNameUniqueWithANumber(0, aName);
        }

        private string MakeNameUniqueWithANumber(int num, string aName)
        {
            bool nameExist = false;
            foreach (EcoTreeRootNodeDefinition def in _ecoRootTreeNodeDefinitions)
            {
                // Number zero stands for the bare name, so the first clash yields aName1, then
                // aName2. Example: with "Person" and "Person1" present, one pass bumps num to 2, a
                // second pass finds no clash, and the result is "Person2".
                if ((num == 0 && aName == def.Name) || (aName + num.ToString() == def.Name))
                {
                    // Because the loop goes on after a bump, a later definition can match the new
                    // number in the same pass; the recursion repeats until a pass finds no clash.
                    num++;
                    nameExist = true;                    
                }
            }
            if(nameExist)
                return MakeNameUniqueWithANumber(num, aName);
            else
            {
                if (num > 0)
                    return aName + num.ToString();
                else return aName;
            }
            
        }

        /// <summary>
        /// Deletes the node (and the branch below the node) from the definition.
        /// </summary>
        /// <param name="node"></param>
        public void Delete(EcoTreeAbstractNodeDefinition node)
        {
            foreach (var def in _ecoRootTreeNodeDefinitions)
            {
                // Reference comparison; the loop returns immediately after removal, so the
                // collection is not enumerated after it changes.
                if (node == def)
                {
                    _ecoRootTreeNodeDefinitions.Remove(def);
                    return;
                }
                // Root definitions are matched only at the top level; sub node definitions are
                // searched in every root's branch.
                if (node is EcoTreeSubNodeDefinition)
                {
                    foreach (var subdef in def.SubNodes)
                    {
                        if (node == subdef)
                        {
                            def.SubNodes.Remove(subdef);
                            return;
                        }
                        else
                            subdef.CheckAndDelete(node as EcoTreeSubNodeDefinition);
                    }
                }
            }
        }
        
        /// <summary>
        /// Walks the tree and all subtrees as long as there are elements in the each subtree that represents something will do.
        /// </summary>
        /// <param name="contextstart"></param>
        /// <param name="usercontext"></param>
        public void WalkNamedTree(System.Collections.IEnumerable contextstart, string nameOfTreeToWalk, object usercontext
        , Func<Eco.ObjectRepresentation.IProperty, object, object> HandleProperty
        , Func<Eco.ObjectRepresentation.IObject, object, object> HandleObject)
        {
            Eco.ObjectRepresentation.IObject iobj;
            foreach (object context in contextstart)
            {
                iobj = null;
                // Items that are neither IObject nor IObjectProvider, including nulls, are skipped
                // silently.
                if (context is Eco.ObjectRepresentation.IObject)
                    iobj = context as Eco.ObjectRepresentation.IObject;
                else if(context is Eco.ObjectRepresentation.IObjectProvider)
                   iobj = (context as Eco.ObjectRepresentation.IObjectProvider).AsIObject();
                if(iobj != null)
                   WalkNamedTree(iobj, nameOfTreeToWalk, usercontext,HandleProperty,HandleObject);
            }
             
        }

        /// <summary>
        /// Walks the tree and all subtrees as long as there are elements in the each subtree that represents something will do.
        /// </summary>
        /// <param name="contextstart"></param>
        /// <param name="usercontext"></param>
        public void WalkNamedTree(Eco.ObjectRepresentation.IObject contextstart, string nameOfTreeToWalk, object usercontext
        , Func<Eco.ObjectRepresentation.IProperty, object, object> HandleProperty
        , Func<Eco.ObjectRepresentation.IObject, object, object> HandleObject)
        {
            foreach(var def in _ecoRootTreeNodeDefinitions)
            {
                // Names can repeat, so every root definition with the matching name is walked,
                // each in turn.
                if (def.Name == nameOfTreeToWalk)
                    def.WalkTree(contextstart, usercontext, HandleProperty, HandleObject, this);
            }
        }

        /// <summary>
        /// Loads the node definitions from a string that represents an xmldocument
        /// </summary>
        /// <param name="ts">The type system that determines the classes and methods that allowed.</param>
        /// <param name="xmlDefinition">The definition to load, in the form of a string using XML format</param>
        public void LoadFromString(IEcoTypeSystem ts, string xmlDefinition)
        {
            XDocument xdoc = XDocument.Parse(xmlDefinition);
            Load(ts, xdoc);
        }

        /// <summary>
        /// Loads the node definitions from a xmldocument
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="xdoc"></param>
        public void Load(IEcoTypeSystem ts, XDocument xdoc)
        {
            // Loading replaces all existing definitions; a null document or one with no root
            // leaves the set empty.
            _ecoRootTreeNodeDefinitions.Clear();
            if (xdoc != null && xdoc.Root != null)
            {
                Eco.UmlRt.IClass aClass;
                EcoTreeRootNodeDefinition def; 
                foreach (XElement xel in xdoc.Root.Nodes())
                {
                    // Lookup is by class name first and falls back to classid, so a renamed class
                    // still loads. Each element needs class and name attributes, and classid is
                    // read only when the name lookup fails.
                    aClass = ts.GetClassifierByName(xel.Attribute("class").Value) as Eco.UmlRt.IClass;
                    if (aClass == null)
                    {
                        foreach (Eco.UmlRt.IClass eclass in ts.AllClasses)
                        {
                            if (eclass.Id == xel.Attribute("classid").Value)
                            {
                                aClass = eclass;
                                break;
                            }
                        }
                    }
                    // Entries whose class exists neither by name nor by id are dropped silently,
                    // and the next save loses them.
                    if (aClass != null)
                    {
                        def = new EcoTreeRootNodeDefinition(aClass.Name, xel.Attribute("name").Value, aClass);
                        RootNodes.Add(def);
                        // The definition is added before its branch is loaded, so the sub nodes
                        // can already see it in RootNodes.
                        def.Load(ts, xel);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the node definitions to a string, using the XML format
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            XDocument xdoc = Save();
            return xdoc.ToString();
        }

        /// <summary>
        /// Saves the node definitions to a xmldocument
        /// </summary>
        /// <returns></returns>
        public XDocument Save()
        {
            // The root element is named content, the same as the empty document the editor builds
            // from a blank definition.
            XDocument xdoc = new XDocument(new XElement("content"));
            foreach (var def in _ecoRootTreeNodeDefinitions)
            {
                xdoc.Root.Add(def.Save());
            }
            return xdoc;
        }
    }
}
