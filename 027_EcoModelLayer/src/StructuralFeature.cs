namespace Eco.ModelLayer
{
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    /// Class StructuralFeature
    /// <remarks><pre><code>
    /// { name -> Name not unique in class=owner->safeCast(Class).AllFeatures->select(x|
    /// if x.oclIsKindOf(AssociationEnd) then
    ///   x.oclAsType(AssociationEnd).RuntimeName= self.Name
    /// else
    ///   x.name = self.name
    /// endif
    /// )->size &lt;= 1
    ///  | Error |  | False | 0edd04b5-18e9-43d2-ba8c-8e3ab4821124 }
    /// </code></pre></remarks>
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5c6eb848-0ad1-4b23-8198-7e90a49f4eed")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", @"Name not unique in class=owner->safeCast(Class).AllFeatures->select(x|
if x.oclIsKindOf(AssociationEnd) then
  x.oclAsType(AssociationEnd).RuntimeName= self.Name
else
  x.name = self.name
endif
)->size <= 1@Error@@False@0edd04b5-18e9-43d2-ba8c-8e3ab4821124@")]
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.ChecksumAttribute(81626100)]
    public class StructuralFeature : Eco.ModelLayer.Feature
    {
        
        #region Constructors
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public StructuralFeature(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public StructuralFeature(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Create a new object in an offline state.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public StructuralFeature() : 
                base()
        {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }
        #endregion

        #region LoopbackIndices
        public new struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 14;
            
            public const int Multiplicity = 14;
            
            public const int Type = 15;
            
            public const int Eco_MemberCount = 16;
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
        /// Property Multiplicity
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="2c923db9-152e-4c24-b20f-153b2d21f21b", Index=14)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string Multiplicity
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Multiplicity");
            }
        }
        
        /// <summary>
        /// Property Type
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="a321cc7c-cae4-4657-98ff-fd24fde0c92f", Index=15)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_2), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Datatype Type
        {
            get
            {
                return ((Eco.ModelLayer.Datatype)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ModelLayer.Datatype))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "Type");
            }
        }
    }
}
