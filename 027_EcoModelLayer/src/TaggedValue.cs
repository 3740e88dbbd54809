namespace Eco.ModelLayer
{
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    /// Class TaggedValue
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4e83bba7-e4c6-42fc-bf1b-50b96eb44914")]
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.ChecksumAttribute(865713521)]
    public class TaggedValue : Eco.ModelLayer.MdrSuper
    {
        
        #region Constructors
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public TaggedValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
            }
            catch (System.Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        /// <summary>
        /// ECO constructor. Used by ECO during materialization. DO NOT CALL!
        /// </summary>
        /// <param name="content">Handles member access and object responsibility 
        /// delegation.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public TaggedValue(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Create a new object in an offline state.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public TaggedValue() : 
                base()
        {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }
        #endregion

        #region LoopbackIndices
        public new struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 2;
            
            public const int Value = 2;
            
            public const int Tag = 3;
            
            public const int ModelElement = 4;
            
            public const int Eco_MemberCount = 5;
        }
        #endregion
        #region EcoMetaStart
        #endregion
        #region EcoMetaEnd
        #endregion
        /// <summary>
        /// ECO forwarding for loopback methods.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }
        
        /// <summary>
        /// ECO forwarding for loopback methods.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }
        
        /// <summary>
        /// Property Value
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="263db3fe-a74b-413d-bd84-16cf3644b655", Index=2)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string Value
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Value");
            }
        }
        
        /// <summary>
        /// Property Tag
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="495bfaa7-6d7c-44d5-8caf-1f933a09a3e5", Index=3)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string Tag
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Tag");
            }
        }
        
        /// <summary>
        /// Property ModelElement
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="748c06aa-f645-45c9-8b2d-8fac0b6b0021", Index=4)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.ExtensionMechanismsPackage.TaggedValueTaggedValueModelElementModelElement), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.ModelElement ModelElement
        {
            get
            {
                return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ModelLayer.ModelElement))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "ModelElement");
            }
        }
    }
}
