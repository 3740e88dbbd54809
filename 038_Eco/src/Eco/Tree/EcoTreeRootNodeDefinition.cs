/*
 * Defines the root of a tree definition: a display name, a class name used to filter objects, and
 * an optional model class that the base walk checks objects against. Save writes a "rootnode"
 * element holding these values and appends each subnode's own element beneath it. Valid gates
 * whether an object's attributes and subnodes are visited.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System.Xml.Linq;

namespace Eco.Tree
{
    public class EcoTreeRootNodeDefinition : EcoTreeAbstractNodeDefinition
    {
        string _validForClass;
        public string ValidForClass {
            get
            {
                return _validForClass;
            }
        }

        string _nameOfNode;
        public string Name { get { return _nameOfNode;}}

        IClass _iClass;
        public override IClass GetIClass() { return _iClass; }
        /// <summary>
        /// Caches the classifier looked up from _validForClass on the first Valid call; it stays
        /// null while the class name is empty.
        /// </summary>
        IClassifier _ic;

        public override XElement Save()
        {
            // With no class given, classid is written as an empty string rather than being left
            // out.
            string classId = "";
            if(_iClass!=null) classId = _iClass.Id;
            XElement xe = new XElement("rootnode",
                                new XAttribute("name", _nameOfNode),
                                new XAttribute("class", _validForClass),
                                new XAttribute("classid", classId)
                                );
            foreach (EcoTreeSubNodeDefinition etnd in childNavigations)
            {
                xe.Add(etnd.Save());
            }
            return xe;
        }

        public EcoTreeRootNodeDefinition(string validForClass, string nameOfNode, IClass aClass)
        {
            _validForClass = validForClass;
            childNavigations = new System.Collections.ObjectModel.ObservableCollection<EcoTreeSubNodeDefinition>();
            _nameOfNode = nameOfNode;
            _iClass = aClass;
        }

        protected override bool Valid(IObject io)
        {
            // An empty class name accepts every object; otherwise the name is resolved once
            // through the object's type system, and then matching uses IsA against the cached
            // classifier.
            if (_ic == null && _validForClass != "") _ic = io.UmlType.TypeSystem.GetClassifierByName(_validForClass);
            if (_validForClass == "" || io.UmlClass.IsA(_ic))
            {
                return true;
            }
            return false;
        }
    }
}
