namespace Eco.ModelLayer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using Eco.Handles;
    using Eco;
    using Eco.ObjectRepresentation;
    using Eco.ObjectImplementation;
    
    /// <summary>
    /// 
    /// Represents a UML class
    /// ///
    /// This element was derived from a model file.
    /// This part of the element was not marked as replaceable.
    /// </summary>
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="31770d88-3a51-46fa-8cdc-fe549f79bf0b")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "Duplicate class name=Class.allInstances->dictionary(c|c.Name,self.Name)->Size = 1@Error@@False@5810c4d8-0a27-4000-8854-168d313dc6c3@")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "Class needs package=self.Package_->notEmpty@Error@@False@73c2af82-7045-4a8b-9185-f0a5529da43c@")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "Class needs name=self.name <> \'\'@Error@@False@7d3d41f9-e5b6-4eef-be6a-d14b9f8a85b8@")]
    public class Class : Eco.ModelLayer.Classifier
    {
        
        #region Constructors
        
        /// <summary>
        /// This constructor is called when a new DB object of this class is created using Class.new().
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Class(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
                ObjectCreated();
            }
            catch (Exception e)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        /// <summary>
        /// This constructor is called by ECO when a new DB object is created from existing content.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Class(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// This constructor is called when a new persistent object is created using new. 
        /// This should not be done to manually created objects of this type - 
        /// not with DB attribute or with handle.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Class()
        {
            eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
            ObjectCreated();
        }
        
        /// <summary>
        /// Is called when a new persistent object is created, either using new or from content.
        /// </summary>
        private void ObjectCreated()
        {
            id = System.Guid.NewGuid().ToString();
        }
        #endregion

        #region Loopback Methods
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 16;
            
            public const int ConstructorVisibility = 16;
            public const int AdditionalNamespaces = 17;
            public const int Interfaces = 18;
            public const int id = 19;
            public const int IsSealed = 20;
            public const int CodeComment = 21;
            public const int EffectiveSuperClass = 22;
            public const int Constraint = 23;
            public const int AllFeatures = 24;
            public const int Association = 25;
            public const int AllInheritedFeatures = 26;
            public const int Implements = 27;
            public const int DefaultSuperClassFor = 28;
            public const int AssociationEnd = 29;
            public const int AllSuperClassesAndSelf = 30;
            public const int StateMachine = 31;
            public const int Eco_MemberCount = 32;
        }
        
        /// <summary>
        /// Translates the given index to look up a value association end role name of a metamodel or a UML profile.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public override void set_MemberByIndex(int index, object value) 
        {
            base.set_MemberByIndex(index, value);
        }
        
        /// <summary>
        /// Translates the given index to look up a value association end role name of a metamodel or a UML profile.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public override object get_MemberByIndex(int index) 
        {
            return base.get_MemberByIndex(index);
        }
        #endregion
        #region Attributes
        
        /// <summary>
        /// Attribute ConstructorVisibility represents the visibility of the constructor of the class
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="0164bef9-9133-4e7c-ad74-d007c8c4fbca", Index=16)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "Public")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public VisibilityKind ConstructorVisibility
        {
            get
            {
                return ((VisibilityKind)(eco_Content.get_MemberByIndex_OfflineAware(16, typeof(VisibilityKind))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(16, value, "ConstructorVisibility");
            }
        }
        
        /// <summary>
        /// Attribute AdditionalNamespaces
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="07931ef8-1472-4aac-809d-b6d881e85648", Index=17)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public string AdditionalNamespaces
        {
            get
            {
                return ((string)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(string))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(17, value, "AdditionalNamespaces");
            }
        }
        
        /// <summary>
        /// Attribute Interfaces contains a comma-separated list name of UML Interfaces
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="62ab4e5c-35b1-4cbd-9ce7-0bfa564c4a5c", Index=18)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public string Interfaces
        {
            get
            {
                return ((string)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(string))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(18, value, "Interfaces");
            }
        }
        
        /// <summary>
        /// Unique identifier used by the code generator to identify the part of the code belonging to this player object.
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ad3d0757-6288-4900-8250-83e44ac739b5", Index=19)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public string id
        {
            get
            {
                return ((string)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(19, value, "id");
            }
        }
        
        /// <summary>
        /// Attribute IsSealed tells whether a class is sealed and therefore can not be inherited from.
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="e6b469fa-6f8b-47f7-9046-4ce9c5a41a6b", Index=20)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public bool IsSealed
        {
            get
            {
                return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(20, typeof(bool))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(20, value, "IsSealed");
            }
        }
        
        /// <summary>
        /// Attribute CodeComment can be used to add comments in code
        /// ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ed46f056-48d8-420b-a7d3-275e1014480f", Index=21)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public string CodeComment
        {
            get
            {
                return ((string)(eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(21, value, "CodeComment");
            }
        }
        #endregion
        #region Relations
        
        /// <summary>
        /// /// Holds the superclass this class inherits from. There is only single inheritance in this model.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="2355273c-78eb-432b-baed-04ab4eccdc0d", Index=22)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ClassClassEffectiveSuperClassClassEffectiveSuperClass), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.superClass->notempty then \r\n  self.SuperClass.oclAsType(Class) \r\nelse if self.Package_.DefaultSuperClass <> self then\r\n    self.Package_.DefaultSuperClass\r\n  else\r\n    nil\r\n  endif\r\nendif")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ModelLayer.Class EffectiveSuperClass
        {
            get
            {
                return ((Eco.ModelLayer.Class)(eco_Content.get_MemberByIndex_OfflineAware(22, typeof(Eco.ModelLayer.Class))));
            }
        }
        
        /// <summary>
        /// // This class can contain a number of constraints.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="3f455c33-0834-472b-b576-87fed96eb2a2", Index=23)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_8), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", UmlRt.AggregationKind.Composite)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Constraint> Constraint
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Constraint>)(eco_Content.get_MemberByIndex_OfflineAware(23, typeof(Eco.ObjectImplementation.IEcoList<Constraint>))));
            }
        }
        
        /// <summary>
        /// /// Holds all features and all association ends of this class.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="460a9641-8ef5-4295-85fd-aca44e827c81", Index=24)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ModelElementAllFeaturesClassClassAllFeatures), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.Feature->filterOnType(StructuralFeature)->union(self.AssociationEnd.OtherEnd)")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement> AllFeatures
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>)(eco_Content.get_MemberByIndex_OfflineAware(24, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>))));
            }
        }
        
        /// <summary>
        /// /// Holds the association this association is part of, if any
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="51fa3f01-0d20-4acd-a8b4-e5fcab2835f7", Index=25)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_5), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ModelLayer.Association Association
        {
            get
            {
                return ((Eco.ModelLayer.Association)(eco_Content.get_MemberByIndex_OfflineAware(25, typeof(Eco.ModelLayer.Association))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(25, value, "Association");
            }
        }
        
        /// <summary>
        /// // Holds all features, both directly and inherited form all superclasses
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="632dede1-db95-4e25-8f87-3ac0c16a3bd2", Index=26)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.superClass->isempty then\r\n  if self.OwningPackage.DefaultSuperClass <> self then\r\n    allFeatures->union(self.OwningPackage.DefaultSuperClass.allInheritedFeatures)\r\n  else\r\n    allFeatures\r\n  endif\r\nelse\r\n  allFeatures->union(self.superClass.SafeCast(Class).allInheritedFeatures)\r\nendif")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement> AllInheritedFeatures
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>)(eco_Content.get_MemberByIndex_OfflineAware(26, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>))));
            }
        }
        
        /// <summary>
        /// /// Holds all interfaces that this class implements
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="91236633-82f4-47ca-a324-07dd4f1e8199", Index=27)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ClassImplementedByInterfaceImplements), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Interface> Implements
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Interface>)(eco_Content.get_MemberByIndex_OfflineAware(27, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Interface>))));
            }
        }
        
        /// <summary>
        /// /// Holds the superclass for classes in this package that do not have a superclass
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="dd28a4e1-27e0-4bc1-a2b1-70ff3d21d3f6", Index=28)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.ModelManagementPackage.PackageDefaultSuperClassForClassDefaultSuperClass), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Package> DefaultSuperClassFor
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Package>)(eco_Content.get_MemberByIndex_OfflineAware(28, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Package>))));
            }
        }
        
        /// <summary>
        /// /// Holds all connections that connect this class to other classes
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="df8325ab-1382-4c7f-a22d-887e4f99a605", Index=29)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_7), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd> AssociationEnd
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd>)(eco_Content.get_MemberByIndex_OfflineAware(29, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd>))));
            }
        }
        
        /// <summary>
        /// /// Holds the superclass hierarchy for this package, starting with this class and then the superclasses.
        /// Will have eco_Superclass->safeCount()+1 elements.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ebd62ae9-0117-495c-a98d-1040a7be3c3c", Index=30)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ClassAllSuperClassesAndSelfClassRootClass), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class> AllSuperClassesAndSelf
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>)(eco_Content.get_MemberByIndex_OfflineAware(30, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>))));
            }
        }
        
        /// <summary>
        /// // Holds the state machines for the class
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="f0f66de9-99fb-4f8b-bccf-8fcd09ca1389", Index=31)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.ClassStateMachine), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", UmlRt.AggregationKind.Composite)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.StateMachine> StateMachine
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.StateMachine>)(eco_Content.get_MemberByIndex_OfflineAware(31, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.StateMachine>))));
            }
        }
        #endregion

        #region Code derived from association and attribute qualifiers
        
        /// <summary>
        /// This derivation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        private void AllSuperClassesAndSelfDerive(ref List<Eco.ModelLayer.Class> res)
        {
            res = new List<Eco.ModelLayer.Class>();
            for (Eco.ModelLayer.Class baseCls = this; (baseCls != null); baseCls = (baseCls.Superclass as Eco.ModelLayer.Class))
            {
                res.Add(baseCls);
            }
            if (((this.OwningPackage != null) 
                        && (this.OwningPackage.DefaultSuperClass != null)))
            {
                res.Add(this.OwningPackage.DefaultSuperClass);
            }
        }
        #endregion

        #region PreDelete()
        public void PreDelete()
        {
            while ((this.AssociationEnd.Count > 0))
            {
                AssociationEnd endToDelete = this.AssociationEnd[0];
                if (endToDelete.Association != null)
                    endToDelete.Association.AsIObject().Delete();
                else
                    endToDelete.AsIObject().Delete();
            }
        }

        #endregion
        #region GetUniqueName()

        /// <summary>
        /// Fills the dictionary with the names used in this class and its superclasses
        /// </summary>
        /// <param name="usedNames">Dictionary that will be filled with all the name used in this class and its superclasses</param>
        private void FillNameDictionary(Dictionary<string, ModelElement> usedNames)
        {
            // Features
            foreach (Feature f in Feature)
                usedNames[f.Name] = f;
            // Association ends (even if they can not have their own name any more)
            foreach (AssociationEnd ae in AssociationEnd)
                usedNames[ae.OtherEnd.EffectiveName] = ae.OtherEnd;
            // Constraints
            foreach (Constraint constraint in Constraint)
                usedNames[constraint.Name] = constraint;

            // Check superclasses
            if (Superclass is Class)
                ((Class)Superclass).FillNameDictionary(usedNames);
        }

        public bool CheckUniqueName(ModelElement me, string name)
        {
            // Features
            foreach (Feature f in Feature)
                if (name == f.Name && !ReferenceEquals(f, me))
                    return false;
            // Association ends (even if they can not have their own name any more) 
            foreach (AssociationEnd ae in AssociationEnd)
                if (name == ae.OtherEnd.EffectiveName && !ReferenceEquals(ae.OtherEnd, me))
                    return false;

            // Check superclasses
            if (Superclass is Class)
                return ((Class)Superclass).CheckUniqueName(me, name);
            else
                return true; // We've checked them all without finding a name conflict.
        }

        public string GetUniqueName1(string suggestedName)
        {
            Dictionary<string, ModelElement> dict = new Dictionary<string, ModelElement>();
            FillNameDictionary(dict);
            int n = 1;
            while (dict.ContainsKey(suggestedName + n.ToString()))
                n++;
            return suggestedName + n.ToString();
        }

        public string GetUniqueName(string suggestedName)
        {
            Dictionary<string, ModelElement> dict = new Dictionary<string, ModelElement>();
            FillNameDictionary(dict);
            if (!dict.ContainsKey(suggestedName))
                return suggestedName;
            int n = 2;
            while (dict.ContainsKey(suggestedName + n.ToString()))
                n++;
            return suggestedName + n.ToString();
        }
        #endregion

        /// <summary>
        /// Finds an attribute in this class or its inherited classes
        /// Will return null if there is no such attribute
        /// </summary>
        internal Attribute FindAttribute(string name)
        {
            Dictionary<string, ModelElement> dict = new Dictionary<string, ModelElement>();
            FillNameDictionary(dict);
            if (dict.ContainsKey(name) && dict[name] is Attribute)
                return dict[name] as Attribute;
            else
                return null;
        }

        public string CodeGeneratedInFile { get; set; }

        public bool IsA(Class p)
        {
            return AllSuperClassesAndSelf.IndexOf(p) != -1;
        }

        public void AddSubClassesRecursive(Dictionary<string, Class> okclasses)
        {
            foreach (Class cls in Subclasses)
            {
                if (!okclasses.ContainsKey(cls.Name))
                    okclasses.Add(cls.Name, cls);

                // Recursive child search
                cls.AddSubClassesRecursive(okclasses);
            }
        }

        public bool HasAbstractMethods()
        {
            foreach (Feature f in Feature)
            {
                if (f is BehavioralFeature && (f as BehavioralFeature).IsAbstract)
                    return true;
            }
            return false;
        }

        public override string GetSearchRepCol(int col)
        {
            switch (col)
            {
                case 1:
                    return Name;
                case 2:
                    return "";
            }
            return base.GetSearchRepCol(col);
        }
    }
}
