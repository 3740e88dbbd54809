namespace Eco.ModelLayer
{
    using System;
    using System.Linq;
    using Eco.Handles;
    using Eco;
    using Eco.ObjectRepresentation;
    using Eco.ObjectImplementation;
    
    /// <summary>
    /// This element was derived from a model file.
    /// This part of the element was not marked as replaceable.
    /// </summary>
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="8c09a3c5-7bd8-40a4-a104-70a95e613d71")]
    public class Classifier : Eco.ModelLayer.ModelElement
    {
        
        #region Constructors
        
        /// <summary>
        /// This constructor is called when a new DB object of this class is created using Classifier.new().
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Classifier(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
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
        public Classifier(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// This constructor is called when a new persistent object is created using new. 
        /// This should not be done to manually created objects of this type - 
        /// not with DB attribute or with handle.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Classifier()
        {
            eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }
        #endregion

        #region Loopback Methods
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 11;
            
            public const int IsAbstract = 11;
            public const int Subclasses = 12;
            public const int Superclass = 13;
            public const int TypedParameter = 14;
            public const int Feature = 15;
            public const int Eco_MemberCount = 16;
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
        /// /// isAbstract tells whether a classifier is abstract, and therefore cannot be instantiated
        ///
        /// This attribute was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ba6a3f51-96ff-44b4-9819-91a666728f01", Index=11)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public bool IsAbstract
        {
            get
            {
                return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(11, value, "IsAbstract");
            }
        }
        #endregion
        #region Relations
        
        /// <summary>
        /// /// Holds all classes that directly inherits this Classifier.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="4cbb48a1-8a19-410a-b4c1-76640b178a2b", Index=12)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.Generalization), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Classifier> Subclasses
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Classifier>)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Classifier>))));
            }
        }
        
        /// <summary>
        /// /// Holds the super class of this Classifier.
        /// Can return null if this class has no super class.
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="6d5ccb19-554e-4e4c-b33a-7f24d25344d8", Index=13)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.Generalization), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ModelLayer.Classifier Superclass
        {
            get
            {
                return ((Eco.ModelLayer.Classifier)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Classifier))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(13, value, "Superclass");
            }
        }
        
        /// <summary>
        /// /// Holds all typed parameters that references this Classifier
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="6fe4f3ba-24c7-41fa-bbb1-065e57e251d3", Index=14)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_6), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Parameter> TypedParameter
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Parameter>)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Parameter>))));
            }
        }
        
        /// <summary>
        /// // Holds all features in this class
        ///
        /// This relation was derived from a model element in a model file.
        /// This part of the element was not marked as replaceable.
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="af587f2f-c7cf-4282-95b9-7a1403e8c0a2", Index=15)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_1), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", UmlRt.AggregationKind.Composite)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Feature> Feature
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Feature>)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Feature>))));
            }
        }
        #endregion
    }
}
